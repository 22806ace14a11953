/*
 * Drives TrainingForm on a fresh sample workspace; ProgramInfo.LoadTrainInfo picks the training
 * before the form opens. The tests expect the form to show that training and its set, reload the
 * stored dates, train with the settings typed into its boxes, switch the grid search between
 * hold-out and cross-validation, and stop on Stop or on closing. StartAndWait clicks Start and
 * pumps the message loop until Start is enabled again, which these tests take as the end of a run.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BUS;
using Xunit;
using static GUI.Tests.Workspace;

namespace GUI.Tests
{
    public class TrainingFormTests : IDisposable
    {
        private TrainingForm _form;

        public TrainingFormTests()
        {
            Create();
        }

        public void Dispose()
        {
            _form.Dispose();
        }

        private void Open(string name)
        {
            ProgramInfo.LoadTrainInfo(name);
            _form = new TrainingForm();
            _form.Show();
        }

        private void EnterSmallSettings()
        {
            // Pairs of box name and text. C powers 0..1, gamma powers -1..0 and epsilon power -5
            // give 2 x 2 x 1 = 4 grid sets; the GA gets a population of 3 over 2 iterations.
            string[] settings = { "tbxMinCPower", "0", "tbxMaxCPower", "1", "tbxMinGPower", "-1", "tbxMaxGPower", "0",
                "tbxMinEPower", "-5", "tbxMaxEPower", "-5", "tbxMaxEpoch", "50", "tbxPopulationSize", "3", "tbxMaxIteration", "2" };
            for (int i = 0; i < settings.Length; i += 2)
            {
                Find<TextBox>(_form, settings[i]).Text = settings[i + 1];
            }
        }

        private void StartAndWait()
        {
            Find<Button>(_form, "btnStart").PerformClick();
            // Start is expected to stay off while training runs, so its coming back on marks the
            // end.
            Pump(() => Find<Button>(_form, "btnStart").Enabled);
        }

        [Fact]
        public void OpenShowsTheTrainingAndItsTrainingSet()
        {
            Open("AAA_SVR");
            Assert.Equal("TrainingForm - AAA - SVR - Close - 5 - 3", _form.Text);
            Assert.Equal("AAA", Find<TextBox>(_form, "tbxStockID").Text);
            Assert.Equal(new DateTime(2025, 1, 2), Find<DateTimePicker>(_form, "dtpFrom").Value);
            Assert.Equal(new DateTime(2025, 3, 12), Find<DateTimePicker>(_form, "dtpTo").Value);
            // The sample training set holds 50 rows between the two dates shown.
            Assert.Equal("50", Find<TextBox>(_form, "tbxNumDataPoints").Text);
        }

        [Fact]
        public void ReloadReadsTheTrainingSetAgain()
        {
            Open("AAA_SVR");
            Find<DateTimePicker>(_form, "dtpFrom").Value = new DateTime(2025, 2, 3);
            Find<DateTimePicker>(_form, "dtpTo").Value = new DateTime(2025, 2, 28);
            Find<Button>(_form, "btnReload").PerformClick();
            // Reload discards the edited dates and puts the stored ones back.
            Assert.Equal(new DateTime(2025, 1, 2), Find<DateTimePicker>(_form, "dtpFrom").Value);
            Assert.Equal(new DateTime(2025, 3, 12), Find<DateTimePicker>(_form, "dtpTo").Value);
        }

        [Theory]
        [InlineData("AAA_SVR", "GridSearch.txt")]
        [InlineData("AAA_GA-SVR", "GaSearch.txt")]
        [InlineData("AAA_ANN", null)]
        [InlineData("BBB_StepSVR", "GridSearch.txt")]
        public void StartTrainsTheChosenRowsAndFinishes(string name, string searchLog)
        {
            Open(name);
            EnterSmallSettings();
            Find<DateTimePicker>(_form, "dtpFrom").Value = new DateTime(2025, 1, 4);
            StartAndWait();

            // The moved start is expected to come back as a later day, with the row count falling
            // from 50 to 48.
            Assert.Equal(new DateTime(2025, 1, 6), Find<DateTimePicker>(_form, "dtpFrom").Value);
            Assert.Equal("48", Find<TextBox>(_form, "tbxNumDataPoints").Text);
            // Start stores the typed settings in ProgramInfo; the epoch limit shows this.
            Assert.Equal(50, ProgramInfo.MaxEpoch);
            Assert.True(File.Exists(ProgramInfo.TrainingFile("Model.txt")));
            Assert.Equal(2, File.ReadAllLines(ProgramInfo.TrainingFile("Scale.txt")).Length);
            // Only the SVR trainings leave a search log: the grid search for SVR and step SVR, the
            // GA log for GA-SVR, and neither for ANN.
            Assert.Equal(searchLog != null, File.Exists(ProgramInfo.TrainingFile(searchLog ?? "GridSearch.txt")));
            ProgramInfo.LoadTrainInfo(name);
            Assert.Equal("Finished", ProgramInfo.status);
        }

        [Fact]
        public void CrossValidationBoxSwitchesTheSearchScoring()
        {
            Open("AAA_SVR");
            EnterSmallSettings();
            CheckBox box = Find<CheckBox>(_form, "ckbUseCrossValidation");
            box.Checked = false;
            StartAndWait();
            // The first line of the grid-search log names the scoring mode, so running the same
            // training twice shows the box is read on each Start.
            Assert.Equal("Hold-out", File.ReadAllLines(ProgramInfo.TrainingFile("GridSearch.txt"))[0]);

            box.Checked = true;
            StartAndWait();
            Assert.Equal("5-fold cross-validation", File.ReadAllLines(ProgramInfo.TrainingFile("GridSearch.txt"))[0]);
        }

        [Fact]
        public void StopAndClosingEndTheTraining()
        {
            Open("AAA_SVR");
            ToolStripItem label = Find<StatusStrip>(_form, "staTraining").Items["tlsLabel"];
            Find<Button>(_form, "btnStart").PerformClick();
            // Waits until the status label shows that the grid search has begun, so Stop comes in
            // the middle of a search.
            Pump(() => label.Text.StartsWith("Grid search"));
            Thread worker = Field<Thread>(_form, "_thread");

            Find<Button>(_form, "btnStop").PerformClick();
            Assert.False(worker.IsAlive);
            Assert.True(Find<Button>(_form, "btnStart").Enabled);
            Assert.False(Find<Button>(_form, "btnStop").Enabled);
            // Stopping mid-search must leave the search's static log writer closed, so writing to
            // it throws.
            Assert.Throws<ObjectDisposedException>(() => SVM.GridSearch.Writer.WriteLine());
            ProgramInfo.LoadTrainInfo("AAA_SVR");
            // The stopped training stays Waiting in its saved record.
            Assert.Equal("Waiting", ProgramInfo.status);

            Find<Button>(_form, "btnStart").PerformClick();
            Pump(() => label.Text.StartsWith("Grid search"));
            worker = Field<Thread>(_form, "_thread");
            // Closing the form mid-search is expected to end the worker as Stop does.
            _form.Close();
            Assert.False(worker.IsAlive);
        }
    }
}
