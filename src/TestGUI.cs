/*
 * Shows the tests that belong to the selected data set, runs waiting tests on a background thread
 * and copies each stock's best model for the app. Changing the data set, stopping, or finishing a
 * test sets the isLoad flag. The 500 ms timer then rebuilds the grid, but only when no worker is
 * alive. The worker Test reads and changes grid cells only through Invoke. Progress events from
 * the static GridSearch, GaSearch and MainTestingBUS sources are routed back to the status strip.
 * Handlers are attached in Load and must be detached in FormClosed so the static events stop
 * calling into the closed form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using BUS;

namespace GUI
{
    public partial class TestGUI : Form
    {
        /// <summary>
        /// Replaced with a new instance for every test the worker runs, and left set after the test
        /// ends.
        /// </summary>
        public static MainTestingBUS Tester;
        /// <summary>
        /// Shared by Test and CopyModelforApp; only the most recently started thread is held, and
        /// Stop and FormClosed act on that one.
        /// </summary>
        private Thread _thread;

        public TestGUI()
        {
            InitializeComponent();
        }

        private void MainTestingBUS_StartStep(int curStep, int numSteps)
        {
            SetTlsLabelText(tlsTestLabel1, "Current step: " + curStep + "/" + numSteps);
        }

        /// <summary>
        /// The 1.0 factor forces floating-point division. For example, 3 of 12 gives 0.25, then 25;
        /// with integer division it would give 0.
        /// </summary>
        private void EndIterationEvent(int curIteration, int maxIteration)
        {
            if (ProgramInfo.StockModel.IndexOf("Step") != -1)
            {
                int value = (int)((curIteration * 1.0 / maxIteration) * 100);
                SetTlsProgressBarValue(value);
            }
        }

        /// <summary>
        /// double.MaxValue marks "no error measured yet" and is shown as infinity. Any other value
        /// is shown to three decimals, so 0.01234 becomes 0.012.
        /// </summary>
        private void BeginIterationEvent(string curPhase, int curIteration, int maxIteration, 
            double minError)
        {
            if (ProgramInfo.StockModel.IndexOf("Step") != -1)
            {
                string minimumError = minError == double.MaxValue ? "infinity" : minError.ToString("0.000");

                string text = curPhase + "... current iteration: " + curIteration + "/" +
                    maxIteration + ", min MSE: " + minimumError;
                SetTlsLabelText(tlsTestLabel, text);
            }
        }

        /// <summary>
        /// Raised from the worker thread. InvokeRequired is checked on the strip because a
        /// ToolStripStatusLabel has no such property. The method then re-enters itself on the UI
        /// thread, and Invoke blocks the worker until the text is set.
        /// </summary>
        private void SetTlsLabelText(ToolStripStatusLabel label, string text)
        {
            if (staTesting.InvokeRequired)
            {
                SetTlsLabelTextCallback callBack = new SetTlsLabelTextCallback(SetTlsLabelText);
                this.Invoke(callBack, new object[] { label, text });
            }
            else
            {
                label.Text = text;
            }
        }

        /// <summary>
        /// Same marshalling as SetTlsLabelText, and the value is skipped when the hosted
        /// ProgressBar control does not exist.
        /// </summary>
        private void SetTlsProgressBarValue(int value)
        {
            if (staTesting.InvokeRequired)
            {
                SetTlsProgressBarValueCallback callBack = new SetTlsProgressBarValueCallback(SetTlsProgressBarValue);
                this.Invoke(callBack, new object[] { value });
            }
            else
            {
                if (tlsTestProgressBar.ProgressBar != null)
                {
                    tlsTestProgressBar.Value = value;
                }
            }
        }

        private delegate void SetTlsLabelTextCallback(ToolStripStatusLabel label,
            string text);

        private delegate void SetTlsProgressBarValueCallback(int value);

        /// <summary>
        /// Stop is always in the opposite state to Test and App, so only one of the two sides can
        /// be clicked.
        /// </summary>
        private void EnableControls(bool enable)
        {
            if (this.InvokeRequired)
            {
                EnableCallback callBack = new EnableCallback(EnableControls);
                this.Invoke(callBack, new object[] { enable });
            }
            else
            {
                btnTest.Enabled = enable;
                btnApp.Enabled = enable;
                btnStop.Enabled = !enable;
            }
        }
        delegate void EnableCallback(bool enable);

        /// <summary>
        /// Dirty flag for the grid. It is set by the combo box, by Stop and by the worker after
        /// saving, and cleared by timer1_Tick before it rebuilds.
        /// </summary>
        bool isLoad = true;
        /// <summary>
        /// Setting SelectedIndex to 0 raises SelectedIndexChanged, which sets isLoad again. The two
        /// button columns are appended after the designer's four, so they are the last two columns;
        /// dtgTest_CellClick relies on that order.
        /// </summary>
        private void TestGUI_Load(object sender, EventArgs e)
        {
            List<string> dataNameList = ProgramInfo.GetListDataSet();
            cmbDataSet.Items.Clear();
            for (int i = 0; i < dataNameList.Count; i++)
            {
                cmbDataSet.Items.Add(ProgramInfo.GetTagValue(dataNameList[i], "Name"));
            }
            if (dataNameList.Count > 0)
            {
                cmbDataSet.SelectedIndex = 0;
            }

            DataGridViewButtonColumn dtgResultButton = new DataGridViewButtonColumn();
            dtgResultButton.HeaderText = "Result";
            dtgResultButton.Width = 45;
            dtgTest.Columns.Add(dtgResultButton);

            DataGridViewButtonColumn dtgGraphButton = new DataGridViewButtonColumn();
            dtgGraphButton.HeaderText = "Graph";
            dtgGraphButton.Width = 45;
            dtgTest.Columns.Add(dtgGraphButton);

            SVM.GridSearch.BeginIterationEvent += new SVM.GridSearch.BeginIterationHandler(BeginIterationEvent);
            SVM.GridSearch.EndIterationEvent += new SVM.GridSearch.EndIterationHander(EndIterationEvent);
            GaSearch.BeginIterationEvent += new GaSearch.BeginIterationHandler(BeginIterationEvent);
            GaSearch.EndIterationEvent += new GaSearch.EndIterationHander(EndIterationEvent);
            MainTestingBUS.StartStep += new MainTestingBUS.StartStepHandler(MainTestingBUS_StartStep);

            tlsTestLabel.Text = "";
            tlsTestLabel1.Text = "";
            tlsTestProgressBar.Value = 0;
        }

        /// <summary>
        /// Any selection is cleared at once, so rows never appear highlighted.
        /// </summary>
        private void dtgTest_SelectionChanged(object sender, EventArgs e)
        {
            dtgTest.ClearSelection();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // While a worker runs, it reloads the grid itself between its tests.
            if(!isLoad || (sender == timer1 && _thread != null && _thread.IsAlive))
            {
                return;
            }
            isLoad = false;
            dtgTest.Rows.Clear();
            if (cmbDataSet.SelectedItem == null)
            {
                return;
            }
            // A row is kept only if its entry has a Name tag, matches the selected data set, and
            // its training info reports Finished. The Status column shows the test's own status
            // tag, for example Waiting.
            List<string> testingInfoList = ProgramInfo.GetListTestInfo();
            for (int i = 0; i < testingInfoList.Count; i++)
            {
                if (testingInfoList[i].IndexOf("Name") == -1)
                {
                    continue;
                }
                if (ProgramInfo.GetTagValue(testingInfoList[i], "DataSetName") != cmbDataSet.SelectedItem.ToString())
                {
                    continue;
                }
                string testingName = ProgramInfo.GetTagValue(testingInfoList[i], "Name");
                // LoadTrainInfo fills the shared ProgramInfo.status that the next check reads.
                ProgramInfo.LoadTrainInfo(testingName);
                if (ProgramInfo.status != "Finished")
                {
                    continue;
                }
                // A malformed From or To tag makes DateTime.Parse throw here.
                DateTime from = DateTime.Parse(ProgramInfo.GetTagValue(testingInfoList[i], "From"));
                DateTime to = DateTime.Parse(ProgramInfo.GetTagValue(testingInfoList[i], "To"));
                string testingStatus = ProgramInfo.GetTagValue(testingInfoList[i], "Status");

                // The values follow the column order: the four designer columns, then the Result
                // and Graph button captions.
                dtgTest.Rows.Add(testingName, from.ToShortDateString(), to.ToShortDateString(),
                    testingStatus, "Result", "Graph");
            }
            dtgTest.ClearSelection();

        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The worker is ended first, while the handlers it raises are still attached, and only
        /// then are the static subscriptions removed.
        /// </summary>
        private void TestGUI_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_thread != null && _thread.IsAlive)
            {
                EndThread();
            }
            SVM.GridSearch.BeginIterationEvent -= BeginIterationEvent;
            SVM.GridSearch.EndIterationEvent -= EndIterationEvent;
            GaSearch.BeginIterationEvent -= BeginIterationEvent;
            GaSearch.EndIterationEvent -= EndIterationEvent;
            MainTestingBUS.StartStep -= MainTestingBUS_StartStep;
        }

        /// <summary>
        /// The join waits in 100 ms slices and pumps messages between them. The worker may be
        /// blocked inside an Invoke that needs the UI thread; a plain Join would then wait forever.
        /// Afterwards, the search writers the aborted worker may have left open are closed.
        /// </summary>
        private void EndThread()
        {
            _thread.Abort();
            while (!_thread.Join(100))
            {
                Application.DoEvents();
            }
            if (SVM.GridSearch.Writer != null)
            {
                SVM.GridSearch.Writer.Close();
            }
            if (GaSearch.Writer != null)
            {
                GaSearch.Writer.Close();
            }
            _thread = null;
        }

        /// <summary>
        /// The row left showing Testing is restored from the saved test info when the timer reloads
        /// the grid.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            if (_thread != null && _thread.IsAlive)//run
            {
                EndThread();
            }
            EnableControls(true);
            SetTlsLabelText(tlsTestLabel, "");
            SetTlsLabelText(tlsTestLabel1, "");
            isLoad = true;
        }

        /// <summary>
        /// Test disables the buttons itself once it runs.
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {
            _thread = new Thread(new ThreadStart(Test));
            _thread.Start();
        }

        /// <summary>
        /// Each outer pass scans from row 0 for the first Waiting row, tests it, saves it and
        /// reloads the grid, then breaks and rescans the new grid. The loop ends when a full scan
        /// finds no Waiting row. With statuses Finished, Waiting, Waiting, the first pass tests row
        /// 1, the second tests row 2, and the third reaches i == 3 and exits.
        /// </summary>
        public void Test()
        {
            EnableControls(false);
            while (true)
            {
                int i;
                // The grid belongs to the UI thread, so this worker reads and changes it through Invoke.
                for (i = 0; i < (int)this.Invoke(new Func<int>(() => dtgTest.RowCount)); i++)
                {
                    // The lambdas capture i, which works because Invoke runs each one before the
                    // loop moves on.
                    if (this.Invoke(new Func<object>(() => dtgTest.Rows[i].Cells[3].Value)).ToString() == "Waiting")
                    {
                        this.Invoke((MethodInvoker)delegate
                        {
                            // Scrolls so the row being tested is the third visible row; for
                            // example, i = 5 shows row 3 first. Rows 0 to 2 need no scrolling.
                            if (i > 2)
                            {
                                dtgTest.FirstDisplayedScrollingRowIndex = i - 2;
                            }
                            dtgTest.Rows[i].Cells[3].Value = "Testing";
                        });

                        string curTestingName = this.Invoke(new Func<object>(() => dtgTest.Rows[i].Cells[0].Value)).ToString();
                        // Loads the shared ProgramInfo state that MainTestingBUS works from.
                        ProgramInfo.LoadTestInfo(curTestingName);

                        Tester = new MainTestingBUS();
                        Tester.LoadData();
                        if (ProgramInfo.StockModel.Contains("Step"))//Iterative Stock Model
                        {
                            Tester.RunStepMethod();
                        }
                        else //Multi-Output Stock Model
                        {
                            Tester.LoadScaleInfo();
                            Tester.Predict();
                        }
                        SetTlsLabelText(tlsTestLabel1, "");
                        SetTlsLabelText(tlsTestLabel, "");
                        SetTlsProgressBarValue(0);

                        // The first assignment replaces any earlier result, and the next two
                        // append. Each measure is written to three decimals.
                        ProgramInfo.result = ProgramInfo.AddTagValue("TestingMSE", Tester.Measure.MSE.ToString("0.000"));
                        ProgramInfo.result += ProgramInfo.AddTagValue("TestingMAPE", Tester.Measure.MAPE.ToString("0.000"));
                        ProgramInfo.result += ProgramInfo.AddTagValue("TestingHitRate", Tester.Measure.HitRate.ToString("0.000"));
                        ProgramInfo.status = "Finished";

                        /*Delete and add new testing file */
                        ProgramInfo.DeleteTestInfo(curTestingName);
                        ProgramInfo.SaveTestInfo(curTestingName);// Write File
                        // The tick is called with the form as sender, which passes the
                        // worker-alive check, so the grid is rebuilt synchronously before the next
                        // scan.
                        isLoad = true;
                        this.Invoke(new EventHandler(timer1_Tick), this, EventArgs.Empty);
                        break;
                    }
                }
                if (i >= (int)this.Invoke(new Func<int>(() => dtgTest.RowCount)))
                {
                    break;
                }
            }
            
            EnableControls(true);
        }

        /// <summary>
        /// Header clicks have RowIndex -1. Both buttons are refused while a worker runs, because
        /// they load ProgramInfo state the worker is using.
        /// </summary>
        private void dtgTest_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            if (e.ColumnIndex == dtgTest.Columns.Count - 2)
            {
                if (_thread != null && _thread.IsAlive)
                {
                    MessageBox.Show("Wait");
                    return;
                }

                string curTestingName = dtgTest.Rows[e.RowIndex].Cells[0].Value.ToString();
                ProgramInfo.LoadTestInfo(curTestingName);
                MessageBox.Show(ProgramInfo.GetResult());
            }

            if (e.ColumnIndex == dtgTest.Columns.Count - 1)
            {
                if (_thread != null && _thread.IsAlive)
                {
                    MessageBox.Show("Wait");
                    return;
                }

                string curTestingName = dtgTest.Rows[e.RowIndex].Cells[0].Value.ToString();
                ProgramInfo.LoadTestInfo(curTestingName);
                // The graph is shown only for a test whose loaded status is Finished. The form is
                // created right after LoadTestInfo has loaded the clicked test.
                if (ProgramInfo.status != "Finished")
                {
                    MessageBox.Show("Not Test");
                    return;
                }
                GraphForm grfForm = new GraphForm();
                grfForm.Show();
            }
        }

        private void cmbDataSet_SelectedIndexChanged(object sender, EventArgs e)
        {
            isLoad = true;
        }

        /// <summary>
        /// CopyModelforApp disables the buttons itself once it runs.
        /// </summary>
        private void btnApp_Click(object sender, EventArgs e)
        {
            _thread = new Thread(new ThreadStart(CopyModelforApp));
            _thread.Start();
        }

        /// <summary>
        /// For each stock in the selected data set, picks the finished test with the lowest
        /// TestingMAPE. It copies that test's Model.txt and Scale.txt into the relative Model\App
        /// folder, overwriting existing files, and writes each chosen test-info line to the app
        /// info file.
        /// </summary>
        public void CopyModelforApp()
        {
            EnableControls(false);
            // SelectedItem is read on the UI thread; with no selection, ToString throws.
            string dataSetName = (string)this.Invoke(new Func<string>(() => cmbDataSet.SelectedItem.ToString()));
            ProgramInfo.LoadDataSet(dataSetName);
            string[] stockInfo = ProgramInfo.contentDataGridView;
            List<string> stockIdList = new List<string>();
            for (int i = 0; i < stockInfo.Length; i++)
            {
                // The stock ID is the first '|'-separated field of each data-set line.
                stockIdList.Add(stockInfo[i].Split('|')[0]);
            }
            List<string> testInfoList = ProgramInfo.GetListTestInfo();
            string appInfo = "";
            for(int i=0; i<stockIdList.Count;i++)
            {
                int selectedIndex = 0;
                bool found = false;
                for (int j = 0; j < testInfoList.Count; j++)
                {
                    if (testInfoList[j].IndexOf("Name") == -1)
                    {
                        continue;
                    }
                    if (ProgramInfo.GetTagValue(testInfoList[j], "DataSetName") != dataSetName)
                    {
                        continue;
                    }
                    if (ProgramInfo.GetTagValue(testInfoList[j], "Status") != "Finished")
                    {
                        continue;
                    }
                    if (ProgramInfo.GetTagValue(testInfoList[j], "StockID") != stockIdList[i])
                    {
                        continue;
                    }
                    // The first match sets the starting choice, and afterwards only a strictly
                    // smaller MAPE replaces it, so ties keep the earlier test. For MAPEs 2.5, 1.8,
                    // 1.8, the first 1.8 wins.
                    if (found == false)
                    {
                        selectedIndex = j;
                    }
                    found = true;

                    double mape = double.Parse(ProgramInfo.GetTagValue(testInfoList[j], "TestingMAPE"));
                    double selectedMape = double.Parse(ProgramInfo.GetTagValue(testInfoList[selectedIndex], "TestingMAPE"));
                    if (selectedMape > mape)
                    {
                        selectedIndex = j;                        
                    }
                }
                if (found == true)
                {
                    string testingName = ProgramInfo.GetTagValue(testInfoList[selectedIndex], "Name");
                    ProgramInfo.LoadTestInfo(testingName);
                    //Model
                    string fileName = Path.GetFileName(ProgramInfo.TrainingFile("Model.txt"));
                    File.Copy(ProgramInfo.TrainingFile("Model.txt"), "Model\\App\\" + fileName, true );
                    //Scale
                    fileName = Path.GetFileName(ProgramInfo.TrainingFile("Scale.txt"));
                    File.Copy(ProgramInfo.TrainingFile("Scale.txt"), "Model\\App\\" + fileName, true );

                    
                    // One line per stock that has a finished test; stocks without one are left
                    // out.
                    appInfo += testInfoList[selectedIndex] + "\r\n";
                    
                }
            }

            //write file
            StreamWriter file = new StreamWriter(ProgramInfo.AppInfoFile());
            // The file is rewritten each time, and it is empty when no stock has a finished test.
            file.Write(appInfo);
            file.Close();
            
            EnableControls(true);
        }
    }
}
