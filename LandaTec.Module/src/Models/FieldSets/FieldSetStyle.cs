/*
 * Two arrangement modes for a field set, flow or layout.
 */
namespace LandaTec.Module.Models.FieldSets
{
    public enum FieldSetStyle { Flow, Layout };
}
