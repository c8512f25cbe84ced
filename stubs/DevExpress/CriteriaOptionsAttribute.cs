// Stand-in for the framework: the criteria-options attribute reachable where the program writes it
// without importing DevExpress.ExpressApp.Editors (the member that holds the criteria's object type).
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
public sealed class CriteriaOptionsAttribute : Attribute
{
    public CriteriaOptionsAttribute(string objectTypeMemberName) { ObjectTypeMemberName = objectTypeMemberName; }
    public string ObjectTypeMemberName { get; }
}
