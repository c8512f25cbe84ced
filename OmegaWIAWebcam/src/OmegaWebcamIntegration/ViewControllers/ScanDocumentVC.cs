/*
 * Adds scanner and webcam import actions to views of objects that implement
 * ISupportDocumentScanning. The scanner action picks a WIA device, scans one image, and asks for a
 * name. It then creates a new object of the view's type and attaches the image as a JPEG with its
 * source and owner. Both actions are switched off in terminal server sessions. The webcam action
 * stays permanently deactivated.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.XtraEditors;
using MilaRix.Interfaces;
using OmegaWIAWebcam;
using System.Windows.Forms;
using OmegaWebcamIntegration.Components;
using System.Drawing;

using MilaRix.Win.CustomControls;
using ListView = DevExpress.ExpressApp.ListView;

namespace OmegaWebcamIntegration.ViewControllers
{
	public class ScanDocumentVC : ViewController
	{
		private IContainer components;
		private SimpleAction actionImportFromScanner;
		private SimpleAction actionImportFromWebcam;

		public ScanDocumentVC()
		{
			InitializeComponent();
			RegisterActions(components);
            TargetObjectType = typeof(ISupportDocumentScanning);
		}

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Active is keyed by the controller's Name, so this reason combines with any other
            // deactivation keys on the action.
            actionImportFromScanner.Active[Name] = !SystemInformation.TerminalServerSession;
            actionImportFromWebcam.Active[Name] = !SystemInformation.TerminalServerSession;  
            // No webcam branch fills the image yet, so the webcam action would do nothing.
            actionImportFromWebcam.Active["NoWebcam"] = false;
        }
		
		private void actionImportFromScanner_Execute(object sender, SimpleActionExecuteEventArgs e)
		{
			DoCapture(true);
		}
	
		private void actionImportFromWebcam_Execute(object sender, SimpleActionExecuteEventArgs e)
		{
			DoCapture(false);
		}

		private void DoCapture(bool scanner)
		{
			Image img = null;

			// When scanner is false, img stays null and the method does nothing.
			if (scanner)
			{
				WIAManager man = new WIAManager();

				var dev = man.GetDevice();
				// No device picked: nothing to scan.
				if (dev == null) return;
				img = man.ScanImage(ref dev);
			}

			if (img != null)
			{
			    string name = InputBox.Show(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages", "NamePrompt"));
                // An empty or cancelled prompt falls back to the current date and time as the
                // name.
                if (string.IsNullOrEmpty(name))
                    name = DateTime.Now.ToString();
                
                // Creates an object of the view's own type in its object space; TargetObjectType
                // ensures that type implements ISupportDocumentScanning.
                var att = View.ObjectSpace.CreateObject(View.ObjectTypeInfo.Type) as ISupportDocumentScanning;

				string source = scanner ? "Scanner" : "Webcam";

				object owner = View.CurrentObject; 

				// In a nested list view the owner is the master object of the property collection
				// rather than the selected row.
				if (!View.IsRoot && View is ListView)					
					owner = ((View as ListView).CollectionSource as PropertyCollectionSource).MasterObject;
				
				// A name of "Invoice" gives the file name "Invoice.jpg".
				att.AttachInfo(string.Format("{0}.jpg", name), img, source, owner);
			}
		}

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
			this.components = new System.ComponentModel.Container();
			this.actionImportFromScanner = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
			this.actionImportFromWebcam = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
			// 
			// actionImportFromScanner
			// 
			this.actionImportFromScanner.Caption = "Import From Scanner";
			this.actionImportFromScanner.Category = "ObjectsCreation";
			this.actionImportFromScanner.ConfirmationMessage = null;
			this.actionImportFromScanner.Id = "actionImportFromScanner";
			this.actionImportFromScanner.ImageName = "Scanner";
			this.actionImportFromScanner.Shortcut = null;
			this.actionImportFromScanner.Tag = null;
			this.actionImportFromScanner.TargetObjectsCriteria = null;
			this.actionImportFromScanner.TargetViewId = null;
			this.actionImportFromScanner.ToolTip = null;
			this.actionImportFromScanner.TypeOfView = null;
			this.actionImportFromScanner.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionImportFromScanner_Execute);
			// 
			// actionImportFromWebcam
			// 
			this.actionImportFromWebcam.Caption = "Import From Webcam";
			this.actionImportFromWebcam.Category = "ObjectsCreation";
			this.actionImportFromWebcam.ConfirmationMessage = null;
			this.actionImportFromWebcam.Id = "actionImportFromWebcam";
			this.actionImportFromWebcam.ImageName = "Webcam";
			this.actionImportFromWebcam.Shortcut = null;
			this.actionImportFromWebcam.Tag = null;
			this.actionImportFromWebcam.TargetObjectsCriteria = null;
			this.actionImportFromWebcam.TargetViewId = null;
			this.actionImportFromWebcam.ToolTip = null;
			this.actionImportFromWebcam.TypeOfView = null;
			this.actionImportFromWebcam.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionImportFromWebcam_Execute);
		}
		#endregion
	}
}
