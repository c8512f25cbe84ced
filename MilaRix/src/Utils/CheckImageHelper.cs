/*
 * Builds a checkbox bitmap from embedded images: it tints the box with a background colour and
 * overlays a check mark when selected. The caller owns the returned bitmap.
 */
using System;
using System.Drawing;
using System.Reflection;

namespace MilaRix.Utils
{
    public class CheckImageHelper
    {
        public static Image CreateCheckImage(Boolean selected, Color backcolor)
        {
            var bitmap = (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MilaRix.Images.CEUnchecked.png"));
            Graphics g = Graphics.FromImage(bitmap);
            g.DrawImage(bitmap, new Point(0, 0));
            // An alpha of 80 out of 255 gives a light tint, and the 2-pixel inset leaves a margin;
            // for example, a 16x16 image gets a 12x12 fill starting at (2,2).
            g.FillRectangle(new SolidBrush(Color.FromArgb(80, backcolor)), 2, 2, bitmap.Width - 4, bitmap.Height - 4);
            if (selected)
            {
                var gim = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MilaRix.Images.CECheck.png"));
                // The check image is drawn over the whole bitmap area, using the same rectangle
                // for source and destination.
                g.DrawImage(gim, new Rectangle(0, 0, bitmap.Width, bitmap.Height), new Rectangle(0, 0, bitmap.Width, bitmap.Height), GraphicsUnit.Pixel);
                gim.Dispose();
            }
            g.Dispose();
            return bitmap;
        }
    }
}
