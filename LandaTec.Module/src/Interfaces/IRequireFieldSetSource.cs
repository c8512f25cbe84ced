/*
 * Marks objects whose Responses the new-object controller fills after they are created.
 */
using LandaTec.Module.Models.ResponseSets;

namespace LandaTec.Module.Interfaces
{
    public interface IRequireFieldSetSource
    {
        ResponseSet Responses{get; set;}
    }
}
