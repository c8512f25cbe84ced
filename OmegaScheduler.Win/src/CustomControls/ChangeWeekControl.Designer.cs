using System;
using DevExpress.ExpressApp.Utils;
namespace OmegaScheduler.Win.CustomControls
{
	partial class ChangeWeekControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnNextWeek = new DevExpress.XtraEditors.SimpleButton();
            this.btnPreviousWeek = new DevExpress.XtraEditors.SimpleButton();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnNextWeek
            // 
            this.btnNextWeek.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnNextWeek.Location = new System.Drawing.Point(125, 2);
            this.btnNextWeek.Name = "btnNextWeek";
            this.btnNextWeek.Size = new System.Drawing.Size(20, 16);
            this.btnNextWeek.TabIndex = 0;
            this.btnNextWeek.Text = ">";
            // 
            // btnPreviousWeek
            // 
            this.btnPreviousWeek.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnPreviousWeek.Location = new System.Drawing.Point(2, 2);
            this.btnPreviousWeek.Name = "btnPreviousWeek";
            this.btnPreviousWeek.Size = new System.Drawing.Size(20, 16);
            this.btnPreviousWeek.TabIndex = 1;
            this.btnPreviousWeek.Text = "<";
            // 
            // panelControl1
            // 
            this.panelControl1.Appearance.BackColor = System.Drawing.Color.White;
            this.panelControl1.Appearance.Options.UseBackColor = true;
            this.panelControl1.Controls.Add(this.labelControl1);
            this.panelControl1.Controls.Add(this.btnPreviousWeek);
            this.panelControl1.Controls.Add(this.btnNextWeek);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(147, 20);
            this.panelControl1.TabIndex = 2;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(40, 4);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(67, 13);
            this.labelControl1.TabIndex = 2;
            this.labelControl1.Text = CaptionHelper.GetLocalizedText("Texts", "ChangeWeek");
            this.labelControl1.Click += new System.EventHandler(this.labelControl1_Click);
            // 
            // ChangeWeekControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl1);
            this.Name = "ChangeWeekControl";
            this.Size = new System.Drawing.Size(147, 20);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);

		}
        #endregion

        public DevExpress.XtraEditors.SimpleButton btnNextWeek;
        public DevExpress.XtraEditors.SimpleButton btnPreviousWeek;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        public DevExpress.XtraEditors.PanelControl panelControl1;

	}
}
