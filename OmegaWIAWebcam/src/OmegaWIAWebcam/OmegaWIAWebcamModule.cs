using DevExpress.ExpressApp;

namespace OmegaWIAWebcam
{
	/// <summary>
	/// Scanner and webcam capture of documents for views of ISupportDocumentScanning types.
	/// </summary>
	public sealed class OmegaWIAWebcamModule : ModuleBase
	{
	}
}
