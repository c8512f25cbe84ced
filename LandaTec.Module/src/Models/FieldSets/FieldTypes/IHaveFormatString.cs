/*
 * Implemented by field types that expose a format string.
 */
namespace LandaTec.Module.Models.FieldSets.FieldTypes
{
    public interface IHaveFormatString
    {
        string FormatString { get; }
    }
}
