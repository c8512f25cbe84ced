namespace LorveRel.Module.Win.Controls
{
    partial class SpreadsheetReportDesigner
    {
        private System.ComponentModel.IContainer components = null;
        private System.EventHandler j;
        private System.EventHandler k;
        private QueryResultGUIController guiController;
        private DevExpress.XtraSpreadsheet.SpreadsheetControl spreadsheetControl1;
        private DevExpress.Xpo.XPCollection xpoDefinition;
        private DevExpress.Xpo.XPCollection xpoResult;
        private DevExpress.XtraEditors.DateEdit dtStartDate;
        private DevExpress.XtraEditors.DateEdit dtEndDate;
        private DevExpress.XtraEditors.DateEdit dtBlackout;
        private DevExpress.XtraEditors.LookUpEdit cmbDefinition;
        private DevExpress.XtraEditors.LookUpEdit cmbResult;
        private DevExpress.XtraEditors.ComboBoxEdit cmbResultType;
        private DevExpress.XtraBars.BarButtonItem btnSave;
        private DevExpress.XtraBars.BarButtonItem btnSaveAs;
        private DevExpress.XtraBars.BarButtonItem btnUpdateQueries;
        private DevExpress.XtraBars.BarButtonItem spreadsheetCommandBarButtonItem2;
        private DevExpress.XtraEditors.ButtonEdit btnManageParameters;
        private System.Windows.Forms.Button btnUpdateParameters;
        private System.Windows.Forms.GroupBox grpAdditionalParameters;
        private System.Windows.Forms.GroupBox grpQueryResult;
        private System.Windows.Forms.GroupBox grpDates;
        private System.Windows.Forms.FlowLayoutPanel pnlTop;
        private LorveRel.Module.Win.Controls.Parameters.SpreadsheetReportParametersPanel spreadsheetReportParametersPanel1;
        private System.Windows.Forms.CheckBox chkShowQueryTime;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.spreadsheetControl1 = new DevExpress.XtraSpreadsheet.SpreadsheetControl();
            this.xpoDefinition = new DevExpress.Xpo.XPCollection(null, typeof(LorveRel.Module.BusinessObjects.QueryDefinition));
            this.xpoResult = new DevExpress.Xpo.XPCollection(null, typeof(LorveRel.Module.BusinessObjects.QueryResult));
            this.dtStartDate = new DevExpress.XtraEditors.DateEdit();
            this.dtEndDate = new DevExpress.XtraEditors.DateEdit();
            this.dtBlackout = new DevExpress.XtraEditors.DateEdit();
            this.cmbDefinition = new DevExpress.XtraEditors.LookUpEdit();
            this.cmbResult = new DevExpress.XtraEditors.LookUpEdit();
            this.cmbResultType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnSave = new DevExpress.XtraBars.BarButtonItem();
            this.btnSaveAs = new DevExpress.XtraBars.BarButtonItem();
            this.btnUpdateQueries = new DevExpress.XtraBars.BarButtonItem();
            this.spreadsheetCommandBarButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.btnManageParameters = new DevExpress.XtraEditors.ButtonEdit();
            this.btnUpdateParameters = new System.Windows.Forms.Button();
            this.grpAdditionalParameters = new System.Windows.Forms.GroupBox();
            this.grpQueryResult = new System.Windows.Forms.GroupBox();
            this.grpDates = new System.Windows.Forms.GroupBox();
            this.pnlTop = new System.Windows.Forms.FlowLayoutPanel();
            this.spreadsheetReportParametersPanel1 = new LorveRel.Module.Win.Controls.Parameters.SpreadsheetReportParametersPanel();
            this.chkShowQueryTime = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // spreadsheetControl1
            // 
            this.spreadsheetControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spreadsheetControl1.Name = "spreadsheetControl1";
            this.spreadsheetControl1.SelectionChanged += new System.EventHandler(this.spreadsheetControl1_SelectionChanged);
            this.spreadsheetControl1.CellValueChanged += this.spreadsheetControl1_CellValueChanged;
            this.spreadsheetControl1.CellEndEdit += this.spreadsheetControl1_CellEndEdit;
            this.spreadsheetControl1.ContentChanged += new System.EventHandler(this.spreadsheetControl1_ContentChanged);
            // 
            // grpQueryResult
            // 
            this.cmbDefinition.Name = "cmbDefinition";
            this.cmbDefinition.Width = 200;
            this.cmbDefinition.Properties.DataSource = this.xpoDefinition;
            this.cmbDefinition.Properties.DisplayMember = "Name";
            this.cmbDefinition.Properties.ValueMember = "GlobalID";
            this.cmbDefinition.EditValueChanged += new System.EventHandler(this.cmbDefinition_EditValueChanged);
            this.cmbResult.Name = "cmbResult";
            this.cmbResult.Width = 200;
            this.cmbResult.Properties.DataSource = this.xpoResult;
            this.cmbResult.Properties.DisplayMember = "Name";
            this.cmbResult.Properties.ValueMember = "GlobalID";
            this.cmbResultType.Name = "cmbResultType";
            this.cmbResultType.Width = 120;
            this.grpQueryResult.Controls.Add(this.CreateRow(this.cmbDefinition, this.cmbResult, this.cmbResultType));
            this.grpQueryResult.Name = "grpQueryResult";
            this.grpQueryResult.Text = "Query Result";
            this.grpQueryResult.AutoSize = true;
            // 
            // grpDates
            // 
            this.dtStartDate.Name = "dtStartDate";
            this.dtStartDate.Width = 130;
            this.dtEndDate.Name = "dtEndDate";
            this.dtEndDate.Width = 130;
            this.dtBlackout.Name = "dtBlackout";
            this.dtBlackout.Width = 130;
            this.btnUpdateParameters.Name = "btnUpdateParameters";
            this.btnUpdateParameters.Text = "Update";
            this.btnUpdateParameters.Click += new System.EventHandler(this.btnUpdateParameters_Click);
            this.chkShowQueryTime.Name = "chkShowQueryTime";
            this.chkShowQueryTime.Text = "Show Query Time";
            this.chkShowQueryTime.AutoSize = true;
            this.chkShowQueryTime.CheckedChanged += new System.EventHandler(this.chkShowQueryTime_CheckedChanged);
            this.btnManageParameters.Name = "btnManageParameters";
            this.btnManageParameters.Width = 120;
            this.btnManageParameters.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btnManageParameters_ButtonClick);
            this.grpDates.Controls.Add(this.CreateRow(this.dtStartDate, this.dtEndDate, this.dtBlackout, this.btnManageParameters, this.chkShowQueryTime, this.btnUpdateParameters));
            this.grpDates.Name = "grpDates";
            this.grpDates.Text = "Report Dates and Parameters";
            this.grpDates.AutoSize = true;
            // 
            // grpAdditionalParameters
            // 
            this.spreadsheetReportParametersPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spreadsheetReportParametersPanel1.Name = "spreadsheetReportParametersPanel1";
            this.grpAdditionalParameters.Controls.Add(this.spreadsheetReportParametersPanel1);
            this.grpAdditionalParameters.Name = "grpAdditionalParameters";
            this.grpAdditionalParameters.Text = "Additional Parameters";
            this.grpAdditionalParameters.AutoSize = true;
            // 
            // pnlTop
            // 
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.AutoSize = true;
            this.pnlTop.Controls.Add(this.grpQueryResult);
            this.pnlTop.Controls.Add(this.grpDates);
            this.pnlTop.Controls.Add(this.grpAdditionalParameters);
            // 
            // bar buttons
            // 
            this.btnSave.Caption = "Save";
            this.btnSave.Name = "btnSave";
            this.btnSave.Enabled = false;
            this.btnSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSave_ItemClick);
            this.btnSaveAs.Caption = "Save As";
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSaveAs_ItemClick);
            this.btnUpdateQueries.Caption = "Update Queries";
            this.btnUpdateQueries.Name = "btnUpdateQueries";
            this.btnUpdateQueries.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnUpdateQueries_ItemClick);
            this.spreadsheetCommandBarButtonItem2.Caption = "Clear Contents";
            this.spreadsheetCommandBarButtonItem2.Name = "spreadsheetCommandBarButtonItem2";
            this.spreadsheetCommandBarButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.spreadsheetCommandBarButtonItem2_ItemClick);
            this.Ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] { this.btnSave, this.btnSaveAs, this.btnUpdateQueries, this.spreadsheetCommandBarButtonItem2 });
            this.Ribbon.StatusBar.ItemLinks.Insert(0, this.btnSave);
            this.Ribbon.StatusBar.ItemLinks.Insert(1, this.btnSaveAs);
            this.Ribbon.StatusBar.ItemLinks.Insert(2, this.btnUpdateQueries);
            this.Ribbon.StatusBar.ItemLinks.Insert(3, this.spreadsheetCommandBarButtonItem2);
            // 
            // SpreadsheetReportDesigner
            // 
            this.ClientSize = new System.Drawing.Size(1000, 650);
            this.Controls.Add(this.spreadsheetControl1);
            this.Controls.Add(this.pnlTop);
            this.spreadsheetControl1.BringToFront();
            this.Name = "SpreadsheetReportDesigner";
            this.Text = "Spreadsheet Report Designer";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Control CreateRow(params System.Windows.Forms.Control[] controls)
        {
            System.Windows.Forms.FlowLayoutPanel row = new System.Windows.Forms.FlowLayoutPanel();
            row.AutoSize = true;
            row.Dock = System.Windows.Forms.DockStyle.Fill;
            row.Controls.AddRange(controls);
            return row;
        }

        #endregion
    }
}
