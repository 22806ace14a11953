// Stand-in for the SVM library that the GUI calls; own code, written from its callers.
// The error of one parameter set.
namespace SVM
{
    public static class Validation
    {
        public const int Folds = 5;

        /// <summary>
        /// The mean squared error of the parameter set: over Folds-fold cross-validation, or
        /// trained on the first four fifths and scored on the last fifth.
        /// </summary>
        public static double Error(double[][] x, double[] y, Parameter parameter, bool crossValidation)
        {
            int n = x.Length;
            if (!crossValidation)
            {
                return SquaredError(x, y, parameter, n * 4 / 5, n) / (n - n * 4 / 5);
            }
            double sum = 0;
            for (int fold = 0; fold < Folds; fold++)
            {
                sum += SquaredError(x, y, parameter, fold * n / Folds, (fold + 1) * n / Folds);
            }
            return sum / n;
        }

        /// <summary>
        /// Trains on the rows outside from..to-1 and sums the squared errors on the rows inside.
        /// </summary>
        private static double SquaredError(double[][] x, double[] y, Parameter parameter, int from, int to)
        {
            double[][] trainX = new double[x.Length - (to - from)][];
            double[] trainY = new double[trainX.Length];
            for (int i = 0, k = 0; i < x.Length; i++)
            {
                if (i < from || i >= to)
                {
                    trainX[k] = x[i];
                    trainY[k++] = y[i];
                }
            }
            Model model = Model.Train(trainX, trainY, parameter);
            double sum = 0;
            for (int i = from; i < to; i++)
            {
                double error = model.Predict(x[i]) - y[i];
                sum += error * error;
            }
            return sum;
        }
    }
}
