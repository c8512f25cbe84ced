// ResponseSetGenerator imports this namespace but uses nothing from it.
namespace LandaTec.Module.Models.ResponseSets.ContentTypes
{
}
