/*
 * Edits a drawing inside a panel that shows the tracing image under annotations, with a toolbox
 * docked above it. CreateControlCore builds the controls once and loads data; every ItemChanged on
 * the panel writes the panel's saved data back into DrawingData of the current or edited
 * DrawingObject.
 */
namespace OmegaDrawing.PropertyEditors
{
	using System;
	using System.Windows.Forms;
	using AnnotationControls;
	using AnnotationControls.Controls;
	using DevExpress.ExpressApp.Editors;
	using DevExpress.ExpressApp.Model;
	using DevExpress.XtraEditors;
	using OmegaDrawing.Models;
	[PropertyEditor(typeof(DrawingObject), false)]
	[PropertyEditor(typeof(System.Drawing.Image), false)]
	public class DrawingPropertyEditor : PropertyEditor
	{
		private PanelControl container;
		/// <summary>
		/// The panel and toolbox are created with the editor, so they exist before
		/// CreateControlCore places them.
		/// </summary>
		private DoubleBufferPanel panel = new DoubleBufferPanel() { Dock = DockStyle.Fill };

		private ToolboxControl toolbox = new ToolboxControl() { Dock = DockStyle.Top };

		public DrawingPropertyEditor(Type objectType, IModelMemberViewItem model)
			: base(objectType, model)
		{
			panel.ItemChanged += panel_ItemChanged;
		}

		protected override void Dispose(bool disposing)
		{
			if (panel != null)
			{
				panel.Dispose();
				panel = null;
			}
			if (container != null)
			{
				container.Dispose();
				container = null;
			}
			if (toolbox != null)
			{
				toolbox.Dispose();
				toolbox = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The return value is discarded; the call is made only for its side effect of copying the
		/// panel's data into DrawingData on each change.
		/// </summary>
		void panel_ItemChanged(object sender, EventArgs e)
		{
			GetControlValueCore();
		}

		protected override object GetControlValueCore()
		{
			// For the TracingImage member the edited value is the image itself, so the annotations
			// go to the view's current object instead.
			if (this.MemberInfo.Name == "TracingImage")
			{
				(View.CurrentObject as DrawingObject).DrawingData = this.panel.SaveData();
				return PropertyValue;
			}
			else
			{
				// Otherwise the edited member holds a DrawingObject, which takes the annotation data.
				((DrawingObject)PropertyValue).DrawingData = this.panel.SaveData();
				return PropertyValue;
			}
		}

		protected override void ReadValueCore()
		{

			// The current object wins when it is a DrawingObject; otherwise the edited member's
			// value is used.
			if (PropertyValue != null || View.CurrentObject is DrawingObject)
			{
				DrawingObject datum = View.CurrentObject is DrawingObject ? (DrawingObject)View.CurrentObject : (DrawingObject)PropertyValue;
				panel.SetImage(datum.TracingImage);
				panel.LoadData(datum.DrawingData);
			}
		}

		protected override object CreateControlCore()
		{
			if (container == null)
			{
				container = new PanelControl();

				container.Controls.Add(panel);
				container.Controls.Add(toolbox);
				// Links the toolbox to the panel so its tools act on that drawing.
				toolbox.AnnotationPanel = panel;
				ReadValueCore();
			}
			return container;
		}
	}
}
