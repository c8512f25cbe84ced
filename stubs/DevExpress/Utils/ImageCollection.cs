// Stand-in for the framework: a list of images of one size, holding only what the program calls.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils
{
    public class ImageCollection
    {
        public Size ImageSize { get; set; }
        public List<Image> Images { get; } = new List<Image>();
        public void AddImage(Image image) => Images.Add(image);
    }
}
