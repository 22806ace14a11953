/*
 * A two-layer sigmoid network. Predict runs the hidden layer and then the output layer through
 * Layer, and Train adjusts every weight after each sample by gradient descent on squared error
 * with momentum. Write stores the weights as text that Read turns back into the same layers. All
 * weights live in one jagged array in which each unit holds one weight per input plus a final bias
 * weight.
 */
using System;
using System.IO;

namespace BUS
{
    /// <summary>
    /// A network of one hidden layer, sigmoid units throughout, trained by back-propagation
    /// with momentum, a sample at a time.
    /// </summary>
    public class NeuralNetwork
    {
        //weights[layer][unit][input], the last input of each unit is its bias
        private double[][][] _weights;

        public NeuralNetwork(int inputs, int hidden, int outputs)
        {
            Random random = new Random();
            // The hidden units take the inputs and the output units take the hidden outputs, so
            // output weight rows have hidden + 1 entries.
            _weights = new[] { new double[hidden][], new double[outputs][] };
            for (int layer = 0; layer < 2; layer++)
            {
                int count = layer == 0 ? inputs : hidden;
                for (int unit = 0; unit < _weights[layer].Length; unit++)
                {
                    _weights[layer][unit] = new double[count + 1];
                    for (int i = 0; i <= count; i++)
                    {
                        // Initial weights, biases included, are uniform in [-0.5, 0.5).
                        _weights[layer][unit][i] = random.NextDouble() - 0.5;
                    }
                }
            }
        }

        private NeuralNetwork(double[][][] weights)
        {
            _weights = weights;
        }

        public double[] Predict(double[] input)
        {
            return Layer(1, Layer(0, input));
        }

        public void Train(double[][] x, double[][] y, double learningRate, double momentum, int maxEpoch)
        {
            // Holds the previous change of each weight for the momentum term; it starts at zero
            // and carries over between samples and epochs.
            double[][][] lastChanges = new double[2][][];
            for (int layer = 0; layer < 2; layer++)
            {
                lastChanges[layer] = new double[_weights[layer].Length][];
                for (int unit = 0; unit < _weights[layer].Length; unit++)
                {
                    lastChanges[layer][unit] = new double[_weights[layer][unit].Length];
                }
            }
            for (int epoch = 0; epoch < maxEpoch; epoch++)
            {
                for (int s = 0; s < x.Length; s++)
                {
                    double[] hidden = Layer(0, x[s]);
                    double[] output = Layer(1, hidden);
                    double[][] deltas = { new double[hidden.Length], new double[output.Length] };
                    for (int o = 0; o < output.Length; o++)
                    {
                        // Output delta is the error times the sigmoid's derivative out*(1-out);
                        // target 0.6 and output 0.5 give 0.1*0.25 = 0.025.
                        deltas[1][o] = (y[s][o] - output[o]) * output[o] * (1 - output[o]);
                    }
                    for (int h = 0; h < hidden.Length; h++)
                    {
                        double sum = 0;
                        for (int o = 0; o < output.Length; o++)
                        {
                            // Hidden deltas use the output weights as they were before this
                            // sample's update, which is why all deltas are computed before any
                            // weight changes.
                            sum += deltas[1][o] * _weights[1][o][h];
                        }
                        deltas[0][h] = sum * hidden[h] * (1 - hidden[h]);
                    }
                    double[][] inputs = { x[s], hidden };
                    for (int layer = 0; layer < 2; layer++)
                    {
                        for (int unit = 0; unit < _weights[layer].Length; unit++)
                        {
                            double[] weights = _weights[layer][unit];
                            for (int i = 0; i < weights.Length; i++)
                            {
                                // The index past the last input is the bias, whose input is fixed
                                // at 1.
                                double input = i < inputs[layer].Length ? inputs[layer][i] : 1;
                                // Each change is the step for this sample plus momentum times the
                                // previous change of the same weight.
                                double change = learningRate * deltas[layer][unit] * input + momentum * lastChanges[layer][unit][i];
                                weights[i] += change;
                                lastChanges[layer][unit][i] = change;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the unit counts of the two layers, then a line a unit: its weights, bias last.
        /// </summary>
        public void Write(TextWriter writer)
        {
            writer.WriteLine(_weights[0].Length + " " + _weights[1].Length);
            foreach (double[][] layer in _weights)
            {
                foreach (double[] unit in layer)
                {
                    writer.WriteLine(string.Join(" ", Array.ConvertAll(unit, w => w.ToString("R"))));
                }
            }
        }

        public static NeuralNetwork Read(TextReader reader)
        {
            string[] counts = reader.ReadLine().Split(' ');
            double[][][] weights = new double[2][][];
            for (int layer = 0; layer < 2; layer++)
            {
                weights[layer] = new double[int.Parse(counts[layer])][];
                for (int unit = 0; unit < weights[layer].Length; unit++)
                {
                    // Each layer's input count comes from the length of its weight lines, and each
                    // line must end with the bias, as Write puts it.
                    weights[layer][unit] = Array.ConvertAll(reader.ReadLine().Split(' '), double.Parse);
                }
            }
            return new NeuralNetwork(weights);
        }

        private double[] Layer(int layer, double[] input)
        {
            double[] output = new double[_weights[layer].Length];
            for (int unit = 0; unit < output.Length; unit++)
            {
                double[] weights = _weights[layer][unit];
                // The bias weight sits at index input.Length, so a unit's weights must number
                // input.Length + 1.
                double sum = weights[input.Length];
                for (int i = 0; i < input.Length; i++)
                {
                    sum += weights[i] * input[i];
                }
                // The sigmoid keeps each output in (0, 1), the range ScaleInfo maps training
                // closes to.
                output[unit] = 1 / (1 + Math.Exp(-sum));
            }
            return output;
        }
    }
}
