// Stand-in for the framework: the analysis contract (a data type, its criteria, the dimension
// properties and the stored pivot and chart layouts) that an analysis object offers the pivot editor.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace DevExpress.Persistent.Base
{
    public enum AnalysisInfoChangeType { DataTypeChanged, DimensionPropertiesChanged, FilterChanged }

    public class AnalysisInfoChangedEventEventArgs : EventArgs
    {
        public AnalysisInfoChangedEventEventArgs(AnalysisInfoChangeType changeType) { ChangeType = changeType; }
        public AnalysisInfoChangeType ChangeType { get; }
    }

    public interface IAnalysisInfo
    {
        Type DataType { get; }
        string Criteria { get; }
        IList<string> DimensionProperties { get; }
        byte[] PivotGridSettingsContent { get; set; }
        event EventHandler<AnalysisInfoChangedEventEventArgs> InfoChanged;
    }

    public interface IAnalysisInfoTestable { }

    /// <summary>The dimension property names; each change raises ListChanged.</summary>
    public class DimensionPropertiesList : Collection<string>
    {
        public event EventHandler ListChanged;
        public void ResetList() => ListChanged?.Invoke(this, EventArgs.Empty);
        protected override void InsertItem(int index, string item) { base.InsertItem(index, item); ResetList(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); ResetList(); }
        protected override void ClearItems() { base.ClearItems(); ResetList(); }
    }

    /// <summary>The public, browsable members of a type that can be grouped on.</summary>
    public class DimensionPropertyExtractor
    {
        public static DimensionPropertyExtractor Instance { get; } = new DimensionPropertyExtractor();

        public string[] GetDimensionProperties(Type type) => type == null ? new string[0]
            : type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.GetIndexParameters().Length == 0 && p.GetCustomAttribute<System.ComponentModel.BrowsableAttribute>()?.Browsable != false
                    && !typeof(System.Collections.IEnumerable).IsAssignableFrom(p.PropertyType) | p.PropertyType == typeof(string))
                .Select(p => p.Name).ToArray();
    }

    public class InitializeIndicator
    {
        int count;
        public bool IsInitializing => count > 0;
        public void BeginInit() => count++;
        public void EndInit() => count--;
    }
}
