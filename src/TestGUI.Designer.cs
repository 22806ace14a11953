using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace GUI
{
    partial class TestGUI
    {
        private IContainer components;
        private Button btnClose;
        private DataGridView dtgTest;
        private Button btnStop;
        private Button btnTest;
        private Timer timer1;
        private StatusStrip staTesting;
        private ToolStripProgressBar tlsTestProgressBar;
        private ToolStripStatusLabel tlsTestLabel;
        private ToolStripStatusLabel tlsTestLabel1;
        private Button btnApp;
        private DataGridViewTextBoxColumn dtgTrainName;
        private DataGridViewCalendarColumn dtgFrom;
        private DataGridViewCalendarColumn dtgTo;
        private DataGridViewTextBoxColumn dtgTrainStatus;
        private Label label4;
        private ComboBox cmbDataSet;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewCalendarColumn dataGridViewCalendarColumn1;
        private DataGridViewCalendarColumn dataGridViewCalendarColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnClose = new System.Windows.Forms.Button();
            this.dtgTest = new System.Windows.Forms.DataGridView();
            this.dtgTrainName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dtgFrom = new GUI.DataGridViewCalendarColumn();
            this.dtgTo = new GUI.DataGridViewCalendarColumn();
            this.dtgTrainStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnTest = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.staTesting = new System.Windows.Forms.StatusStrip();
            this.tlsTestProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.tlsTestLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.tlsTestLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.btnApp = new System.Windows.Forms.Button();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCalendarColumn1 = new GUI.DataGridViewCalendarColumn();
            this.dataGridViewCalendarColumn2 = new GUI.DataGridViewCalendarColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbDataSet = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.dtgTest)).BeginInit();
            this.staTesting.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(439, 285);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 16;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // dtgTest
            // 
            this.dtgTest.AllowUserToAddRows = false;
            this.dtgTest.AllowUserToDeleteRows = false;
            this.dtgTest.AllowUserToResizeColumns = false;
            this.dtgTest.AllowUserToResizeRows = false;
            this.dtgTest.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgTest.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dtgTrainName,
            this.dtgFrom,
            this.dtgTo,
            this.dtgTrainStatus});
            this.dtgTest.Location = new System.Drawing.Point(12, 45);
            this.dtgTest.Name = "dtgTest";
            this.dtgTest.RowHeadersVisible = false;
            this.dtgTest.Size = new System.Drawing.Size(612, 234);
            this.dtgTest.TabIndex = 14;
            this.dtgTest.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgTest_CellClick);
            this.dtgTest.SelectionChanged += new System.EventHandler(this.dtgTest_SelectionChanged);
            // 
            // dtgTrainName
            // 
            this.dtgTrainName.HeaderText = "Name";
            this.dtgTrainName.Name = "dtgTrainName";
            this.dtgTrainName.ReadOnly = true;
            this.dtgTrainName.Width = 300;
            // 
            // dtgFrom
            // 
            this.dtgFrom.HeaderText = "From";
            this.dtgFrom.Name = "dtgFrom";
            this.dtgFrom.ReadOnly = true;
            this.dtgFrom.Width = 70;
            // 
            // dtgTo
            // 
            this.dtgTo.HeaderText = "To";
            this.dtgTo.Name = "dtgTo";
            this.dtgTo.ReadOnly = true;
            this.dtgTo.Width = 70;
            // 
            // dtgTrainStatus
            // 
            this.dtgTrainStatus.HeaderText = "Status";
            this.dtgTrainStatus.Name = "dtgTrainStatus";
            this.dtgTrainStatus.ReadOnly = true;
            this.dtgTrainStatus.Width = 60;
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(214, 285);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(75, 23);
            this.btnStop.TabIndex = 17;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(105, 285);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(75, 23);
            this.btnTest.TabIndex = 15;
            this.btnTest.Text = "Test";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // staTesting
            // 
            this.staTesting.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsTestProgressBar,
            this.tlsTestLabel,
            this.tlsTestLabel1});
            this.staTesting.Location = new System.Drawing.Point(0, 318);
            this.staTesting.Name = "staTesting";
            this.staTesting.Size = new System.Drawing.Size(636, 22);
            this.staTesting.TabIndex = 18;
            this.staTesting.Text = "statusStrip1";
            // 
            // tlsTestProgressBar
            // 
            this.tlsTestProgressBar.Name = "tlsTestProgressBar";
            this.tlsTestProgressBar.Size = new System.Drawing.Size(100, 16);
            // 
            // tlsTestLabel
            // 
            this.tlsTestLabel.Name = "tlsTestLabel";
            this.tlsTestLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // tlsTestLabel1
            // 
            this.tlsTestLabel1.Name = "tlsTestLabel1";
            this.tlsTestLabel1.Size = new System.Drawing.Size(0, 17);
            // 
            // btnApp
            // 
            this.btnApp.Location = new System.Drawing.Point(329, 285);
            this.btnApp.Name = "btnApp";
            this.btnApp.Size = new System.Drawing.Size(75, 23);
            this.btnApp.TabIndex = 19;
            this.btnApp.Text = "App";
            this.btnApp.UseVisualStyleBackColor = true;
            this.btnApp.Click += new System.EventHandler(this.btnApp_Click);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Name";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 300;
            // 
            // dataGridViewCalendarColumn1
            // 
            this.dataGridViewCalendarColumn1.HeaderText = "From";
            this.dataGridViewCalendarColumn1.Name = "dataGridViewCalendarColumn1";
            this.dataGridViewCalendarColumn1.ReadOnly = true;
            this.dataGridViewCalendarColumn1.Width = 70;
            // 
            // dataGridViewCalendarColumn2
            // 
            this.dataGridViewCalendarColumn2.HeaderText = "To";
            this.dataGridViewCalendarColumn2.Name = "dataGridViewCalendarColumn2";
            this.dataGridViewCalendarColumn2.ReadOnly = true;
            this.dataGridViewCalendarColumn2.Width = 70;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Status";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Width = 60;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 21);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(49, 13);
            this.label4.TabIndex = 21;
            this.label4.Text = "Data Set";
            // 
            // cmbDataSet
            // 
            this.cmbDataSet.FormattingEnabled = true;
            this.cmbDataSet.Location = new System.Drawing.Point(67, 18);
            this.cmbDataSet.Name = "cmbDataSet";
            this.cmbDataSet.Size = new System.Drawing.Size(127, 21);
            this.cmbDataSet.TabIndex = 20;
            this.cmbDataSet.SelectedIndexChanged += new System.EventHandler(this.cmbDataSet_SelectedIndexChanged);
            // 
            // TestGUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(636, 340);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmbDataSet);
            this.Controls.Add(this.btnApp);
            this.Controls.Add(this.staTesting);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.dtgTest);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnTest);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "TestGUI";
            this.Text = "Test Stock Models";
            this.Load += new System.EventHandler(this.TestGUI_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TestGUI_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dtgTest)).EndInit();
            this.staTesting.ResumeLayout(false);
            this.staTesting.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
