/*
 * Drives the TestGUI form on a fresh sample workspace: its grid of finished trainings for the
 * chosen data set, the Test button that runs the waiting tests on a worker thread, Stop, the
 * Result and Graph cells, App and Close. Each test sets up its records with MarkFinished or Train
 * before Open. Open pumps the message loop until the grid shows the expected number of rows.
 * WaitForButtons waits until Test is enabled again and the form's _thread has ended, so files and
 * records are read only after the worker is done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BUS;
using Xunit;
using static GUI.Tests.Workspace;

namespace GUI.Tests
{
    public class TestGUITests : IDisposable
    {
        /// <summary>
        /// Every test calls Open, which sets this; Dispose needs it.
        /// </summary>
        private TestGUI _form;
        private DataGridView _grid;

        public TestGUITests()
        {
            Create();
        }

        public void Dispose()
        {
            _form.Dispose();
        }

        private void Open(int rows)
        {
            _form = new TestGUI();
            _form.Show();
            _grid = Find<DataGridView>(_form, "dtgTest");
            // Open fails if the grid has not reached the given row count within Pump's time limit,
            // so each caller names how many finished trainings the chosen set should show.
            Pump(() => _grid.RowCount == rows);
        }

        private void WaitForButtons()
        {
            // Join(0) returns at once and is true only once the thread has ended, so both the
            // button and the worker must be done.
            Pump(() => Find<Button>(_form, "btnTest").Enabled && Field<Thread>(_form, "_thread").Join(0));
        }

        [Fact]
        public void GridListsTheFinishedTrainingsOfTheChosenSet()
        {
            MarkFinished("AAA_SVR");
            // A second data set naming only stock BBB, so choosing it should empty the grid of
            // AAA's training.
            File.AppendAllText(Path.Combine("Data", "DataSet.txt"), "<Name>Other</Name><Content>BBB|Stock B</Content>\n");
            Open(1);
            ComboBox sets = Find<ComboBox>(_form, "cmbDataSet");
            Assert.Equal(new object[] { "Sample", "Other" }, sets.Items.Cast<object>());
            // The first four cells hold the name, the testing start and end as short dates, and
            // the test status, which is still Waiting because only the training was marked
            // finished.
            Assert.Equal(new object[] { "AAA_SVR", new DateTime(2025, 3, 13).ToShortDateString(),
                new DateTime(2025, 7, 30).ToShortDateString(), "Waiting" }, _grid.Rows[0].Cells.Cast<DataGridViewCell>().Take(4).Select(c => c.Value));

            sets.SelectedIndex = 1;
            Pump(() => _grid.RowCount == 0);
            // Switching back refills the grid, so the rows follow each change of the box.
            sets.SelectedIndex = 0;
            Pump(() => _grid.RowCount == 1);
        }

        [Fact]
        public void TestRunsEveryWaitingTestAndSavesItsMeasures()
        {
            // All four sample trainings are trained for real, with small settings, so the testing
            // has real models to run.
            string[] names = { "AAA_SVR", "AAA_GA-SVR", "AAA_ANN", "BBB_StepSVR" };
            foreach (string name in names)
            {
                Train(name);
            }
            List<string> steps = new List<string>();
            // Only three step reports, 1/3 to 3/3, are expected for the whole run of four tests.
            MainTestingBUS.StartStep += (curStep, numSteps) => steps.Add(curStep + "/" + numSteps);
            Open(4);
            int uiThread = Thread.CurrentThread.ManagedThreadId;
            List<int> gridThreads = new List<int>();
            // Records the thread of each grid cell change, so the test can show that updates reach
            // the grid on the UI thread.
            _grid.CellValueChanged += (sender, e) => gridThreads.Add(Thread.CurrentThread.ManagedThreadId);

            Find<Button>(_form, "btnTest").PerformClick();
            WaitForButtons();

            Assert.Equal(new[] { "1/3", "2/3", "3/3" }, steps);
            Assert.NotEmpty(gridThreads);
            // NotEmpty above keeps this All check from passing on an empty list.
            Assert.All(gridThreads, id => Assert.Equal(uiThread, id));
            foreach (string name in names)
            {
                ProgramInfo.LoadTestInfo(name);
                Assert.Equal("Finished", ProgramInfo.status);
                // Each test must end Finished, with a MAPE under 10 and with MSE and hit-rate tags
                // saved.
                Assert.True(double.Parse(ProgramInfo.GetTagValue(ProgramInfo.result, "TestingMAPE")) < 10);
                Assert.NotEqual("", ProgramInfo.GetTagValue(ProgramInfo.result, "TestingMSE"));
                Assert.NotEqual("", ProgramInfo.GetTagValue(ProgramInfo.result, "TestingHitRate"));
            }
        }

        [Fact]
        public void ChoosingAnotherSetWhileTestingKeepsTheTestOfTheFirst()
        {
            // AAA_ANN's records are moved to the Other set, which names stock AAA, so Sample lists
            // only the trained BBB_StepSVR, which is why Open takes 1, and Other has a finished
            // training of its own.
            Train("BBB_StepSVR");
            MarkFinished("AAA_ANN", "1.000");
            ProgramInfo.LoadTestInfo("AAA_ANN");
            ProgramInfo.DataSetName = "Other";
            ProgramInfo.DeleteTrainInfo("AAA_ANN");
            ProgramInfo.SaveTrainInfo("AAA_ANN");
            ProgramInfo.DeleteTestInfo("AAA_ANN");
            ProgramInfo.SaveTestInfo("AAA_ANN");
            File.AppendAllText(Path.Combine("Data", "DataSet.txt"), "<Name>Other</Name><Content>AAA|Stock A</Content>\n");
            bool stepping = false;
            ManualResetEvent chosen = new ManualResetEvent(false);
            // The handler holds the worker at its first step for up to ten seconds, until the set
            // has been changed; stepping tells the UI thread that the worker got there.
            MainTestingBUS.StartStep += (curStep, numSteps) =>
            {
                stepping = true;
                chosen.WaitOne(10000);
            };
            Open(1);

            Find<Button>(_form, "btnTest").PerformClick();
            Pump(() => stepping);
            Find<ComboBox>(_form, "cmbDataSet").SelectedIndex = 1;
            // The UI runs for 1.5 seconds with the other set chosen before the worker is let go.
            DateTime ticked = DateTime.Now.AddSeconds(1.5);
            Pump(() => DateTime.Now > ticked);
            chosen.Set();
            WaitForButtons();

            // Though the form now shows Other, the saved record of BBB_StepSVR must keep the
            // Sample set and stock BBB, and its predictions must be written.
            string test = ProgramInfo.GetListTestInfo().Single(line => ProgramInfo.GetTagValue(line, "Name") == "BBB_StepSVR");
            Assert.Equal("Sample", ProgramInfo.GetTagValue(test, "DataSetName"));
            Assert.Equal("BBB", ProgramInfo.GetTagValue(test, "StockID"));
            Assert.True(File.Exists(Path.Combine("Model", "BBB_StepSVR_Predict.txt")));
        }

        [Fact]
        public void StopEndsTheTesting()
        {
            MarkFinished("AAA_SVR");
            Open(1);
            Find<Button>(_form, "btnTest").PerformClick();
            // The worker is read by reflection right after the click, before Stop can end it.
            Thread worker = Field<Thread>(_form, "_thread");
            Find<Button>(_form, "btnStop").PerformClick();
            // Stop is expected to have ended the worker by the time its click returns, and to put
            // the buttons back in their idle state: Test and App on, Stop off.
            Assert.False(worker.IsAlive);
            Assert.True(Find<Button>(_form, "btnTest").Enabled);
            Assert.True(Find<Button>(_form, "btnApp").Enabled);
            Assert.False(Find<Button>(_form, "btnStop").Enabled);
        }

        [Fact]
        public void ResultShowsTheMeasures()
        {
            MarkFinished("AAA_SVR", "1.250");
            Open(1);
            // Result is the next-to-last column. The modal box is closed by MessageBoxText's
            // timer, so the click returns, and MSE 0.500 and hit rate 60.000 come from
            // MarkFinished.
            string text = MessageBoxText(() => ClickCell(_grid, _grid.Columns.Count - 2, 0));
            Assert.Contains("MSE: 0.500", text);
            Assert.Contains("MAPE: 1.250", text);
            Assert.Contains("60.000", text);
        }

        [Fact]
        public void GraphOpensForAFinishedTestOnly()
        {
            MarkFinished("AAA_SVR", "1.250");
            MarkFinished("AAA_ANN");
            Open(2);
            int graph = _grid.Columns.Count - 1;
            // The rows may come in either order, so the tested row is found by name.
            int tested = _grid.Rows[0].Cells[0].Value.ToString() == "AAA_SVR" ? 0 : 1;

            // Clicking Graph on the training whose test never ran must show the Not Test message
            // instead of a form.
            Assert.Equal("Not Test", MessageBoxText(() => ClickCell(_grid, graph, 1 - tested)));
            ClickCell(_grid, graph, tested);
            // Single also checks that exactly one graph form is open.
            GraphForm graphForm = Application.OpenForms.OfType<GraphForm>().Single();
            Assert.Equal("Graph - AAA_SVR", graphForm.Text);
            graphForm.Close();
        }

        [Fact]
        public void AppCopiesTheModelOfTheLowestMapePerStock()
        {
            // AAA has three finished tests with MAPE 2, 1 and 3, and BBB has one, so App should
            // pick AAA_ANN for the lowest and BBB_StepSVR as the only one of its stock.
            MarkFinished("AAA_SVR", "2.000");
            MarkFinished("AAA_ANN", "1.000");
            MarkFinished("AAA_GA-SVR", "3.000");
            MarkFinished("BBB_StepSVR", "5.000");
            Open(4);
            Find<Button>(_form, "btnApp").PerformClick();
            WaitForButtons();

            string app = Path.Combine("Model", "App");
            // MarkFinished wrote the training's name into its model and scale files, so their
            // content shows which training's files were copied.
            Assert.Equal("AAA_ANN", File.ReadAllText(Path.Combine(app, "AAA_ANN_Model.txt")));
            Assert.Equal("AAA_ANN", File.ReadAllText(Path.Combine(app, "AAA_ANN_Scale.txt")));
            Assert.True(File.Exists(Path.Combine(app, "BBB_StepSVR_Model.txt")));
            Assert.False(File.Exists(Path.Combine(app, "AAA_SVR_Model.txt")));
            string[] chosen = File.ReadAllLines(ProgramInfo.AppInfoFile()).Where(line => line != "").ToArray();
            // The app info must list only the chosen trainings, AAA_ANN then BBB_StepSVR.
            Assert.Equal(new[] { "AAA_ANN", "BBB_StepSVR" }, chosen.Select(line => ProgramInfo.GetTagValue(line, "Name")));
        }

        [Fact]
        public void CloseClosesTheForm()
        {
            // With nothing marked finished, the grid is expected to be empty.
            Open(0);
            Find<Button>(_form, "btnClose").PerformClick();
            Assert.True(_form.IsDisposed);
        }
    }
}
