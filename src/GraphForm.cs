/*
 * Shows the actual and predicted closes from Predict.txt as two lines in one window; the values
 * are read once when the form is built and redrawn on every paint and resize.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BUS;

namespace GUI
{
    /// <summary>
    /// The actual closes of the loaded test against its predicted closes (Predict.txt).
    /// </summary>
    public class GraphForm : Form
    {
        private readonly List<double> _actual = new List<double>();
        private readonly List<double> _predicted = new List<double>();

        public GraphForm()
        {
            Text = "Graph - " + ProgramInfo.Name;
            ClientSize = new Size(640, 400);
            BackColor = Color.White;
            DoubleBuffered = true;
            foreach (string line in File.ReadAllLines(ProgramInfo.TrainingFile("Predict.txt")))
            {
                string[] fields = line.Split(',');
                // Fields 1 and 2 of each line are the actual and predicted close, as
                // MainTestingBUS.Finish writes them.
                _actual.Add(double.Parse(fields[1]));
                _predicted.Add(double.Parse(fields[2]));
            }
            Paint += GraphForm_Paint;
            Resize += (sender, e) => Invalidate();
        }

        private void GraphForm_Paint(object sender, PaintEventArgs e)
        {
            // Both series share one vertical scale so the lines can be compared point by point; an
            // empty Predict.txt makes Min throw.
            double min = Math.Min(_actual.Min(), _predicted.Min());
            double max = Math.Max(_actual.Max(), _predicted.Max());
            e.Graphics.DrawString("Actual", Font, Brushes.Blue, 10, 5);
            e.Graphics.DrawString("Predicted", Font, Brushes.Red, 80, 5);
            DrawLine(e.Graphics, Pens.Blue, _actual, min, max);
            DrawLine(e.Graphics, Pens.Red, _predicted, min, max);
        }

        private void DrawLine(Graphics graphics, Pen pen, List<double> values, double min, double max)
        {
            Rectangle area = new Rectangle(10, 25, ClientSize.Width - 20, ClientSize.Height - 35);
            PointF[] points = new PointF[values.Count];
            for (int i = 0; i < points.Length; i++)
            {
                // Points are spread evenly across the width, with the lowest value at the bottom
                // and the highest at the top; 5 values over a width of 620 sit 155 pixels apart.
                points[i] = new PointF(area.Left + area.Width * i / (float)Math.Max(values.Count - 1, 1),
                    area.Bottom - (float)((values[i] - min) / (max - min) * area.Height));
            }
            // DrawLines needs at least two points, so a single value draws nothing.
            if (points.Length > 1)
            {
                graphics.DrawLines(pen, points);
            }
        }
    }
}
