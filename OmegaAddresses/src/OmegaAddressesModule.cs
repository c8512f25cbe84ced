using DevExpress.ExpressApp;

namespace OmegaAddresses
{
    /// <summary>
    /// The addresses module: addresses and their counties, cities, states and countries.
    /// </summary>
    public sealed class OmegaAddressesModule : ModuleBase
    {
    }
}
