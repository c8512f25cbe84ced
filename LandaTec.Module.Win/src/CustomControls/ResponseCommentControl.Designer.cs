namespace LandaTec.Module.Win.CustomControls
{
    partial class ResponseCommentControl
    {
        private System.ComponentModel.IContainer components = null;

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
            this.lblAddComments = new DevExpress.XtraEditors.LabelControl();
            this.memoComment = new DevExpress.XtraEditors.MemoEdit();
            ((System.ComponentModel.ISupportInitialize)(this.memoComment.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblAddComments
            // 
            this.lblAddComments.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddComments.Appearance.Image = global::LandaTec.Module.Win.Properties.Resources.Chevrons;
            this.lblAddComments.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblAddComments.Appearance.Options.UseFont = true;
            this.lblAddComments.Appearance.Options.UseImage = true;
            this.lblAddComments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAddComments.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblAddComments.Location = new System.Drawing.Point(0, 0);
            this.lblAddComments.Name = "lblAddComments";
            this.lblAddComments.Size = new System.Drawing.Size(81, 17);
            this.lblAddComments.TabIndex = 0;
            this.lblAddComments.Text = "labelControl1";
            this.lblAddComments.Click += new System.EventHandler(this.lblAddComments_Click);
            // 
            // memoComment
            // 
            this.memoComment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.memoComment.Location = new System.Drawing.Point(0, 0);
            this.memoComment.Name = "memoComment";
            this.memoComment.Size = new System.Drawing.Size(500, 14);
            this.memoComment.TabIndex = 1;
            this.memoComment.Visible = false;
            this.memoComment.EditValueChanged += new System.EventHandler(this.memoComment_EditValueChanged);
            this.memoComment.Leave += new System.EventHandler(this.memoComment_Leave);
            // 
            // ResponseCommentControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblAddComments);
            this.Controls.Add(this.memoComment);
            this.Name = "ResponseCommentControl";
            this.Size = new System.Drawing.Size(500, 14);
            this.Click += new System.EventHandler(this.ResponseCommentControl_Click);
            ((System.ComponentModel.ISupportInitialize)(this.memoComment.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.LabelControl lblAddComments;
        private DevExpress.XtraEditors.MemoEdit memoComment;
    }
}
