using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;

namespace OmegaWizard.Win
{
    /// <summary>
    /// The wizard module: a detail view shown in the "WizardDetailViewForm" context whose model
    /// names wizard pages runs as a wizard through those pages (see WizardController).
    /// </summary>
    public sealed class OmegaWizardWin : ModuleBase
    {
        public override void ExtendModelInterfaces(ModelInterfaceExtenders extenders)
        {
            base.ExtendModelInterfaces(extenders);
            extenders.Add<IModelDetailView, IModelWizardDetailView>();
        }
    }

    /// <summary>
    /// The ids of the detail views shown as the wizard's pages, in order, separated by commas.
    /// </summary>
    public interface IModelWizardDetailView : IModelNode
    {
        string WizardPages { get; set; }
    }
}
