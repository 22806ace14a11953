// Stand-in for the SVM library that the GUI calls (no package registry serves it); own code,
// written from its callers. An epsilon-SVR with an RBF kernel, trained by coordinate descent
// on its dual; the bias is taken into the kernel as a constant 1.
using System;
using System.Collections.Generic;
using System.IO;

namespace SVM
{
    public class Parameter
    {
        public double C;
        public double Gamma;
        public double Epsilon;
    }

    public class Model
    {
        private const int MaxSweeps = 1000;
        private const double Tolerance = 1e-6;

        private double _gamma;
        private List<double[]> _vectors = new List<double[]>();
        private List<double> _coefficients = new List<double>();

        public static Model Train(double[][] x, double[] y, Parameter parameter)
        {
            int n = x.Length;
            double[,] kernel = new double[n, n];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    kernel[i, j] = Kernel(x[i], x[j], parameter.Gamma);
                }
            }
            // Minimizes 0.5 b'Kb - y'b + epsilon |b|_1 with -C <= b <= C; gradient = Kb - y.
            double[] beta = new double[n];
            double[] gradient = new double[n];
            for (int i = 0; i < n; i++)
            {
                gradient[i] = -y[i];
            }
            for (int sweep = 0; sweep < MaxSweeps; sweep++)
            {
                double maxChange = 0;
                for (int i = 0; i < n; i++)
                {
                    double z = beta[i] - gradient[i] / kernel[i, i];
                    double shrunk = Math.Sign(z) * Math.Max(Math.Abs(z) - parameter.Epsilon / kernel[i, i], 0);
                    double change = Math.Max(-parameter.C, Math.Min(parameter.C, shrunk)) - beta[i];
                    if (change == 0)
                    {
                        continue;
                    }
                    beta[i] += change;
                    for (int j = 0; j < n; j++)
                    {
                        gradient[j] += change * kernel[i, j];
                    }
                    maxChange = Math.Max(maxChange, Math.Abs(change));
                }
                if (maxChange < Tolerance)
                {
                    break;
                }
            }
            Model model = new Model { _gamma = parameter.Gamma };
            for (int i = 0; i < n; i++)
            {
                if (beta[i] != 0)
                {
                    model._vectors.Add(x[i]);
                    model._coefficients.Add(beta[i]);
                }
            }
            return model;
        }

        public double Predict(double[] x)
        {
            double sum = 0;
            for (int i = 0; i < _vectors.Count; i++)
            {
                sum += _coefficients[i] * Kernel(_vectors[i], x, _gamma);
            }
            return sum;
        }

        /// <summary>
        /// Writes gamma, the number of support vectors, then a line a vector: its coefficient
        /// and its values.
        /// </summary>
        public void Write(TextWriter writer)
        {
            writer.WriteLine(_gamma.ToString("R"));
            writer.WriteLine(_vectors.Count);
            for (int i = 0; i < _vectors.Count; i++)
            {
                writer.Write(_coefficients[i].ToString("R"));
                foreach (double value in _vectors[i])
                {
                    writer.Write(" " + value.ToString("R"));
                }
                writer.WriteLine();
            }
        }

        public static Model Read(TextReader reader)
        {
            Model model = new Model { _gamma = double.Parse(reader.ReadLine()) };
            int count = int.Parse(reader.ReadLine());
            for (int i = 0; i < count; i++)
            {
                string[] values = reader.ReadLine().Split(' ');
                model._coefficients.Add(double.Parse(values[0]));
                double[] vector = new double[values.Length - 1];
                for (int j = 0; j < vector.Length; j++)
                {
                    vector[j] = double.Parse(values[j + 1]);
                }
                model._vectors.Add(vector);
            }
            return model;
        }

        private static double Kernel(double[] a, double[] b, double gamma)
        {
            double distance = 0;
            for (int i = 0; i < a.Length; i++)
            {
                distance += (a[i] - b[i]) * (a[i] - b[i]);
            }
            return Math.Exp(-gamma * distance) + 1;
        }
    }
}
