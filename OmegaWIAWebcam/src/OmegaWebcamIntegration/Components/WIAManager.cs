/*
 * Wraps the WIA Automation dialogs that pick a scanner and pull one image from it. GetDevice shows
 * the device picker and returns the chosen device, or null if the user cancels. ScanImage then
 * runs a JPEG transfer from that device's first item and decodes it into an Image. Failures inside
 * either step are rethrown with the same localized "ScannersNotFound" message.
 */
using System;
using WIA;
using System.Drawing;
using System.IO;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp;


namespace OmegaWebcamIntegration.Components
{
    class WIAManager
    {
        public Device GetDevice()
        {
            ICommonDialog dialog = new CommonDialogClass();
            Device dev = null;
            try
            {
                // The picker always appears, and CancelError false makes cancelling return null
                // rather than throw.
                dev = dialog.ShowSelectDevice(WiaDeviceType.ScannerDeviceType, true, false);
            }
            catch
            {
                // Any picker error, such as no scanner installed, becomes a message XAF shows to
                // the user.
                throw new UserFriendlyException(CaptionHelper.GetLocalizedText("Messages", "ScannersNotFound"));                
            }
            
            return dev;
        }

        public Image ScanImage(ref Device device)
        {
            try
            {                
                ICommonDialog dialog = new CommonDialogClass();            
                // Acquires from the picked device. With CancelError false, cancelling the transfer
                // returns null instead of throwing, so a null image here means the user cancelled.
                ImageFile file = (ImageFile)dialog.ShowTransfer(device.Items[1], FormatID.wiaFormatJPEG, false);
                Image img = null;
                if (file != null)
                {
                    Vector vector = file.FileData;
                    // The JPEG bytes are decoded through a MemoryStream that is left open, since
                    // GDI+ reads from the stream for the image's lifetime.
                    img = Image.FromStream(new MemoryStream((byte[])vector.BinaryData));
                }

                return img;
            }
            catch
            {
                throw new InvalidOperationException(CaptionHelper.GetLocalizedText("Messages", "ScannersNotFound")); 
            }
        }
    }
}
