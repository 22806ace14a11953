/*
 * Tests a trained model on the stock's closes up to the test's end date. LoadData fills the rows
 * and the index of the first day on or after the start date. The scale from Scale.txt turns closes
 * into model inputs, and the model from Model.txt predicts from windows of NumDaysBefore scaled
 * closes. Predict uses a multi-output model and expects LoadScaleInfo to have run, while
 * RunStepMethod loads the scale itself and feeds each prediction back into its window; both end in
 * Finish, which writes Predict.txt and sets Measure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DTO;
using SVM;

namespace BUS
{
    /// <summary>
    /// Tests the model of the loaded test (ProgramInfo) on the rows From..To: for every start day
    /// with NumDaysPredict rows up to To, predicts them from the NumDaysBefore closes before it.
    /// </summary>
    public class MainTestingBUS
    {
        /// <summary>
        /// Raised once per step of RunStepMethod with the 1-based step and the step count.
        /// </summary>
        public delegate void StartStepHandler(int curStep, int numSteps);

        public static event StartStepHandler StartStep;

        public Measure Measure;

        private StockData _rows;
        private int _first;
        private ScaleInfo _scale;
        private NeuralNetwork _network;
        private Model[] _svrs;

        /// <summary>
        /// Loads the rows up to To; those before From are the history.
        /// </summary>
        public void LoadData()
        {
            _rows = ProgramInfo.LoadRows(DateTime.MinValue, ProgramInfo.TestingEndDate);
            // FindIndex gives -1 when no row is on or after the start date; rows before _first
            // only serve as window history.
            _first = Array.FindIndex(_rows.Dates, date => date >= ProgramInfo.TestingStartDate.Date);
        }

        public void LoadScaleInfo()
        {
            _scale = ScaleInfo.Read(ProgramInfo.TrainingFile("Scale.txt"));
        }

        /// <summary>
        /// Multi-output models: predicts the days after each window at once.
        /// </summary>
        public void Predict()
        {
            LoadModel();
            List<int> starts = Starts();
            double[][] predicted = new double[starts.Count][];
            for (int j = 0; j < starts.Count; j++)
            {
                predicted[j] = PredictScaled(Window(starts[j]));
            }
            Finish(starts, predicted);
        }

        /// <summary>
        /// Iterative models: predicts day k from the window moved on by its own k-1 predictions.
        /// </summary>
        public void RunStepMethod()
        {
            LoadScaleInfo();
            LoadModel();
            int numSteps = ProgramInfo.NumDaysPredict;
            List<int> starts = Starts();
            double[][] windows = new double[starts.Count][];
            double[][] predicted = new double[starts.Count][];
            for (int j = 0; j < starts.Count; j++)
            {
                windows[j] = Window(starts[j]);
                predicted[j] = new double[numSteps];
            }
            for (int k = 0; k < numSteps; k++)
            {
                if (StartStep != null)
                {
                    StartStep(k + 1, numSteps);
                }
                for (int j = 0; j < starts.Count; j++)
                {
                    double[] window = windows[j];
                    // Only the first output is used: an iterative model predicts one day per call.
                    predicted[j][k] = PredictScaled(window)[0];
                    // Shifts the window left in place and appends the prediction, so [a, b, c]
                    // with prediction p becomes [b, c, p]; once the steps reach NumDaysBefore, the
                    // window holds only predictions.
                    Array.Copy(window, 1, window, 0, window.Length - 1);
                    window[window.Length - 1] = predicted[j][k];
                }
            }
            Finish(starts, predicted);
        }

        private void LoadModel()
        {
            using (StreamReader reader = new StreamReader(ProgramInfo.TrainingFile("Model.txt")))
            {
                if (ProgramInfo.StockModel.Contains("ANN"))
                {
                    _network = NeuralNetwork.Read(reader);
                    return;
                }
                // SVR models are stored as a count line followed by each model, in the order
                // MainTrainingBUS.Train writes them, one per predicted day.
                _svrs = new Model[int.Parse(reader.ReadLine())];
                for (int k = 0; k < _svrs.Length; k++)
                {
                    _svrs[k] = Model.Read(reader);
                }
            }
        }

        private List<int> Starts()
        {
            List<int> starts = new List<int>();
            // A start needs NumDaysBefore earlier rows for its window and NumDaysPredict rows from
            // itself on. For example, NumDaysBefore 5, NumDaysPredict 3, _first 10 and 20 rows
            // give starts 10 to 17.
            for (int s = Math.Max(_first, ProgramInfo.NumDaysBefore); s + ProgramInfo.NumDaysPredict <= _rows.Closes.Length; s++)
            {
                starts.Add(s);
            }
            return starts;
        }

        private double[] Window(int start)
        {
            double[] window = new double[ProgramInfo.NumDaysBefore];
            for (int i = 0; i < window.Length; i++)
            {
                // The window for start s is the scaled closes of rows s-N to s-1, oldest first,
                // where N is NumDaysBefore.
                window[i] = _scale.Scale(_rows.Closes[start - window.Length + i]);
            }
            return window;
        }

        private double[] PredictScaled(double[] window)
        {
            // An ANN gives all its outputs at once; otherwise each SVR predicts its own day from
            // the same window.
            return _network != null ? _network.Predict(window) : Array.ConvertAll(_svrs, svr => svr.Predict(window));
        }

        /// <summary>
        /// Writes Predict.txt (date, actual, predicted a line) and measures the predictions.
        /// </summary>
        private void Finish(List<int> starts, double[][] predicted)
        {
            List<double> lastCloses = new List<double>();
            List<double> actual = new List<double>();
            List<double> predictedCloses = new List<double>();
            using (StreamWriter writer = new StreamWriter(ProgramInfo.TrainingFile("Predict.txt")))
            {
                for (int j = 0; j < starts.Count; j++)
                {
                    for (int k = 0; k < ProgramInfo.NumDaysPredict; k++)
                    {
                        int day = starts[j] + k;
                        // Each prediction's direction is judged against the last actual close
                        // before its start, so all NumDaysPredict days of one start share that
                        // close.
                        lastCloses.Add(_rows.Closes[starts[j] - 1]);
                        actual.Add(_rows.Closes[day]);
                        predictedCloses.Add(_scale.Unscale(predicted[j][k]));
                        // Consecutive starts overlap when NumDaysPredict is above 1, so a date may
                        // appear on several lines, once per start that predicts it.
                        writer.WriteLine(_rows.Dates[day].ToString("yyyy-MM-dd") + "," + _rows.Closes[day].ToString("R") + "," +
                            predictedCloses[predictedCloses.Count - 1].ToString("R"));
                    }
                }
            }
            Measure = new Measure(lastCloses, actual, predictedCloses);
        }
    }
}
