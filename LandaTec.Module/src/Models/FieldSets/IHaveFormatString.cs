/*
 * Gives a read-only .NET format string for numeric field kinds.
 */
using DevExpress.Persistent.Base;

namespace LandaTec.Module.Models.FieldSets {
    public interface IHaveFormatString {
        string FormatString { get; }
    }
}
