// Stand-in for the framework: captions and localized texts. A text is the value of the application
// model's localization item, else its own key.
using System;
using System.Drawing;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp.Utils
{
    public static class CaptionHelper
    {
        /// <summary>The model of the application that was set up last.</summary>
        internal static DevExpress.ExpressApp.Model.IModelApplication ApplicationModel;

        public static string GetLocalizedText(string groupPath, string itemName) => ApplicationModel?.Localization[groupPath]?[itemName]?.Value ?? itemName;
        public static string GetLocalizedText(string groupPath, string itemName, params object[] args) => string.Format(GetLocalizedText(groupPath, itemName), args);
        public static string GetClassCaption(string classFullName) => SplitName(classFullName.Substring(classFullName.LastIndexOf('.') + 1));
        public static string GetMemberCaption(Type type, string memberName) => SplitName(memberName.Substring(memberName.LastIndexOf('.') + 1));
        public static string GetMemberCaption(ITypeInfo typeInfo, string memberName) => GetMemberCaption(typeInfo.Type, memberName);
        public static string GetFullMemberCaption(ITypeInfo typeInfo, string memberName) => string.Join(".", Array.ConvertAll(memberName.Split('.'), SplitName));
        /// <summary>An enumeration value's caption is its name in words, as in the model's defaults.</summary>
        public static string GetDisplayText(object obj) => obj is Enum ? SplitName(obj.ToString()) : ReflectionHelper.GetObjectDisplayText(obj);

        static string SplitName(string name)
        {
            var result = new System.Text.StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i]) && !char.IsUpper(name[i - 1])) result.Append(' ');
                result.Append(name[i]);
            }
            return result.ToString();
        }
    }

    public class ImageInfo
    {
        public ImageInfo(string name, Image image) { ImageName = name; Image = image; }
        public string ImageName { get; }
        public Image Image { get; }
        public bool IsEmpty => Image == null;
    }

    /// <summary>The framework's image library is not here: every image is empty.</summary>
    public class ImageLoader
    {
        public static ImageLoader Instance { get; } = new ImageLoader();
        public ImageInfo GetImageInfo(string imageName) => new ImageInfo(imageName, null);
        public ImageInfo GetLargeImageInfo(string imageName) => new ImageInfo(imageName, null);
    }
}
