// Stand-in for the framework: the attributes the program puts on its classes and members to shape its views; only what it uses.
using System;

namespace DevExpress.Persistent.Base
{
    /// <summary>The class is shown in navigation and can be created, reported on and searched.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class DefaultClassOptionsAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class NavigationItemAttribute : Attribute
    {
        public NavigationItemAttribute(bool isNavigationItem) { IsNavigationItem = isNavigationItem; }
        public bool IsNavigationItem { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class CreatableItemAttribute : Attribute
    {
        public CreatableItemAttribute(bool isCreatableItem) { IsCreatableItem = isCreatableItem; }
        public bool IsCreatableItem { get; }
    }

    public sealed class ImageNameAttribute : Attribute
    {
        public ImageNameAttribute(string imageName) { ImageName = imageName; }
        public string ImageName { get; }
    }

    public sealed class VisibleInReportsAttribute : Attribute
    {
        public VisibleInReportsAttribute() : this(true) { }
        public VisibleInReportsAttribute(bool value) { Value = value; }
        public bool Value { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class VisibleInListViewAttribute : Attribute
    {
        public VisibleInListViewAttribute(bool value) { Value = value; }
        public bool Value { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class VisibleInDetailViewAttribute : Attribute
    {
        public VisibleInDetailViewAttribute(bool value) { Value = value; }
        public bool Value { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class VisibleInLookupListViewAttribute : Attribute
    {
        public VisibleInLookupListViewAttribute(bool value) { Value = value; }
        public bool Value { get; }
    }

    /// <summary>The view posts the member's value to the object as soon as it is edited.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ImmediatePostDataAttribute : Attribute { }

    public enum ExpandObjectMembers { Never, Always, InDetailView }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ExpandObjectMembersAttribute : Attribute
    {
        public ExpandObjectMembersAttribute(ExpandObjectMembers expandingMode) { ExpandingMode = expandingMode; }
        public ExpandObjectMembers ExpandingMode { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class EditorAliasAttribute : Attribute
    {
        public EditorAliasAttribute(string alias) { Alias = alias; }
        public string Alias { get; }
    }

    /// <summary>Names the member that holds the type a criteria member's text is written against.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ElementTypePropertyAttribute : Attribute
    {
        public ElementTypePropertyAttribute(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; }
    }
}
