// ActivationWC imports this namespace but uses nothing from it.
namespace OmegaLicensing.Auth
{
}
