using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BUS;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GUI.Tests
{
    /// <summary>
    /// A fresh copy of sample/ as the current directory, and ways to drive the forms in it.
    /// </summary>
    public static class Workspace
    {
        /// <summary>
        /// Also detaches the forms of earlier tests from the static events: the program opens
        /// one form a process.
        /// </summary>
        public static void Create()
        {
            foreach (Type type in new[] { typeof(SVM.GridSearch), typeof(GaSearch), typeof(MainTestingBUS) })
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.NonPublic | BindingFlags.Static))
                {
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        field.SetValue(null, null);
                    }
                }
            }
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "sample")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            string target = Path.Combine(Path.GetTempPath(), "gui-tests-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(dir, "sample"), target);
            Environment.CurrentDirectory = target;
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string dir in Directory.GetDirectories(from))
            {
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }

        /// <summary>
        /// Runs the message loop until done holds, as the program's own loop would.
        /// </summary>
        public static void Pump(Func<bool> done, int seconds = 120)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void ClickCell(DataGridView grid, int column, int row)
        {
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(column, row) });
        }

        /// <summary>
        /// The text of the message box that action shows; the box is closed.
        /// </summary>
        public static string MessageBoxText(Action action)
        {
            string text = null;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == "MessageBoxForm");
                    if (box != null)
                    {
                        timer.Stop();
                        text = Field<string>(box, "msgbox_text");
                        box.Close();
                    }
                };
                timer.Start();
                action();
            }
            return text;
        }

        /// <summary>
        /// Small search ranges and short searches, for the whole training set.
        /// </summary>
        public static void SetSmallSettings()
        {
            ProgramInfo.TrainingStartDate = new DateTime(2025, 1, 2);
            ProgramInfo.TrainingEndDate = new DateTime(2025, 3, 12);
            ProgramInfo.MinCPower = 0;
            ProgramInfo.MaxCPower = 2;
            ProgramInfo.MinGPower = -1;
            ProgramInfo.MaxGPower = 1;
            ProgramInfo.MinEPower = -5;
            ProgramInfo.MaxEPower = -4;
            ProgramInfo.LearningRate = 0.5;
            ProgramInfo.Momentum = 0.03;
            ProgramInfo.MaxEpoch = 300;
            ProgramInfo.PopulationSize = 4;
            ProgramInfo.MaxIteration = 2;
        }

        /// <summary>
        /// Trains a sample training through the BUS with small settings.
        /// </summary>
        public static void Train(string name)
        {
            ProgramInfo.LoadTrainInfo(name);
            SetSmallSettings();
            MainTrainingBUS trainer = new MainTrainingBUS();
            trainer.LoadData();
            trainer.Scale();
            trainer.Train();
        }

        /// <summary>
        /// Records a training Finished and, with a MAPE, its test Finished with that result and
        /// small model, scale and prediction files.
        /// </summary>
        public static void MarkFinished(string name, string mape = null)
        {
            ProgramInfo.LoadTestInfo(name);
            ProgramInfo.status = "Finished";
            ProgramInfo.DeleteTrainInfo(name);
            ProgramInfo.SaveTrainInfo(name);
            if (mape == null)
            {
                return;
            }
            ProgramInfo.result = ProgramInfo.AddTagValue("TestingMSE", "0.500") + ProgramInfo.AddTagValue("TestingMAPE", mape) +
                ProgramInfo.AddTagValue("TestingHitRate", "60.000");
            ProgramInfo.DeleteTestInfo(name);
            ProgramInfo.SaveTestInfo(name);
            File.WriteAllText(ProgramInfo.TrainingFile("Model.txt"), name);
            File.WriteAllText(ProgramInfo.TrainingFile("Scale.txt"), name);
            File.WriteAllText(ProgramInfo.TrainingFile("Predict.txt"), "2025-03-13,25.65,25.7\n2025-03-14,25.54,25.6\n");
        }
    }
}
