// Stand-in for the SVM library that the GUI calls; own code, written from its callers.
// The grid search over C = 2^p, gamma = 2^q, epsilon = 2^r for whole powers in the ranges.
using System;
using System.IO;

namespace SVM
{
    public static class GridSearch
    {
        public delegate void BeginIterationHandler(string curPhase, int curIteration, int maxIteration, double minError);

        public delegate void EndIterationHander(int curIteration, int maxIteration);

        public static event BeginIterationHandler BeginIterationEvent;

        public static event EndIterationHander EndIterationEvent;

        /// <summary>
        /// The search log, open while a search runs.
        /// </summary>
        public static StreamWriter Writer;

        /// <summary>
        /// The parameter set with the lowest Validation.Error.
        /// </summary>
        public static Parameter Search(double[][] x, double[] y, double minCPower, double maxCPower,
            double minGPower, double maxGPower, double minEPower, double maxEPower, bool crossValidation, string logFile)
        {
            int maxIteration = (int)((Math.Floor(maxCPower - minCPower) + 1) * (Math.Floor(maxGPower - minGPower) + 1) *
                (Math.Floor(maxEPower - minEPower) + 1));
            int iteration = 0;
            double minError = double.MaxValue;
            Parameter best = null;
            Writer = new StreamWriter(logFile);
            Writer.WriteLine(crossValidation ? Validation.Folds + "-fold cross-validation" : "Hold-out");
            Writer.WriteLine("log2(C) log2(Gamma) log2(Epsilon) MSE");
            for (double p = minCPower; p <= maxCPower; p++)
            {
                for (double q = minGPower; q <= maxGPower; q++)
                {
                    for (double r = minEPower; r <= maxEPower; r++)
                    {
                        iteration++;
                        if (BeginIterationEvent != null)
                        {
                            BeginIterationEvent("Grid search", iteration, maxIteration, minError);
                        }
                        Parameter parameter = new Parameter { C = Math.Pow(2, p), Gamma = Math.Pow(2, q), Epsilon = Math.Pow(2, r) };
                        double error = Validation.Error(x, y, parameter, crossValidation);
                        Writer.WriteLine(p + " " + q + " " + r + " " + error);
                        if (error < minError)
                        {
                            minError = error;
                            best = parameter;
                        }
                        if (EndIterationEvent != null)
                        {
                            EndIterationEvent(iteration, maxIteration);
                        }
                    }
                }
            }
            Writer.Close();
            return best;
        }
    }
}
