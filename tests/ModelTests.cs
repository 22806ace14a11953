/*
 * Checks the numeric code the GUI relies on: the SVR model fits a smooth curve and survives a text
 * round trip, the grid and GA searches log one line per set or generation and return the best, the
 * neural network lowers its error, Measure computes its three scores, and the step model predicts
 * each next value from a window that ends with its own earlier predictions. The shared data is 30
 * evenly spaced inputs on 0..1 with targets 0.5 + 0.4 sin(2πx). The constructor calls Create, so
 * each test runs in a fresh sample workspace with the static search and testing event handlers
 * cleared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BUS;
using SVM;
using Xunit;
using static GUI.Tests.Workspace;

namespace GUI.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// Inputs run from 0 to 1 in steps of 1/29, each a one-value row.
        /// </summary>
        private readonly double[][] _x = Enumerable.Range(0, 30).Select(i => new[] { i / 29.0 }).ToArray();
        private readonly double[] _y;

        public ModelTests()
        {
            Create();
            _y = _x.Select(x => 0.5 + 0.4 * Math.Sin(2 * Math.PI * x[0])).ToArray();
        }


        [Fact]
        public void SvrFitsAKnownFunctionAndKeepsItInText()
        {
            Model model = Model.Train(_x, _y, new Parameter { C = 16, Gamma = 8, Epsilon = 0.01 });
            StringWriter text = new StringWriter();
            model.Write(text);
            // Predicting from the model read back, not from the trained one, makes the check cover
            // Write and Read as well as the fit.
            Model read = Model.Read(new StringReader(text.ToString()));
            // The points 0.05, 0.15, …, 0.95 lie between the training inputs, so this checks the
            // fit between samples, within 0.05 of the curve.
            for (double x = 0.05; x < 1; x += 0.1)
            {
                Assert.InRange(read.Predict(new[] { x }), 0.5 + 0.4 * Math.Sin(2 * Math.PI * x) - 0.05, 0.5 + 0.4 * Math.Sin(2 * Math.PI * x) + 0.05);
            }
        }

        [Fact]
        public void GridSearchReportsEachSetAndPicksTheLowestError()
        {
            List<double> minErrors = new List<double>();
            GridSearch.BeginIterationEvent += (phase, iteration, maxIteration, minError) => minErrors.Add(minError);
            // C powers 0..1, gamma powers 0..1 and the single epsilon power -4 give 2 x 2 x 1 = 4
            // sets, so four log lines follow the two header lines.
            Parameter best = GridSearch.Search(_x, _y, 0, 1, 0, 1, -4, -4, true, "grid.txt");

            double[][] rows = File.ReadAllLines("grid.txt").Skip(2).Select(line => line.Split(' ').Select(double.Parse).ToArray()).ToArray();
            Assert.Equal(4, rows.Length);
            // The returned set must be the logged row with the lowest MSE, matched by its powers
            // of two.
            double[] lowest = rows.OrderBy(row => row[3]).First();
            Assert.Equal(Math.Pow(2, lowest[0]), best.C);
            Assert.Equal(Math.Pow(2, lowest[1]), best.Gamma);
            // The first report comes before any set is scored, so it carries the double.MaxValue
            // start. The fourth carries the lowest of the first three errors, compared to 9 places
            // because those errors come back from the log as text.
            Assert.Equal(double.MaxValue, minErrors[0]);
            Assert.Equal(rows.Take(3).Min(row => row[3]), minErrors[3], 9);
        }

        [Fact]
        public void GaSearchStaysInItsRangesAndImproves()
        {
            // SetSmallSettings sets C powers 0..2, gamma powers -1..1 and epsilon powers -5..-4,
            // which the asserted ranges of columns 1 to 3 match.
            SetSmallSettings();
            ProgramInfo.PopulationSize = 5;
            ProgramInfo.MaxIteration = 4;
            Parameter best = GaSearch.Search(_x, _y, "ga.txt");

            double[][] generations = File.ReadAllLines("ga.txt").Skip(2).Select(line => line.Split(' ').Select(double.Parse).ToArray()).ToArray();
            // Four iterations are expected to give four log lines, one per generation, with the
            // best error in column 4 never rising.
            Assert.Equal(4, generations.Length);
            for (int i = 0; i < generations.Length; i++)
            {
                Assert.InRange(generations[i][1], 0, 2);
                Assert.InRange(generations[i][2], -1, 1);
                Assert.InRange(generations[i][3], -5, -4);
                Assert.True(i == 0 || generations[i][4] <= generations[i - 1][4]);
            }
            // The returned C must be 2 raised to the power logged for the last generation.
            Assert.Equal(Math.Pow(2, generations[3][1]), best.C, 9);
        }

        [Fact]
        public void NeuralNetworkLearns()
        {
            // A fixed seed makes the 40 random inputs, and so this test, repeat from run to run.
            Random random = new Random(1);
            double[][] x = Enumerable.Range(0, 40).Select(i => new[] { random.NextDouble(), random.NextDouble() }).ToArray();
            double[][] y = x.Select(input => new[] { (input[0] + input[1]) / 2 }).ToArray();
            NeuralNetwork network = new NeuralNetwork(2, 2, 1);
            // Mean squared error over the training rows, measured once before training and again
            // after.
            Func<double> error = () => x.Select((input, i) => Math.Pow(network.Predict(input)[0] - y[i][0], 2)).Average();
            double before = error();
            network.Train(x, y, 0.5, 0.03, 500);
            // The target is the mean of the two inputs; training must bring the error below a
            // quarter of the start and below 0.005.
            Assert.True(error() < before / 4 && error() < 0.005);
        }

        [Fact]
        public void MeasuresAreInPricesAndHitsFollowTheSignOfTheMove()
        {
            // MSE 2.5 is ((12-11)^2 + (11-9)^2) / 2 between the second and third lists; MAPE
            // divides each of those errors by the second list's value, (1/11 + 2/9) / 2 x 100. The
            // hit rate is 50 because, from the first list's 10, the second and third lists both
            // rise in row one, but in row two the second falls to 9 while the third rises to 11.
            Measure measure = new Measure(new List<double> { 10, 10 }, new List<double> { 11, 9 }, new List<double> { 12, 11 });
            Assert.Equal(2.5, measure.MSE, 9);
            Assert.Equal((1 / 11.0 + 2 / 9.0) / 2 * 100, measure.MAPE, 9);
            Assert.Equal(50, measure.HitRate, 9);
        }

        [Fact]
        public void StepModelFeedsItsOwnPredictionsBack()
        {
            Train("BBB_StepSVR");
            ProgramInfo.LoadTestInfo("BBB_StepSVR");
            MainTestingBUS tester = new MainTestingBUS();
            tester.LoadData();
            tester.RunStepMethod();

            ScaleInfo scale = ScaleInfo.Read(ProgramInfo.TrainingFile("Scale.txt"));
            StreamReader reader = new StreamReader(ProgramInfo.TrainingFile("Model.txt"));
            // The model file's first line is skipped because Model.Read starts with the gamma
            // line.
            reader.ReadLine();
            Model model = Model.Read(reader);
            reader.Close();
            // The window starts from the scaled closes after the first 45, up to the last training
            // day.
            List<double> window = ProgramInfo.LoadRows(DateTime.MinValue, new DateTime(2025, 3, 12)).Closes.Skip(45).Select(scale.Scale).ToList();
            string[] predictions = File.ReadAllLines(ProgramInfo.TrainingFile("Predict.txt"));
            // Each prediction is appended, and the next one reads the window from one place later,
            // so later predictions take the earlier ones as their last inputs. Column 2 of each
            // Predict.txt line must hold the unscaled value.
            for (int k = 0; k < 3; k++)
            {
                double next = model.Predict(window.Skip(k).ToArray());
                window.Add(next);
                Assert.Equal(scale.Unscale(next), double.Parse(predictions[k].Split(',')[2]), 9);
            }
        }
    }
}
