// Stand-in for the Windows Image Acquisition (WIA) COM library, which a Windows scanner driver
// serves: one scanner, whose scan is the image file that the WIA_SCANNER_IMAGE environment
// setting names (no setting: no scanner). Only what the program calls.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WIA
{
    public enum WiaDeviceType { ScannerDeviceType }

    public static class FormatID
    {
        public const string wiaFormatJPEG = "JPEG";
    }

    public class Vector
    {
        public Vector(byte[] data) { BinaryData = data; }
        public object BinaryData { get; }
    }

    public class ImageFile
    {
        public Vector FileData { get; internal set; }
    }

    public class Item
    {
        internal string ImagePath;
    }

    /// <summary>A device's items, counted from 1.</summary>
    public class Items
    {
        readonly Item[] items;
        internal Items(params Item[] items) { this.items = items; }
        public Item this[object index] => items[Convert.ToInt32(index) - 1];
    }

    public class Device
    {
        internal Device(string imagePath) { Items = new Items(new Item { ImagePath = imagePath }); }
        public string Name => "Scanner";
        public Items Items { get; }
    }

    public interface ICommonDialog
    {
        Device ShowSelectDevice(WiaDeviceType deviceType, bool alwaysSelectDevice, bool cancelError);
        object ShowTransfer(Item item, string formatID, bool cancelError);
    }

    public class CommonDialogClass : ICommonDialog
    {
        /// <summary>Lists the scanner in a dialog; Cancel picks none (null, or an error when cancelError is set).</summary>
        public Device ShowSelectDevice(WiaDeviceType deviceType, bool alwaysSelectDevice, bool cancelError)
        {
            string path = Environment.GetEnvironmentVariable("WIA_SCANNER_IMAGE");
            if (string.IsNullOrEmpty(path)) throw new InvalidOperationException("No WIA device of this type is connected.");
            var device = new Device(path);
            using (var form = new Form { Text = "Select Device", ClientSize = new Size(260, 110), FormBorderStyle = FormBorderStyle.FixedDialog })
            {
                var list = new ListBox { Location = new Point(8, 8), Size = new Size(244, 60) };
                list.Items.Add(device.Name);
                list.SelectedIndex = 0;
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(96, 76) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(177, 76) };
                form.Controls.AddRange(new Control[] { list, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() == DialogResult.OK) return device;
            }
            if (cancelError) throw new OperationCanceledException();
            return null;
        }

        /// <summary>Scans the item: its image file's bytes.</summary>
        public object ShowTransfer(Item item, string formatID, bool cancelError) =>
            new ImageFile { FileData = new Vector(File.ReadAllBytes(item.ImagePath)) };
    }
}
