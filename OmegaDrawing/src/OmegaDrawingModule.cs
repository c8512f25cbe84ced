/*
 * Registers the drawing module for the WinForms platform and points it at the embedded model
 * differences resource, which supplies its designed application-model changes.
 */
namespace OmegaDrawing
{
	using System.ComponentModel;
	using DevExpress.ExpressApp;
	using DevExpress.ExpressApp.Updating;
	using DevExpress.Xpo;

	[ToolboxItemFilter("Xaf.Platform.Win")]
	public sealed class OmegaDrawingModule : ModuleBase
	{
		private System.ComponentModel.IContainer components = null;
		public OmegaDrawingModule()
		{
			InitializeComponent();

			this.ModelDifferenceResourceName = "OmegaDrawing.Model.DesignedDiffs";
		}

		/// <summary>
		/// Releases the designer container only on explicit disposal.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{

		}
	}
}
