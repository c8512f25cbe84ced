/*
 * Marks objects that carry an extra ResponseSet under AdditionalInfo.
 */
using LandaTec.Module.Models.ResponseSets;

namespace LandaTec.Module.Interfaces
{
    public interface ISupportAdditionalInfo
    {
        ResponseSet AdditionalInfo { get; set; }
    }
}
