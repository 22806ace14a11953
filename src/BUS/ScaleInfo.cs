/*
 * Maps closes linearly between a price range and [0, 1] and back, storing the range as two
 * round-trip lines: with Min 10 and Max 20, Scale(15) is 0.5 and Unscale(0.5) is 15.
 */
using System.IO;

namespace BUS
{
    /// <summary>
    /// Scales closes from [Min, Max] of the training closes to [0, 1]; kept in Scale.txt.
    /// </summary>
    public class ScaleInfo
    {
        public double Min;
        public double Max;

        public double Scale(double value)
        {
            return (value - Min) / (Max - Min);
        }

        public double Unscale(double value)
        {
            return value * (Max - Min) + Min;
        }

        public void Write(string file)
        {
            File.WriteAllLines(file, new[] { Min.ToString("R"), Max.ToString("R") });
        }

        public static ScaleInfo Read(string file)
        {
            string[] lines = File.ReadAllLines(file);
            return new ScaleInfo { Min = double.Parse(lines[0]), Max = double.Parse(lines[1]) };
        }
    }
}
