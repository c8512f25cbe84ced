// Stand-in for the framework: the attributes that filter a lookup member's choices; only what the program uses.
using System;

namespace DevExpress.Persistent.Base
{
    /// <summary>What a lookup offers while its data source property gives null.</summary>
    public enum DataSourcePropertyIsNullMode { SelectAll, SelectNothing }

    /// <summary>The lookup offers the objects of the collection at this member path of the edited object.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class DataSourcePropertyAttribute : Attribute
    {
        public DataSourcePropertyAttribute(string dataSourceProperty) : this(dataSourceProperty, DataSourcePropertyIsNullMode.SelectAll) { }
        public DataSourcePropertyAttribute(string dataSourceProperty, DataSourcePropertyIsNullMode mode) { DataSourceProperty = dataSourceProperty; Mode = mode; }
        public string DataSourceProperty { get; }
        public DataSourcePropertyIsNullMode Mode { get; }
    }

    /// <summary>The lookup offers only the objects that fit these criteria ('@This.X' takes a value from the edited object).</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class DataSourceCriteriaAttribute : Attribute
    {
        public DataSourceCriteriaAttribute(string dataSourceCriteria) { DataSourceCriteria = dataSourceCriteria; }
        public string DataSourceCriteria { get; }
    }
}
