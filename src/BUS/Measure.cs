using System;
using System.Collections.Generic;

namespace BUS
{
    /// <summary>
    /// The errors of a test's predictions, in prices.
    /// </summary>
    public class Measure
    {
        public double MSE;
        public double MAPE;
        public double HitRate;

        /// <param name="lastCloses">For each prediction, the last close of the window it was made from.</param>
        public Measure(List<double> lastCloses, List<double> actual, List<double> predicted)
        {
            int hits = 0;
            for (int i = 0; i < actual.Count; i++)
            {
                double error = predicted[i] - actual[i];
                MSE += error * error;
                MAPE += Math.Abs(error / actual[i]);
                if (Math.Sign(predicted[i] - lastCloses[i]) == Math.Sign(actual[i] - lastCloses[i]))
                {
                    hits++;
                }
            }
            MSE /= actual.Count;
            MAPE = MAPE * 100 / actual.Count;
            HitRate = hits * 100.0 / actual.Count;
        }
    }
}
