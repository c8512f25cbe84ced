/*
 * Lets a new DrawingObject start from a chosen image file. Before the standard New action runs, a
 * file dialog opens and cancels the action when nothing is picked; after the new view exists, the
 * picked file becomes its TracingImage and its name.
 */
namespace OmegaDrawing.ViewControllers
{
	using System.ComponentModel;
	using System.Windows.Forms;
	using DevExpress.ExpressApp;
	using DevExpress.ExpressApp.Actions;
	using DevExpress.Xpo;
	using OmegaDrawing.Models;

	public class NewDrawingObjectVC : ViewController
	{
		private string filepath;
		private System.ComponentModel.IContainer components;

		public NewDrawingObjectVC()
		{
			InitializeComponent();
			RegisterActions(components);
			TargetObjectType = typeof(DrawingObject);
		}

		/// <summary>
		/// Handlers go on the frame's NewObjectViewController here and come off in OnDeactivated,
		/// so repeated activations do not stack duplicate handlers.
		/// </summary>
		protected override void OnActivated()
		{
			base.OnActivated();
			Frame.GetController<DevExpress.ExpressApp.SystemModule.NewObjectViewController>()
				.NewObjectAction.Executing += NewObjectAction_Executing;
			Frame.GetController<DevExpress.ExpressApp.SystemModule.NewObjectViewController>()
				.NewObjectAction.Execute += NewObjectAction_Execute;
		}

		protected override void OnDeactivated()
		{
			Frame.GetController<DevExpress.ExpressApp.SystemModule.NewObjectViewController>()
				.NewObjectAction.Executing -= NewObjectAction_Executing;
			Frame.GetController<DevExpress.ExpressApp.SystemModule.NewObjectViewController>()
				.NewObjectAction.Execute -= NewObjectAction_Execute;
			base.OnDeactivated();
		}

		private void NewObjectAction_Executing(object sender, CancelEventArgs e)
		{
			// Cleared first so a path from an earlier run is never reused.
			filepath = null;
			using (OpenFileDialog ofd = new OpenFileDialog())
			{
				ofd.Filter = "Image Files (*.bmp, *.jpg, *.png)|*.bmp;*.jpg;*.png";
				ofd.Multiselect = false;
				ofd.Title = "Select an image...";
				if (ofd.ShowDialog() == DialogResult.OK)
				{
					filepath = ofd.FileName;
				}
			}
			// Cancelling on an empty path stops the object from being created when the dialog is
			// closed without a choice.
			e.Cancel = string.IsNullOrEmpty(filepath);
		}

		void NewObjectAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
		{
			// Both conditions must hold before the new object is filled.
			if (filepath != null && e.ShowViewParameters.CreatedView.CurrentObject != null)
			{
				(e.ShowViewParameters.CreatedView.CurrentObject as DrawingObject).TracingImage = System.Drawing.Image.FromFile(filepath);
				(e.ShowViewParameters.CreatedView.CurrentObject as DrawingObject).Name = System.IO.Path.GetFileNameWithoutExtension(filepath);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
