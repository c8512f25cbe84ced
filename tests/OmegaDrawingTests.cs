/*
 * Drives the drawing module's WinForms UI from xUnit. Tests open the main window or a detail view,
 * find controls by walking the control tree, and imitate mouse drags on the drawing canvas through
 * Control's non-public mouse handlers. They then check the resulting DrawingData or images. Drive
 * runs a modal call while a WinForms timer answers the dialogs it opens on the same thread. Injury
 * and InjuryApplication provide a class that holds a drawing as a member, so the property editor
 * can be tested outside the drawing's own views.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AnnotationControls;
using DevExpress.ExpressApp;
using OmegaDrawing.Models;
using Xunit;

namespace Tests.Drawing
{
    /// <summary>A class with a drawing as one of its members, as DALMERO.Module's stays have.</summary>
    public class Injury : DevExpress.Persistent.BaseImpl.BaseObject
    {
        public Injury(DevExpress.Xpo.Session session) : base(session) { }
        /// <summary>
        /// Reference to a drawing, stored by name through XPO's GetPropertyValue and
        /// SetPropertyValue.
        /// </summary>
        public DrawingObject Annotation { get => GetPropertyValue<DrawingObject>("Annotation"); set => SetPropertyValue("Annotation", value); }
    }

    public class InjuryModule : ModuleBase { }

    public class InjuryApplication : DevExpress.ExpressApp.Win.WinApplication
    {
        public InjuryApplication()
        {
            Modules.Add(new OmegaDrawing.OmegaDrawingModule());
            Modules.Add(new InjuryModule());
            ObjectSpaceProvider = new DevExpress.ExpressApp.Xpo.XPObjectSpaceProvider((string)null);
            // Setup runs last, once the modules and the object space provider are set.
            Setup();
        }
    }

    public class OmegaDrawingTests
    {
        /// <summary>Runs a blocking call while a timer answers the forms it shows; gives up (closing every form) after 10 seconds.</summary>
        internal static void Drive(Action tick, Action blockingCall)
        {
            // At a 50 ms interval, 200 ticks give the ten-second limit.
            int ticks = 0;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // Each tick before the 200th calls tick; the 200th stops the timer and closes
                    // every open form, which ends a modal blockingCall.
                    if (++ticks < 200) { tick(); return; }
                    timer.Stop();
                    // ToList copies the list first because closing forms changes OpenForms during
                    // the loop.
                    foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Close();
                };
                timer.Start();
                // The blocking call runs on this thread, and timer ticks reach tick through the
                // message loop of whatever modal form it shows.
                blockingCall();
            }
        }

        static string NewImage(string name)
        {
            // Six characters of a GUID keep file names unique across runs.
            string path = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".png");
            using (var bitmap = new Bitmap(120, 80))
            {
                using (var g = Graphics.FromImage(bitmap)) g.Clear(Color.White);
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        static void Drag(DoubleBufferPanel panel, Point from, Point to)
        {
            // Calls OnMouseDown at from, then OnMouseMove and OnMouseUp at to, with the left
            // button, as a one-step drag.
            foreach (var (what, p) in new[] { ("Down", from), ("Move", to), ("Up", to) })
                typeof(Control).GetMethod("OnMouse" + what, BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(panel, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
        }

        /// <summary>
        /// Depth-first search that checks each child before its descendants and returns the first
        /// match in control order, or null.
        /// </summary>
        static T Find<T>(Control parent) where T : Control =>
            parent.Controls.Cast<Control>().Select(c => c as T ?? Find<T>(c)).FirstOrDefault(c => c != null);

        /// <summary>
        /// StatusStrip derives from ToolStrip, so it is excluded to get the tool bar.
        /// </summary>
        static ToolStrip ToolBar(Form main) => main.Controls.OfType<ToolStrip>().First(t => !(t is StatusStrip));

        // The main window lists the drawings (the module's model differences); New asks for an image first
        // and names the new drawing after it.
        [Fact]
        public void NewDrawingFromTheMainWindowAsksForItsImage()
        {
            string image = NewImage("Floor plan");
            var app = new ProgramApplication().LogOnAs();
            app.ShowMainWindow();
            var main = (Form)app.MainWindow.Template;
            try
            {
                var navigation = Find<ListBox>(main);
                // Selecting the navigation entry whose text contains "Drawing" switches the main
                // view to the DrawingObject list.
                navigation.SelectedIndex = navigation.Items.Cast<string>().ToList().FindIndex(c => c.Contains("Drawing"));
                Assert.Equal(typeof(DrawingObject), app.MainWindow.View.ObjectType);
                var newButton = (ToolStripDropDownButton)ToolBar(main).Items["New"];
                // The timer answers the "Select an image..." dialog by typing the path into its
                // editable combo box and pressing Open, while the blocking call clicks the first
                // item under New.
                Drive(() =>
                {
                    var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Select an image...");
                    if (dialog == null) return;
                    dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = image;
                    dialog.Controls.OfType<Button>().Single(b => b.Text.Contains("Open")).PerformClick();
                }, () => newButton.DropDownItems[0].PerformClick());
                var drawing = (DrawingObject)app.MainWindow.View.CurrentObject;
                // The drawing is named after the file without its extension, e.g. "Floor
                // plan-ab12cd".
                Assert.Equal(Path.GetFileNameWithoutExtension(image), drawing.Name);
                Assert.Equal(new Size(120, 80), drawing.TracingImage.Size);
            }
            finally { app.Exit(); File.Delete(image); }
        }

        // A drawing's detail view in the main window holds the drawing editor over its tracing image; what is drawn
        // is written to the drawing and saved with it.
        [Fact]
        public void DrawingEditorDrawsOnTheTracingImageAndIsSaved()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var drawing = os.CreateObject<DrawingObject>();
            drawing.Name = "Injuries";
            drawing.TracingImage = new Bitmap(120, 80);
            os.CommitChanges();
            app.ShowMainWindow();
            var main = (Form)app.MainWindow.Template;
            try
            {
                var space = app.CreateObjectSpace();
                // Shows the drawing's detail view inside the main window.
                app.ShowViewStrategy.ShowView(new ShowViewParameters(app.CreateDetailView(space, space.GetObject(drawing))), new ShowViewSource(app.MainWindow, null));
                var canvas = Find<DoubleBufferPanel>(main);
                Assert.NotNull(Find<AnnotationControls.Controls.ToolboxControl>(main));
                // The canvas image takes the tracing image's 120 × 80 size.
                Assert.Equal(new Size(120, 80), canvas.Helper.DrawingImage.Size);
                canvas.Helper.Toolbox.SelectedTool = canvas.Helper.Toolbox.LineTool;
                // Draws a line from (5, 5) to (40, 30) with the line tool.
                Drag(canvas, new Point(5, 5), new Point(40, 30));
                ToolBar(main).Items["Save"].PerformClick();
            }
            finally { app.Exit(); }
            // After Exit a fresh object space reads the stored drawing; Single expects the store
            // to hold only this drawing.
            var stored = app.CreateObjectSpace().GetObjects<DrawingObject>().Single();
            Assert.Contains("LineAnnotationItem", stored.DrawingData);
        }

        // On a member of another class that holds a drawing: the editor shows the drawing's image and writes what is
        // drawn into that drawing.
        [Fact]
        public void DrawingEditorOnADrawingMemberWritesIntoThatDrawing()
        {
            var app = new InjuryApplication();
            // Assigns DrawingPropertyEditor to Injury.Annotation in the model before any view is
            // created.
            app.Model.BOModel.GetClass(typeof(Injury)).OwnMembers["Annotation"].PropertyEditorType = typeof(OmegaDrawing.PropertyEditors.DrawingPropertyEditor);
            var os = app.CreateObjectSpace();
            var injury = os.CreateObject<Injury>();
            // Nothing is committed; the view shares this object space, so the check after Exit
            // reads the in-memory drawing.
            injury.Annotation = os.CreateObject<DrawingObject>();
            injury.Annotation.TracingImage = new Bitmap(60, 90);
            app.ShowMainWindow();
            try
            {
                app.ShowViewStrategy.ShowView(new ShowViewParameters(app.CreateDetailView(os, injury)), new ShowViewSource(app.MainWindow, null));
                var canvas = Find<DoubleBufferPanel>((Form)app.MainWindow.Template);
                Assert.Equal(new Size(60, 90), canvas.Helper.DrawingImage.Size);
                canvas.Helper.Toolbox.SelectedTool = canvas.Helper.Toolbox.LineTool;
                Drag(canvas, new Point(5, 5), new Point(40, 30));
            }
            finally { app.Exit(); }
            Assert.Contains("AnnotationItem", injury.Annotation.DrawingData);
        }

        // RenderImage burns the annotations into a copy of the tracing image.
        [Fact]
        public void RenderImageBurnsTheAnnotationsIn()
        {
            var tracing = new Bitmap(120, 80);
            using (var g = Graphics.FromImage(tracing)) g.Clear(Color.White);
            // The panel is never shown; SetImage alone gives the helper an image to draw on.
            var panel = new DoubleBufferPanel { Size = new Size(120, 80) };
            panel.SetImage(tracing);
            panel.Helper.Toolbox.SelectedTool = panel.Helper.Toolbox.RectangleTool;
            // Rectangle from (10, 10) to (60, 50), so row 30 lies between its top and bottom.
            Drag(panel, new Point(10, 10), new Point(60, 50));
            var drawing = new ProgramApplication().CreateObjectSpace().CreateObject<DrawingObject>();
            drawing.TracingImage = tracing;
            drawing.DrawingData = panel.SaveData();
            var rendered = (Bitmap)drawing.RenderImage();
            Assert.Equal(tracing.Size, rendered.Size);
            // The tracing image's pixel stays white, showing RenderImage drew on a copy.
            Assert.Equal(Color.White.ToArgb(), tracing.GetPixel(10, 30).ToArgb());
            // Row 30 of the rendered image must hold some non-white pixel; First throws if none
            // does, failing the test.
            Assert.NotEqual(Color.White.ToArgb(), Enumerable.Range(0, 120).Select(x => rendered.GetPixel(x, 30).ToArgb()).First(c => c != Color.White.ToArgb()));
        }
    }
}
