// Stand-in for the framework: marks a class as a business class of the model.
using System;

namespace DevExpress.ExpressApp.DC
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class DomainComponentAttribute : Attribute { }
}
