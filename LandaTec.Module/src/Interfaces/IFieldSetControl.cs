/*
 * Contract for a control bound to a ResponseSet, object space and application, which then exposes
 * that set.
 */
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using LandaTec.Module.Models.ResponseSets;

namespace LandaTec.Module.Interfaces
{
    public interface IFieldSetControl
    {
        void BindData(ResponseSet responseset,IObjectSpace space,XafApplication application);
        ResponseSet ResponseSet { get; }
    }
}
