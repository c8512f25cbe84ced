/*
 * Tests the Import From Scanner action on a list view of ScannedDocument, which records whatever
 * the scan controller passes to AttachInfo. The WIA_SCANNER_IMAGE variable is pointed at a 64 by
 * 48 JPEG written to a temporary file, and the attached image size is checked against that bitmap.
 * The dialogs are answered by title through Answer, passed to OmegaDrawingTests.Drive together
 * with the action's execution. The variable is cleared and the file deleted however the test ends.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using MilaRix.Interfaces;
using OmegaWIAWebcam;
using OmegaWebcamIntegration.ViewControllers;
using Tests.Drawing;
using Xunit;

namespace Tests.Scanning
{
    /// <summary>A document that a scan is attached to (the program's implementer, DALMERO.Module's FileAttachment, comes with DALMERO.Module).</summary>
    public class ScannedDocument : BaseObject, ISupportDocumentScanning
    {
        public ScannedDocument(Session session) : base(session) { }
        /// <summary>
        /// These fields are not stored; they are read back from the same object space instance
        /// before anything is committed.
        /// </summary>
        [NonPersistent] public string FileName, Source;
        [NonPersistent] public Size ImageSize;
        [NonPersistent] public object Owner;

        public void AttachInfo(string fileName, Image image, string source, object owner)
        {
            FileName = fileName; ImageSize = image.Size; Source = source; Owner = owner;
        }
    }

    public class ScanningModule : ModuleBase { }

    public class OmegaWIAWebcamTests
    {
        // Import From Scanner lists the scanner; with none picked nothing happens, else the scan is attached to a new
        // object of the view's type under the name asked for, owned by the current object. The webcam action stays hidden.
        [Fact]
        public void ImportFromScannerAttachesTheScanToANewObject()
        {
            // A new GUID in the name keeps each run's temporary file apart.
            string image = Path.Combine(Path.GetTempPath(), "scan-" + Guid.NewGuid().ToString("N") + ".jpg");
            using (var bitmap = new Bitmap(64, 48)) bitmap.Save(image, ImageFormat.Jpeg);
            // The variable is set before the application and the action are created.
            Environment.SetEnvironmentVariable("WIA_SCANNER_IMAGE", image);
            try
            {
                var app = new TestApplication(new OmegaWIAWebcamModule(), new ScanningModule());
                var os = app.CreateObjectSpace();
                // The owner is committed so the list view's separate object space can load and
                // select it.
                var owner = os.CreateObject<ScannedDocument>();
                os.CommitChanges();
                var view = app.CreateListView(app.CreateObjectSpace(), typeof(ScannedDocument), true);
                var window = app.CreateWindow(TemplateContext.View, null, false);
                window.SetView(view);
                view.CreateControls();
                // Selecting the owner makes it the current object that the scan will be owned by.
                view.SetSelection(new[] { view.ObjectSpace.GetObject(owner) });
                var actions = window.GetController<ScanDocumentVC>().Actions;
                var scanner = (DevExpress.ExpressApp.Actions.SimpleAction)actions["actionImportFromScanner"];
                Assert.True(scanner.Active);
                Assert.False(actions["actionImportFromWebcam"].Active);

                // Cancelling at the device picker must leave the owner as the only
                // ScannedDocument.
                OmegaDrawingTests.Drive(() => Answer("Select Device", f => f.CancelButton.PerformClick()), () => scanner.DoExecute());
                Assert.Single(view.ObjectSpace.GetObjects<ScannedDocument>());

                OmegaDrawingTests.Drive(() =>
                {
                    Answer("Select Device", f => f.AcceptButton.PerformClick());
                    // The name typed is "Letter"; the asserted file name gets ".jpg" appended.
                    Answer("Enter a name for the scanned document:", f => { f.Controls.OfType<TextBox>().Single().Text = "Letter"; f.AcceptButton.PerformClick(); });
                }, () => scanner.DoExecute());
                // Only the new object has a FileName, since the owner's AttachInfo was never
                // called.
                var scanned = view.ObjectSpace.GetObjects<ScannedDocument>().Single(d => d.FileName != null);
                Assert.Equal(("Letter.jpg", "Scanner", new Size(64, 48)), (scanned.FileName, scanned.Source, scanned.ImageSize));
                Assert.Same(view.CurrentObject, scanned.Owner);
            }
            finally { Environment.SetEnvironmentVariable("WIA_SCANNER_IMAGE", null); File.Delete(image); }
        }

        /// <summary>
        /// Acts on the visible open form whose title matches exactly; when none is open it does
        /// nothing, so a callback that runs before the dialog appears has no effect.
        /// </summary>
        static void Answer(string title, Action<Form> answer)
        {
            var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title && f.Visible);
            if (form != null) answer(form);
        }
    }
}
