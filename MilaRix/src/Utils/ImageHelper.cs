using System;
using System.Drawing;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;

namespace MilaRix.Utils
{
    public static class ImageHelper
    {
        /// <summary>
        /// The image name a class carries in its ImageName attribute, or null.
        /// </summary>
        public static string GetImageName(Type type)
        {
            ImageNameAttribute attribute = (ImageNameAttribute)Attribute.GetCustomAttribute(type, typeof(ImageNameAttribute), true);
            return attribute == null ? null : attribute.ImageName;
        }

        public static Image GetImageFromName(string imageName)
        {
            return ImageLoader.Instance.GetImageInfo(imageName).Image;
        }
    }
}
