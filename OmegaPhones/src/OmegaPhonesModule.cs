using DevExpress.ExpressApp;

namespace OmegaPhones
{
    /// <summary>
    /// The phones module: a person's or place's phone numbers.
    /// </summary>
    public sealed class OmegaPhonesModule : ModuleBase
    {
    }
}
