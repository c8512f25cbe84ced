/*
 * User control laid out entirely by InitializeComponent: a white panel holding a centered label
 * between "<" and ">" buttons.
 */
using System;
using System.Windows.Forms;
namespace OmegaScheduler.Win.CustomControls
{
	public partial class ChangeWeekControl : DevExpress.XtraEditors.XtraUserControl
	{
		public ChangeWeekControl()
		{
			InitializeComponent();
		}

		private void labelControl1_Click(object sender, EventArgs e)
		{
		}
	}
}
