// Stand-in for the framework: model node generators that modules may add updaters to.
using DevExpress.ExpressApp.Model.Core;

namespace DevExpress.ExpressApp.Model.NodeGenerators
{
    public abstract class ModelNodesGeneratorBase { }
    public class ModelViewsNodesGenerator : ModelNodesGeneratorBase { }
}

namespace DevExpress.ExpressApp.Model
{
    public abstract class ModelNodesGeneratorUpdater<T> where T : DevExpress.ExpressApp.Model.NodeGenerators.ModelNodesGeneratorBase
    {
        public abstract void UpdateNode(ModelNode node);
    }
}
