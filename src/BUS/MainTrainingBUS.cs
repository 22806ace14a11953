/*
 * Trains a model on the closes between the training dates. LoadData, Scale and Train must run in
 * that order, since Scale fills _scaled from TrainingSet and Train builds its samples from
 * _scaled. Scale.txt and Model.txt written here are what MainTestingBUS reads to test the
 * training.
 */
using System;
using System.IO;
using System.Linq;
using DTO;
using SVM;

namespace BUS
{
    /// <summary>
    /// Trains the model of the loaded training (ProgramInfo) on its stock's rows.
    /// </summary>
    public class MainTrainingBUS
    {
        public StockData TrainingSet;
        private double[] _scaled;

        public void LoadData()
        {
            TrainingSet = ProgramInfo.LoadRows(ProgramInfo.TrainingStartDate, ProgramInfo.TrainingEndDate);
        }

        public void Scale()
        {
            // The scale uses only the training closes, so closes outside that range scale outside
            // [0, 1].
            ScaleInfo scale = new ScaleInfo { Min = TrainingSet.Closes.Min(), Max = TrainingSet.Closes.Max() };
            scale.Write(ProgramInfo.TrainingFile("Scale.txt"));
            _scaled = Array.ConvertAll(TrainingSet.Closes, scale.Scale);
        }

        /// <summary>
        /// Trains on samples of NumDaysBefore closes, whose outputs are the next close (Step) or
        /// the next NumDaysPredict closes; writes Model.txt and records the training Finished.
        /// </summary>
        public void Train()
        {
            int before = ProgramInfo.NumDaysBefore;
            int outputs = ProgramInfo.StockModel.Contains("Step") ? 1 : ProgramInfo.NumDaysPredict;
            // Samples slide one day at a time. For example, 100 closes, before 5 and 3 outputs
            // give 93 samples, with sample i taking closes i to i+4 as inputs and i+5 to i+7 as
            // outputs.
            int count = _scaled.Length - before - outputs + 1;
            double[][] x = new double[count][];
            // y is indexed by output day, then sample, so each SVR is trained on one row of it.
            double[][] y = new double[outputs][];
            for (int k = 0; k < outputs; k++)
            {
                y[k] = new double[count];
            }
            for (int i = 0; i < count; i++)
            {
                x[i] = new double[before];
                Array.Copy(_scaled, i, x[i], 0, before);
                for (int k = 0; k < outputs; k++)
                {
                    y[k][i] = _scaled[i + before + k];
                }
            }

            NeuralNetwork network = null;
            Model[] svrs = new Model[outputs];
            if (ProgramInfo.StockModel.Contains("ANN"))
            {
                double[][] targets = new double[count][];
                for (int i = 0; i < count; i++)
                {
                    // The network needs one target vector per sample, so the rows of y are
                    // transposed here.
                    targets[i] = Array.ConvertAll(y, day => day[i]);
                }
                // The hidden layer has as many units as there are inputs.
                network = new NeuralNetwork(before, before, outputs);
                network.Train(x, targets, ProgramInfo.LearningRate, ProgramInfo.Momentum, ProgramInfo.MaxEpoch);
            }
            else
            {
                //the parameters found for the first predicted day serve every day
                Parameter parameter = ProgramInfo.StockModel.Contains("GA")
                    ? GaSearch.Search(x, y[0], ProgramInfo.TrainingFile("GaSearch.txt"))
                    : GridSearch.Search(x, y[0], ProgramInfo.MinCPower, ProgramInfo.MaxCPower, ProgramInfo.MinGPower,
                        ProgramInfo.MaxGPower, ProgramInfo.MinEPower, ProgramInfo.MaxEPower,
                        ProgramInfo.UseCrossValidation, ProgramInfo.TrainingFile("GridSearch.txt"));
                for (int k = 0; k < outputs; k++)
                {
                    svrs[k] = Model.Train(x, y[k], parameter);
                }
            }

            using (StreamWriter writer = new StreamWriter(ProgramInfo.TrainingFile("Model.txt")))
            {
                if (network != null)
                {
                    network.Write(writer);
                }
                else
                {
                    // The count line tells the reader how many SVR models follow.
                    writer.WriteLine(outputs);
                    foreach (Model svr in svrs)
                    {
                        svr.Write(writer);
                    }
                }
            }
            ProgramInfo.status = "Finished";
            // Deleting then saving replaces the training's record, now with status Finished, at
            // the end of TrainInfo.txt.
            ProgramInfo.DeleteTrainInfo(ProgramInfo.Name);
            ProgramInfo.SaveTrainInfo(ProgramInfo.Name);
        }
    }
}
