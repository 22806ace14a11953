/*
 * Searches log2(C), log2(gamma) and log2(epsilon) for the SVR by evolving a fixed-size population
 * for MaxIteration generations, scoring each individual with Validation.Error and keeping the
 * lowest error ever seen. Each generation first scores the whole population and logs the best so
 * far to Writer. It then builds the next population from that best individual plus children of
 * tournament-chosen parents, so errors must be filled before Tournament reads it. The two events
 * bracket each generation, and the returned Parameter holds 2 raised to the best powers.
 */
using System;
using System.IO;
using SVM;

namespace BUS
{
    /// <summary>
    /// A genetic search for the SVR parameters: an individual holds log2 of C, gamma and epsilon
    /// within the training screen's ranges; the lower its Validation.Error, the fitter it is.
    /// </summary>
    public static class GaSearch
    {
        /// <summary>
        /// Chance of mutation, drawn separately for each of a child's three genes.
        /// </summary>
        private const double MutationRate = 0.1;

        public delegate void BeginIterationHandler(string curPhase, int curIteration, int maxIteration, double minError);

        public delegate void EndIterationHander(int curIteration, int maxIteration);

        public static event BeginIterationHandler BeginIterationEvent;

        public static event EndIterationHander EndIterationEvent;

        /// <summary>
        /// The search log, open while a search runs.
        /// </summary>
        public static StreamWriter Writer;

        private static readonly Random _random = new Random();

        public static Parameter Search(double[][] x, double[] y, string logFile)
        {
            double[] min = { ProgramInfo.MinCPower, ProgramInfo.MinGPower, ProgramInfo.MinEPower };
            double[] max = { ProgramInfo.MaxCPower, ProgramInfo.MaxGPower, ProgramInfo.MaxEPower };
            int size = ProgramInfo.PopulationSize;
            int maxIteration = ProgramInfo.MaxIteration;

            double[][] population = new double[size][];
            for (int i = 0; i < size; i++)
            {
                population[i] = new double[3];
                for (int g = 0; g < 3; g++)
                {
                    population[i][g] = min[g] + _random.NextDouble() * (max[g] - min[g]);
                }
            }
            double[] errors = new double[size];
            double[] best = population[0];
            // Kept across generations, so the log and the events show the lowest error found in
            // any generation so far; on the first iteration the event receives double.MaxValue.
            double minError = double.MaxValue;

            Writer = new StreamWriter(logFile);
            Writer.WriteLine(ProgramInfo.UseCrossValidation ? Validation.Folds + "-fold cross-validation" : "Hold-out");
            Writer.WriteLine("generation log2(C) log2(Gamma) log2(Epsilon) MSE");
            for (int iteration = 1; iteration <= maxIteration; iteration++)
            {
                if (BeginIterationEvent != null)
                {
                    BeginIterationEvent("GA search", iteration, maxIteration, minError);
                }
                for (int i = 0; i < size; i++)
                {
                    errors[i] = Validation.Error(x, y, ToParameter(population[i]), ProgramInfo.UseCrossValidation);
                    if (errors[i] < minError)
                    {
                        minError = errors[i];
                        // best refers to the individual's own array rather than a copy. The elite
                        // in next[0] can share it because children are written to new arrays and
                        // no gene array is changed after it is built.
                        best = population[i];
                    }
                }
                Writer.WriteLine(iteration + " " + best[0] + " " + best[1] + " " + best[2] + " " + minError);

                //next generation: the best so far, then children of parents chosen by tournament
                double[][] next = new double[size][];
                next[0] = best;
                for (int i = 1; i < size; i++)
                {
                    double[] father = Tournament(population, errors);
                    double[] mother = Tournament(population, errors);
                    next[i] = new double[3];
                    for (int g = 0; g < 3; g++)
                    {
                        // Blend crossover puts each gene between the parents' genes: father 2 and
                        // mother 6 give a value in [2, 6).
                        double gene = father[g] + _random.NextDouble() * (mother[g] - father[g]);
                        if (_random.NextDouble() < MutationRate)
                        {
                            // Mutation shifts the gene by up to a quarter of its range either way:
                            // with range 20 the shift is in [-5, 5), and the clamp below pulls it
                            // back inside [min, max].
                            gene += (_random.NextDouble() - 0.5) * (max[g] - min[g]) / 2;
                        }
                        next[i][g] = Math.Max(min[g], Math.Min(max[g], gene));
                    }
                }
                population = next;
                if (EndIterationEvent != null)
                {
                    EndIterationEvent(iteration, maxIteration);
                }
            }
            Writer.Close();
            return ToParameter(best);
        }

        private static double[] Tournament(double[][] population, double[] errors)
        {
            int a = _random.Next(population.Length);
            int b = _random.Next(population.Length);
            // Binary tournament: of two individuals drawn with replacement, the lower error wins
            // and a tie goes to the first; the same individual may be both father and mother.
            return errors[a] <= errors[b] ? population[a] : population[b];
        }

        private static Parameter ToParameter(double[] powers)
        {
            return new Parameter { C = Math.Pow(2, powers[0]), Gamma = Math.Pow(2, powers[1]), Epsilon = Math.Pow(2, powers[2]) };
        }
    }
}
