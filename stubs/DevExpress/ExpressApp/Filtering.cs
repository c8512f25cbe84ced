// Stand-in for the framework: which classes and members the full-text search looks at.
using System;

namespace DevExpress.ExpressApp.Filtering
{
    public enum SearchMemberMode { Unknown, Include, Exclude }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class SearchClassOptionsAttribute : Attribute
    {
        public SearchClassOptionsAttribute(SearchMemberMode mode) { Mode = mode; }
        public SearchMemberMode Mode { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class SearchMemberOptionsAttribute : Attribute
    {
        public SearchMemberOptionsAttribute(SearchMemberMode mode) { Mode = mode; }
        public SearchMemberMode Mode { get; }
    }
}
