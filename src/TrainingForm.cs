/*
 * Collects a training date range and the SVR, ANN and GA settings, copies them into the static
 * ProgramInfo, then loads and scales data through a MainTrainingBUS and runs its Train on a
 * separate thread. Progress comes back through static Begin/End iteration events on SVM.GridSearch
 * and BUS.GaSearch, which are subscribed on Load and removed on FormClosed. Handlers run on the
 * worker thread, so every UI update goes through helpers that re-enter themselves on the UI thread
 * with Invoke. EnableControls switches the form between its idle and running states, and Stop or
 * closing aborts the worker and closes both search writers.
 */
#region Using

using System;
using System.IO;
using System.Windows.Forms;
using DTO;
using BUS;
using System.Drawing;
using System.Threading;

#endregion

namespace GUI
{
    public class TrainingForm : Form
    {
        #region Variables

        private System.ComponentModel.IContainer components;
        private Button btnStart;
        private Label label6;
        private GroupBox gbSetting;
        private GroupBox groupBox8;
        private TextBox tbxMaxEPower;
        private Label label23;
        private TextBox tbxMinEPower;
        private Label label24;
        private TextBox tbxMaxGPower;
        private Label label21;
        private TextBox tbxMinGPower;
        private Label label22;
        private TextBox tbxMaxCPower;
        private Label label20;
        private TextBox tbxMinCPower;
        private Label label19;
        private GroupBox groupBox5;
        private TextBox tbxMomentum;
        private Label label8;
        private TextBox tbxMaxEpoch;
        private Label label10;
        private TextBox tbxLearningRate;
        private Label label9;
        private GroupBox groupBox6;
        private TextBox tbxMaxIteration;
        private Label label12;
        private TextBox tbxPopulationSize;
        private Label label11;
        private Button btnStop;
        private StatusStrip staTraining;
        private ToolStripProgressBar tlsProgressBar;
        private ToolStripStatusLabel tlsLabel;
        private Button btnReload;
		private GroupBox gbTrainingSet;
		private TextBox tbxStockID;
		private Label label4;
		private TextBox tbxNumDataPoints;
		private Label label3;
		private DateTimePicker dtpTo;
		private DateTimePicker dtpFrom;
		private Label label2;
		private Label label1;
		/// <summary>
		/// Created anew on each Start click; LoadData and Scale run on the UI thread, while Train
		/// runs on _thread.
		/// </summary>
		private MainTrainingBUS _trainer;
		/// <summary>
		/// Null until the first Start and again after EndThread; Stop and FormClosed test it before
		/// aborting.
		/// </summary>
		private Thread _thread;
        private CheckBox ckbUseCrossValidation;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        public void InitializeComponent()
        {
            this.label6 = new Label();
            this.gbSetting = new GroupBox();
            this.ckbUseCrossValidation = new CheckBox();
            this.groupBox6 = new GroupBox();
            this.tbxMaxIteration = new TextBox();
            this.label12 = new Label();
            this.tbxPopulationSize = new TextBox();
            this.label11 = new Label();
            this.groupBox5 = new GroupBox();
            this.tbxMaxEpoch = new TextBox();
            this.label10 = new Label();
            this.tbxLearningRate = new TextBox();
            this.label9 = new Label();
            this.tbxMomentum = new TextBox();
            this.label8 = new Label();
            this.groupBox8 = new GroupBox();
            this.tbxMaxEPower = new TextBox();
            this.label23 = new Label();
            this.tbxMinEPower = new TextBox();
            this.label24 = new Label();
            this.tbxMaxGPower = new TextBox();
            this.label21 = new Label();
            this.tbxMinGPower = new TextBox();
            this.label22 = new Label();
            this.tbxMaxCPower = new TextBox();
            this.label20 = new Label();
            this.tbxMinCPower = new TextBox();
            this.label19 = new Label();
            this.staTraining = new StatusStrip();
            this.tlsProgressBar = new ToolStripProgressBar();
            this.tlsLabel = new ToolStripStatusLabel();
            this.btnStop = new Button();
            this.btnStart = new Button();
            this.btnReload = new Button();
            this.gbTrainingSet = new GroupBox();
            this.tbxStockID = new TextBox();
            this.label4 = new Label();
            this.tbxNumDataPoints = new TextBox();
            this.label3 = new Label();
            this.dtpTo = new DateTimePicker();
            this.dtpFrom = new DateTimePicker();
            this.label2 = new Label();
            this.label1 = new Label();
            this.gbSetting.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox8.SuspendLayout();
            staTraining.SuspendLayout();
            this.gbTrainingSet.SuspendLayout();
            this.SuspendLayout();
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Blue;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(-2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(636, 47);
            this.label6.TabIndex = 21;
            this.label6.Text = "TRAINING";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gbSetting
            // 
            this.gbSetting.Controls.Add(this.ckbUseCrossValidation);
            this.gbSetting.Controls.Add(this.groupBox6);
            this.gbSetting.Controls.Add(this.groupBox5);
            this.gbSetting.Controls.Add(this.groupBox8);
            this.gbSetting.Location = new System.Drawing.Point(228, 58);
            this.gbSetting.Name = "gbSetting";
            this.gbSetting.Size = new System.Drawing.Size(393, 254);
            this.gbSetting.TabIndex = 23;
            this.gbSetting.TabStop = false;
            this.gbSetting.Text = "Setting";
            // 
            // ckbUseCrossValidation
            // 
            this.ckbUseCrossValidation.AutoSize = true;
            this.ckbUseCrossValidation.Checked = true;
            this.ckbUseCrossValidation.CheckState = CheckState.Checked;
            this.ckbUseCrossValidation.Location = new System.Drawing.Point(235, 182);
            this.ckbUseCrossValidation.Name = "ckbUseCrossValidation";
            this.ckbUseCrossValidation.Size = new System.Drawing.Size(123, 17);
            this.ckbUseCrossValidation.TabIndex = 34;
            this.ckbUseCrossValidation.Text = "Use Cross-Validation";
            this.ckbUseCrossValidation.UseVisualStyleBackColor = true;
            this.ckbUseCrossValidation.CheckedChanged += new System.EventHandler(this.ckbUseCrossValidation_CheckedChanged);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.tbxMaxIteration);
            this.groupBox6.Controls.Add(this.label12);
            this.groupBox6.Controls.Add(this.tbxPopulationSize);
            this.groupBox6.Controls.Add(this.label11);
            this.groupBox6.Location = new System.Drawing.Point(12, 141);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(194, 100);
            this.groupBox6.TabIndex = 10;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "GA";
            // 
            // tbxMaxIteration
            // 
            this.tbxMaxIteration.Location = new System.Drawing.Point(94, 69);
            this.tbxMaxIteration.Name = "tbxMaxIteration";
            this.tbxMaxIteration.Size = new System.Drawing.Size(84, 20);
            this.tbxMaxIteration.TabIndex = 9;
            this.tbxMaxIteration.Text = "500";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 72);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(67, 13);
            this.label12.TabIndex = 8;
            this.label12.Text = "Max iteration";
            // 
            // tbxPopulationSize
            // 
            this.tbxPopulationSize.Location = new System.Drawing.Point(94, 42);
            this.tbxPopulationSize.Name = "tbxPopulationSize";
            this.tbxPopulationSize.Size = new System.Drawing.Size(84, 20);
            this.tbxPopulationSize.TabIndex = 7;
            this.tbxPopulationSize.Text = "200";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(10, 45);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(78, 13);
            this.label11.TabIndex = 6;
            this.label11.Text = "Population size";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.tbxMaxEpoch);
            this.groupBox5.Controls.Add(this.label10);
            this.groupBox5.Controls.Add(this.tbxLearningRate);
            this.groupBox5.Controls.Add(this.label9);
            this.groupBox5.Controls.Add(this.tbxMomentum);
            this.groupBox5.Controls.Add(this.label8);
            this.groupBox5.Location = new System.Drawing.Point(215, 20);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(167, 114);
            this.groupBox5.TabIndex = 9;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "ANN param";
            // 
            // tbxMaxEpoch
            // 
            this.tbxMaxEpoch.Location = new System.Drawing.Point(79, 82);
            this.tbxMaxEpoch.Name = "tbxMaxEpoch";
            this.tbxMaxEpoch.Size = new System.Drawing.Size(76, 20);
            this.tbxMaxEpoch.TabIndex = 5;
            this.tbxMaxEpoch.Text = "1000";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 85);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(60, 13);
            this.label10.TabIndex = 4;
            this.label10.Text = "Max epoch";
            // 
            // tbxLearningRate
            // 
            this.tbxLearningRate.Location = new System.Drawing.Point(79, 50);
            this.tbxLearningRate.Name = "tbxLearningRate";
            this.tbxLearningRate.Size = new System.Drawing.Size(76, 20);
            this.tbxLearningRate.TabIndex = 3;
            this.tbxLearningRate.Text = "0.5";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(8, 54);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(69, 13);
            this.label9.TabIndex = 2;
            this.label9.Text = "Learning rate";
            // 
            // tbxMomentum
            // 
            this.tbxMomentum.Location = new System.Drawing.Point(79, 18);
            this.tbxMomentum.Name = "tbxMomentum";
            this.tbxMomentum.Size = new System.Drawing.Size(76, 20);
            this.tbxMomentum.TabIndex = 1;
            this.tbxMomentum.Text = "0.03";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 21);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(59, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "Momentum";
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.tbxMaxEPower);
            this.groupBox8.Controls.Add(this.label23);
            this.groupBox8.Controls.Add(this.tbxMinEPower);
            this.groupBox8.Controls.Add(this.label24);
            this.groupBox8.Controls.Add(this.tbxMaxGPower);
            this.groupBox8.Controls.Add(this.label21);
            this.groupBox8.Controls.Add(this.tbxMinGPower);
            this.groupBox8.Controls.Add(this.label22);
            this.groupBox8.Controls.Add(this.tbxMaxCPower);
            this.groupBox8.Controls.Add(this.label20);
            this.groupBox8.Controls.Add(this.tbxMinCPower);
            this.groupBox8.Controls.Add(this.label19);
            this.groupBox8.Location = new System.Drawing.Point(11, 20);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(194, 114);
            this.groupBox8.TabIndex = 8;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "SVR param range";
            // 
            // tbxMaxEPower
            // 
            this.tbxMaxEPower.Location = new System.Drawing.Point(140, 81);
            this.tbxMaxEPower.Name = "tbxMaxEPower";
            this.tbxMaxEPower.Size = new System.Drawing.Size(47, 20);
            this.tbxMaxEPower.TabIndex = 11;
            this.tbxMaxEPower.Text = "-1";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label23.Location = new System.Drawing.Point(123, 78);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(16, 24);
            this.label23.TabIndex = 10;
            this.label23.Text = "-";
            // 
            // tbxMinEPower
            // 
            this.tbxMinEPower.Location = new System.Drawing.Point(75, 81);
            this.tbxMinEPower.Name = "tbxMinEPower";
            this.tbxMinEPower.Size = new System.Drawing.Size(47, 20);
            this.tbxMinEPower.TabIndex = 9;
            this.tbxMinEPower.Text = "-11";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(4, 86);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(67, 13);
            this.label24.TabIndex = 8;
            this.label24.Text = "log2(Epsilon)";
            // 
            // tbxMaxGPower
            // 
            this.tbxMaxGPower.Location = new System.Drawing.Point(140, 50);
            this.tbxMaxGPower.Name = "tbxMaxGPower";
            this.tbxMaxGPower.Size = new System.Drawing.Size(47, 20);
            this.tbxMaxGPower.TabIndex = 7;
            this.tbxMaxGPower.Text = "6";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label21.Location = new System.Drawing.Point(123, 47);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(16, 24);
            this.label21.TabIndex = 6;
            this.label21.Text = "-";
            // 
            // tbxMinGPower
            // 
            this.tbxMinGPower.Location = new System.Drawing.Point(75, 50);
            this.tbxMinGPower.Name = "tbxMinGPower";
            this.tbxMinGPower.Size = new System.Drawing.Size(47, 20);
            this.tbxMinGPower.TabIndex = 5;
            this.tbxMinGPower.Text = "-8";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(4, 53);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(69, 13);
            this.label22.TabIndex = 4;
            this.label22.Text = "log2(Gamma)";
            // 
            // tbxMaxCPower
            // 
            this.tbxMaxCPower.Location = new System.Drawing.Point(139, 19);
            this.tbxMaxCPower.Name = "tbxMaxCPower";
            this.tbxMaxCPower.Size = new System.Drawing.Size(47, 20);
            this.tbxMaxCPower.TabIndex = 3;
            this.tbxMaxCPower.Text = "8";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label20.Location = new System.Drawing.Point(122, 16);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(16, 24);
            this.label20.TabIndex = 2;
            this.label20.Text = "-";
            // 
            // tbxMinCPower
            // 
            this.tbxMinCPower.Location = new System.Drawing.Point(74, 19);
            this.tbxMinCPower.Name = "tbxMinCPower";
            this.tbxMinCPower.Size = new System.Drawing.Size(47, 20);
            this.tbxMinCPower.TabIndex = 1;
            this.tbxMinCPower.Text = "-6";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(4, 22);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(40, 13);
            this.label19.TabIndex = 0;
            this.label19.Text = "log2(C)";
            // 
            // staTraining
            // 
			staTraining.Items.AddRange(new ToolStripItem[] { this.tlsProgressBar, this.tlsLabel });
            this.staTraining.Location = new System.Drawing.Point(0, 431);
            this.staTraining.Name = "staTraining";
            this.staTraining.Size = new System.Drawing.Size(631, 22);
            this.staTraining.TabIndex = 30;
            this.staTraining.Text = "statusStrip1";
            // 
            // tlsProgressBar
            // 
            this.tlsProgressBar.Name = "tlsProgressBar";
            this.tlsProgressBar.Size = new System.Drawing.Size(100, 16);
            // 
            // tlsLabel
            // 
            this.tlsLabel.Name = "tlsLabel";
            this.tlsLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // btnStop
            // 
            this.btnStop.Image = global::GUI.Properties.Resources.Stop;
            this.btnStop.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnStop.Location = new System.Drawing.Point(377, 345);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(112, 43);
            this.btnStop.TabIndex = 24;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnStart
            // 
            this.btnStart.Image = global::GUI.Properties.Resources.Play;
            this.btnStart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnStart.Location = new System.Drawing.Point(259, 345);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(107, 43);
            this.btnStart.TabIndex = 10;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnReload
            // 
            this.btnReload.Image = global::GUI.Properties.Resources.Reload;
            this.btnReload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnReload.Location = new System.Drawing.Point(141, 345);
            this.btnReload.Name = "btnReload";
            this.btnReload.Size = new System.Drawing.Size(107, 43);
            this.btnReload.TabIndex = 32;
            this.btnReload.Text = "Reload";
            this.btnReload.UseVisualStyleBackColor = true;
            this.btnReload.Click += new System.EventHandler(this.btnReload_Click);
            // 
            // gbTrainingSet
            // 
            this.gbTrainingSet.Controls.Add(this.tbxStockID);
            this.gbTrainingSet.Controls.Add(this.label4);
            this.gbTrainingSet.Controls.Add(this.tbxNumDataPoints);
            this.gbTrainingSet.Controls.Add(this.label3);
            this.gbTrainingSet.Controls.Add(this.dtpTo);
            this.gbTrainingSet.Controls.Add(this.dtpFrom);
            this.gbTrainingSet.Controls.Add(this.label2);
            this.gbTrainingSet.Controls.Add(this.label1);
            this.gbTrainingSet.Location = new System.Drawing.Point(12, 58);
            this.gbTrainingSet.Name = "gbTrainingSet";
            this.gbTrainingSet.Size = new System.Drawing.Size(203, 254);
            this.gbTrainingSet.TabIndex = 31;
            this.gbTrainingSet.TabStop = false;
            this.gbTrainingSet.Text = "Training set";
            // 
            // tbxStockID
            // 
            this.tbxStockID.Location = new System.Drawing.Point(80, 24);
            this.tbxStockID.Name = "tbxStockID";
            this.tbxStockID.ReadOnly = true;
            this.tbxStockID.Size = new System.Drawing.Size(92, 20);
            this.tbxStockID.TabIndex = 15;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(31, 27);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(46, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "StockID";
            // 
            // tbxNumDataPoints
            // 
            this.tbxNumDataPoints.Location = new System.Drawing.Point(99, 121);
            this.tbxNumDataPoints.Name = "tbxNumDataPoints";
            this.tbxNumDataPoints.ReadOnly = true;
            this.tbxNumDataPoints.Size = new System.Drawing.Size(92, 20);
            this.tbxNumDataPoints.TabIndex = 13;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 124);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(84, 13);
            this.label3.TabIndex = 12;
            this.label3.Text = "Num data points";
            // 
            // dtpTo
            // 
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpTo.Location = new System.Drawing.Point(44, 90);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(148, 20);
            this.dtpTo.TabIndex = 11;
            // 
            // dtpFrom
            // 
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFrom.Location = new System.Drawing.Point(44, 59);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(148, 20);
            this.dtpFrom.TabIndex = 10;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(21, 93);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(20, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "To";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 62);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(30, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "From";
            // 
            // TrainingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(631, 453);
            this.Controls.Add(this.btnReload);
            this.Controls.Add(this.gbTrainingSet);
            this.Controls.Add(this.staTraining);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.gbSetting);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btnStart);
            this.MaximizeBox = false;
            this.Name = "TrainingForm";
            this.Text = "TrainningForm";
            this.Load += new System.EventHandler(this.TrainingForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TrainingForm_FormClosed);
            this.gbSetting.ResumeLayout(false);
            this.gbSetting.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            staTraining.ResumeLayout(false);
            staTraining.PerformLayout();
            this.gbTrainingSet.ResumeLayout(false);
            this.gbTrainingSet.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public TrainingForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the title and training-set fields from ProgramInfo and the processed file, and
        /// resets the status strip; Load and Reload both call it.
        /// </summary>
        public void Initialize()
        {
            Text = "TrainingForm - " + ProgramInfo.StockID +
                " - " + ProgramInfo.StockModel + " - " + ProgramInfo.IoType + " - " + ProgramInfo.NumDaysBefore + " - " +
                ProgramInfo.NumDaysPredict;

            tbxStockID.Text = ProgramInfo.StockID;

            // open file to show time first
            StreamReader streamReader = new StreamReader(ProgramInfo.ProcessedFile());
            // The first line is discarded and the second is parsed as the row count.
            string lineStr = streamReader.ReadLine();
            lineStr = streamReader.ReadLine();
            int counts = Convert.ToInt32(lineStr);
            // Everything except the last 100 rows is offered for training; for 600 rows, start is
            // 500.
            int start = counts - 100; // 100 last
            // The third line is discarded, and the fourth is the first data row, whose first comma
            // field is parsed as the from date.
            lineStr = streamReader.ReadLine();
            lineStr = streamReader.ReadLine();
            string[] fields = lineStr.Split(',');
            DateTime fromDate = Convert.ToDateTime(fields[0]);
            // After the loop, lineStr holds data row number start (row 500 in the example), which
            // supplies the to date. If counts is 100 or less, the loop does not run, the to date
            // equals the from date, and the count shown is zero or negative.
            for (int i = 1; i < start; i++)
            {
                lineStr = streamReader.ReadLine();
            }
            streamReader.Close();
            fields = lineStr.Split(',');
            DateTime toDate = Convert.ToDateTime(fields[0]);
            dtpFrom.Value = fromDate;
            dtpTo.Value = toDate;
            tbxNumDataPoints.Text = start.ToString();
            tlsLabel.Text = "";
            tlsProgressBar.Value = 0;
        }

        #region TrainingForm

        /// <summary>
        /// The events are static, so they keep this form reachable until FormClosed unsubscribes
        /// the same handlers.
        /// </summary>
        public void TrainingForm_Load(object sender, EventArgs e)
        {
            //search events
            SVM.GridSearch.BeginIterationEvent += BeginIterationEvent;
            SVM.GridSearch.EndIterationEvent += EndIterationEvent;

            BUS.GaSearch.BeginIterationEvent += BeginIterationEvent;
            BUS.GaSearch.EndIterationEvent += EndIterationEvent;

            Initialize();
        }

        #endregion

        #region GridSearch

        private void EndIterationEvent(int curIteration, int maxIteration)
        {
            // The double cast avoids integer division, which would give 0 until the last
            // iteration; 50 of 200 gives 25.
            var percent = (int)((double)curIteration / maxIteration * 100);
            SetTlsProgressBarValue(percent);
        }

        private void BeginIterationEvent(string curPhase, int curIteration, int maxIteration, double minError)
        {
            // double.MaxValue marks that no error has been recorded yet, and is shown as
            // "infinity" rather than a huge number.
            string minErrorString = minError == double.MaxValue ? "infinity" : minError.ToString("0.000");
            var status = curPhase + "... current iteration: " + curIteration + "/" + maxIteration +
                                ", min MSE: " + minErrorString;
            SetTlsLabelText(status);  
        }

        #endregion

        #region SetControlsProperties

        /// <summary>
        /// When called off the UI thread, it calls itself again through Invoke, which blocks the
        /// caller until the UI thread has set the value.
        /// </summary>
        private void SetText(Control control, string text)
        {
            if (control.InvokeRequired)
            {
                SetTextCallback d = SetText;
                Invoke(d, new object[] { control, text });
            }
            else
            {
                control.Text = text;
            }
        }

        private void SetProgressBarValue(ProgressBar progressBar, int value)
        {
            if (progressBar.InvokeRequired)
            {
                SetValueCallback d = SetProgressBarValue;
                Invoke(d, new object[] { progressBar, value });
            }
            else
            {
                progressBar.Value = value;
            }
        }

        /// <summary>
        /// Stop is enabled exactly when the input groups, Start and Reload are disabled.
        /// </summary>
        private void EnableControls(bool enable)
        {
            if (InvokeRequired)
            {
                EnableCallback d = EnableControls;
                Invoke(d, new object[] { enable });
            }
            else
            {
                gbTrainingSet.Enabled = enable;
                gbSetting.Enabled = enable;
                btnStart.Enabled = enable;
                btnReload.Enabled = enable;
                btnStop.Enabled = !enable;
            }
        }

        private void SetTlsLabelText(string text)
        {
            if (staTraining.InvokeRequired)
            {
                SetTlsLabelTextCallback d = SetTlsLabelText;
                Invoke(d, new object[] { text });
            }
            else
            {
                tlsLabel.Text = text;
            }
        }

        private void SetTlsProgressBarValue(int value)
        {
            if (staTraining.InvokeRequired)
            {
                SetTlsProgressBarValueCallback d = SetTlsProgressBarValue;
                Invoke(d, new object[] { value });
            }
            else
            {
                // The update is skipped when the hosted ProgressBar control is null.
                if (tlsProgressBar.ProgressBar != null) tlsProgressBar.Value = value;
            }
        }

        #endregion

        #region ButtonEvents

        private void btnStart_Click(object sender, EventArgs e)
        {
            // The form switches to its running state before parsing and loading begin.
            EnableControls(false);

            //control setting to program info
			//training data
			ProgramInfo.TrainingStartDate = dtpFrom.Value;
			ProgramInfo.TrainingEndDate = dtpTo.Value;

            //SVR
            ProgramInfo.MinCPower = double.Parse(tbxMinCPower.Text);
            ProgramInfo.MaxCPower = double.Parse(tbxMaxCPower.Text);

            ProgramInfo.MinGPower = double.Parse(tbxMinGPower.Text);
            ProgramInfo.MaxGPower = double.Parse(tbxMaxGPower.Text);

            ProgramInfo.MinEPower = double.Parse(tbxMinEPower.Text);
            ProgramInfo.MaxEPower = double.Parse(tbxMaxEPower.Text);

            //ANN
            ProgramInfo.Momentum = double.Parse(tbxMomentum.Text);
            ProgramInfo.LearningRate = double.Parse(tbxLearningRate.Text);
            ProgramInfo.MaxEpoch = int.Parse(tbxMaxEpoch.Text);

            //GA
            ProgramInfo.PopulationSize = int.Parse(tbxPopulationSize.Text);
            ProgramInfo.MaxIteration = int.Parse(tbxMaxIteration.Text);

            //do train
            _trainer = new MainTrainingBUS();
            _trainer.LoadData();
			// The date pickers and count are overwritten with the range actually loaded, so they
			// can differ from what the user picked.
			int counts = _trainer.TrainingSet.Dates.Length;
			dtpFrom.Value = _trainer.TrainingSet.Dates[0];
			dtpTo.Value = _trainer.TrainingSet.Dates[counts - 1];
			tbxNumDataPoints.Text = counts.ToString();
            _trainer.Scale();

            // Only Train runs on the worker thread; loading and scaling above block the UI thread.
            _thread = new Thread(Train);
            _thread.Start();
        }

        /// <summary>
        /// Runs on the worker thread, so the UI reset after training goes through the Invoke-based
        /// helpers.
        /// </summary>
        private void Train()
        {
            _trainer.Train();
            EnableControls(true);
            SetTlsLabelText("");
            SetTlsProgressBarValue(0);
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // The controls are re-enabled even when no thread was started.
            if (_thread != null) EndThread();
            EnableControls(true);
        }
       
        #endregion

        /// <summary>
        /// These delegate types match the helper signatures so that each helper can pass itself to
        /// Invoke.
        /// </summary>
        private delegate void SetTextCallback(Control control, string text);

        private delegate void SetValueCallback(ProgressBar progressBar, int value);

        private delegate void EnableCallback(bool enable);

        private delegate void SetTlsLabelTextCallback(string text);

        private delegate void SetTlsProgressBarValueCallback(int value);

        /// <summary>
        /// The worker is aborted only while it is alive; the handlers are then removed from the
        /// static events.
        /// </summary>
        private void TrainingForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            //stop thread if running
            if (_thread != null && _thread.IsAlive)
            {
                EndThread();
            }
            SVM.GridSearch.BeginIterationEvent -= BeginIterationEvent;
            SVM.GridSearch.EndIterationEvent -= EndIterationEvent;
            BUS.GaSearch.BeginIterationEvent -= BeginIterationEvent;
            BUS.GaSearch.EndIterationEvent -= EndIterationEvent;
        }

        /// <summary>
        /// While joining, messages are pumped with DoEvents every 100 ms, because the worker may be
        /// blocked in Invoke waiting for the UI thread. A plain Join on the UI thread could then
        /// wait forever.
        /// </summary>
        private void EndThread()
        {
            _thread.Abort();
            while (!_thread.Join(100))
            {
                Application.DoEvents();
            }
            // The static writers of both searches are closed after the worker stops, so nothing is
            // still writing to them.
            if (SVM.GridSearch.Writer != null) SVM.GridSearch.Writer.Close();
            if (BUS.GaSearch.Writer != null) BUS.GaSearch.Writer.Close();
            _thread = null;
        }

        private void btnReload_Click(object sender, EventArgs e)
        {
            Initialize();		
        }

        private void ckbUseCrossValidation_CheckedChanged(object sender, EventArgs e)
        {
            // ProgramInfo.UseCrossValidation is written only when the box changes, so the
            // designer's initial checked state is not copied into it.
            if (ckbUseCrossValidation.Checked) ProgramInfo.UseCrossValidation = true;
            else ProgramInfo.UseCrossValidation = false;
        }
    }
}
