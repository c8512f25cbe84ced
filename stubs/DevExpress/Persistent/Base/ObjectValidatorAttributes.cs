// Stand-in for the framework: the marker the program puts on large text members to silence a design-time check.
using System;

namespace DevExpress.Persistent.Base
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public sealed class ObjectValidatorIgnoreIssueAttribute : Attribute
    {
        public ObjectValidatorIgnoreIssueAttribute(Type issueType) { IssueType = issueType; }
        public Type IssueType { get; }
    }

    /// <summary>The issue of a large member that is not delayed.</summary>
    public class ObjectValidatorLargeNonDelayedMember { }
}
