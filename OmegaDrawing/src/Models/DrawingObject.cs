/*
 * Defines a persisted drawing record that keeps a background tracing image, a name, a creation
 * time and a string of annotation data. RenderImage loads that annotation data into an
 * AnnotationHelper with no panel attached, sets the tracing image and returns the helper's
 * rendered image.
 */
namespace OmegaDrawing.Models
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using AnnotationControls.Utils;
	using DevExpress.ExpressApp;
	using DevExpress.Persistent.Base;
	using DevExpress.Persistent.BaseImpl;
	using DevExpress.Xpo;
	using DevExpress.Xpo.Metadata;

	[ImageName("Drawing")]
	public class DrawingObject : BaseObject
	{
		public DrawingObject(Session session) : base(session)
		{
		}

		/// <summary>
		/// XPO calls AfterConstruction only for newly created objects, not for ones loaded from
		/// storage, so CreatedDate is stamped once at creation.
		/// </summary>
		public override void AfterConstruction()
		{
			base.AfterConstruction();

			CreatedDate = DateTime.Now;
		}

		public DateTime CreatedDate
		{
			get { return GetPropertyValue<DateTime>("CreatedDate"); }
			set { SetPropertyValue("CreatedDate", value); }
		}

		public string Name
		{
			get { return GetPropertyValue<string>("Name"); }
			set { SetPropertyValue("Name", value); }
		}

		/// <summary>
		/// Delayed loading means the image is fetched only on first access, and ImageValueConverter
		/// turns it into a storable value; the unlimited size lets large images fit.
		/// </summary>
		[DelayedAttribute]
		[ValueConverter(typeof(ImageValueConverter))]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		[Size(SizeAttribute.Unlimited)]
		public Image TracingImage
		{
			get { return GetDelayedPropertyValue<Image>("TracingImage"); }
			set { SetDelayedPropertyValue("TracingImage", value); }
		}

		/// <summary>
		/// Holds the serialized annotations; it is hidden from the UI and edited only through the
		/// drawing editor.
		/// </summary>
		[Size(SizeAttribute.Unlimited)]
		[Browsable(false)]
		public string DrawingData
		{
			get { return GetPropertyValue<string>("DrawingData"); }
			set { SetPropertyValue("DrawingData", value); }
		}

		public Image RenderImage()
		{
			// The helper gets a null panel because it is only used to render, not to display.
			AnnotationHelper helper = new AnnotationHelper((AnnotationControls.DoubleBufferPanel)null);
			helper.LoadAnnotation(this.DrawingData);
			helper.DrawingImage = TracingImage;
			Image im = helper.RenderImage();
			return im;
		}
	}
}
