// Stand-in for the framework's analysis module: the module, the analysis editor's base (it builds
// the data source of an IAnalysisInfo's data type and criteria) and the controller that binds it.
using System;
using System.Collections;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp.PivotChart
{
    public class PivotChartModuleBase : ModuleBase { }

    public class DataSourceCreatingEventArgs : EventArgs
    {
        public DataSourceCreatingEventArgs(IAnalysisInfo analysisInfo) { AnalysisInfo = analysisInfo; }
        public IAnalysisInfo AnalysisInfo { get; }
        public object DataSource { get; set; }
    }

    public class DataSourceCreatedEventArgs : EventArgs
    {
        public DataSourceCreatedEventArgs(object dataSource, IAnalysisInfo analysisInfo) { DataSource = dataSource; AnalysisInfo = analysisInfo; }
        public object DataSource { get; }
        public IAnalysisInfo AnalysisInfo { get; }
    }

    /// <summary>Shows an IAnalysisInfo member; binding fills it with the objects of its data type that fit its criteria.</summary>
    public abstract class AnalysisEditorBase : PropertyEditor
    {
        protected AnalysisEditorBase(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        public IAnalysisInfo AnalysisInfo => PropertyValue as IAnalysisInfo;
        public event EventHandler<DataSourceCreatingEventArgs> DataSourceCreating;
        public event EventHandler<DataSourceCreatedEventArgs> DataSourceCreated;

        protected override object GetControlValueCore() => PropertyValue;

        /// <summary>A change of the shown analysis object's type, dimensions or filter binds it again.</summary>
        protected override void OnCurrentObjectChanged()
        {
            if (info != null) info.InfoChanged -= InfoChanged;
            info = AnalysisInfo;
            if (info != null) info.InfoChanged += InfoChanged;
            base.OnCurrentObjectChanged();
        }

        IAnalysisInfo info;
        void InfoChanged(object sender, AnalysisInfoChangedEventEventArgs e) { if (Control != null) BindData(); }

        public void BindData()
        {
            var info = AnalysisInfo;
            if (info?.DataType == null) { UnbindData(); return; }
            var creating = new DataSourceCreatingEventArgs(info);
            DataSourceCreating?.Invoke(this, creating);
            var dataSource = creating.DataSource ?? new ProxyCollection(View.ObjectSpace.CreateCollection(info.DataType, CriteriaOperator.Parse(info.Criteria)));
            DataSourceCreated?.Invoke(this, new DataSourceCreatedEventArgs(dataSource, info));
            SetDataSource(dataSource);
        }

        public void UnbindData() => SetDataSource(null);
        protected virtual void SetDataSource(object dataSource) { }
    }

    public class AnalysisDataBindController : ViewController
    {
        public AnalysisDataBindController()
        {
            TargetViewType = ViewType.DetailView;
            BindDataAction = new SimpleAction(this, "BindAnalysisData", "View") { Caption = "Bind Analysis Data" };
            UnbindDataAction = new SimpleAction(this, "UnbindAnalysisData", "View") { Caption = "Unbind Analysis Data" };
            BindDataAction.Execute += (s, e) => { foreach (var editor in Editors) editor.BindData(); };
            UnbindDataAction.Execute += (s, e) => { foreach (var editor in Editors) editor.UnbindData(); };
        }

        /// <summary>The actions are there only where the view has an analysis editor (a member whose editor the model names is one).</summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            var modelClass = Application?.Model.BOModel.GetClass(View.ObjectType);
            BindDataAction.Active["AnalysisEditor"] = UnbindDataAction.Active["AnalysisEditor"] = modelClass != null
                && modelClass.OwnMembers.Concat(modelClass.AllMembers).Any(m => typeof(AnalysisEditorBase).IsAssignableFrom(m.PropertyEditorType));
        }

        System.Collections.Generic.IEnumerable<AnalysisEditorBase> Editors => ((DetailView)View).GetItems<AnalysisEditorBase>().Where(e => e.Control != null).ToList();

        public SimpleAction BindDataAction { get; }
        public SimpleAction UnbindDataAction { get; }
    }
}
