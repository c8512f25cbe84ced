// Stand-in for the framework: the application model's node interfaces that the program reads.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp.DC;

namespace DevExpress.ExpressApp.Model
{
    public interface IModelNode
    {
        TValue GetValue<TValue>(string name);
        void SetValue<TValue>(string name, TValue value);
        TNode AddNode<TNode>() where TNode : IModelNode;
        TNode AddNode<TNode>(string id) where TNode : IModelNode;
        IModelNode GetNode(string id);
        IModelNode GetNode(int index);
        int NodeCount { get; }
        int? Index { get; set; }
        IModelNode Parent { get; }
        IModelNode Root { get; }
        IModelApplication Application { get; }
        void Remove();
    }

    /// <summary>A node whose children are all of one kind.</summary>
    public interface IModelList<T> : IModelNode, IEnumerable<T> where T : IModelNode
    {
        T this[string id] { get; }
        T this[int index] { get; }
        int Count { get; }
        void ClearNodes();
    }

    public interface IModelApplication : IModelNode
    {
        string Title { get; set; }
        IModelViews Views { get; }
        IModelBOModel BOModel { get; }
        IModelOptions Options { get; }
        IModelLocalization Localization { get; }
        IModelNavigationItems NavigationItems { get; }
    }

    public interface IModelNavigationItems : IModelList<IModelNavigationItem> { }
    public interface IModelNavigationItem : IModelNode { IModelView View { get; set; } }

    public interface IModelOptions : IModelNode { }

    /// <summary>The texts that the program shows, by group and name.</summary>
    public interface IModelLocalization : IModelList<IModelLocalizationGroup> { }
    public interface IModelLocalizationGroup : IModelList<IModelLocalizationItem> { }
    public interface IModelLocalizationItem : IModelNode { string Value { get; set; } }

    public interface IModelViews : IModelList<IModelView> { }

    public interface IModelView : IModelNode
    {
        string Id { get; }
        string Caption { get; set; }
        string ImageName { get; set; }
    }

    public interface IModelObjectView : IModelView
    {
        IModelClass ModelClass { get; set; }
        bool AllowEdit { get; set; }
        bool AllowNew { get; set; }
        bool AllowDelete { get; set; }
    }

    public enum MasterDetailMode { ListViewOnly, ListViewAndDetailView }

    public interface IModelListView : IModelObjectView
    {
        IModelColumns Columns { get; }
        IModelDetailView DetailView { get; set; }
        Type EditorType { get; set; }
        MasterDetailMode MasterDetailMode { get; set; }
        string Criteria { get; set; }
    }

    public interface IModelColumns : IModelList<IModelColumn> { }

    public interface IModelColumn : IModelNode
    {
        string Id { get; }
        string PropertyName { get; set; }
        string Caption { get; set; }
        bool AllowEdit { get; set; }
        int Width { get; set; }
    }

    public interface IModelDetailView : IModelObjectView { }

    public interface IModelDashboardView : IModelView
    {
        IModelDashboardViewItems Items { get; }
        IModelViewLayout Layout { get; }
    }

    public interface IModelDashboardViewItems : IModelList<IModelViewItem> { }
    public interface IModelViewItem : IModelNode { string Id { get; set; } }
    public interface IModelDashboardViewItem : IModelViewItem { IModelView View { get; set; } }
    public interface IModelViewLayout : IModelList<IModelNode> { }
    public interface IModelLayoutElementWithCaption : IModelNode { string Caption { get; set; } }
    public interface IModelLayoutGroup : IModelLayoutElementWithCaption, IModelList<IModelNode> { }
    public interface IModelTabbedGroup : IModelLayoutElementWithCaption, IModelList<IModelNode> { string Id { get; } }
    public interface IModelLayoutViewItem : IModelNode { IModelViewItem ViewItem { get; set; } }
    public interface IModelControlDetailItem : IModelViewItem { }

    public interface IModelMemberViewItem : IModelViewItem
    {
        string PropertyName { get; set; }
        string Caption { get; set; }
        IModelMember ModelMember { get; set; }
        Type PropertyEditorType { get; set; }
    }

    public interface IModelBOModel : IModelList<IModelClass>
    {
        IModelClass GetClass(Type type);
    }

    public interface IModelClass : IModelNode
    {
        string Name { get; }
        string Caption { get; set; }
        ITypeInfo TypeInfo { get; }
        string DefaultProperty { get; set; }
        string KeyProperty { get; }
        IModelListView DefaultListView { get; set; }
        IModelListView DefaultLookupListView { get; set; }
        IModelDetailView DefaultDetailView { get; set; }
        IModelMembers AllMembers { get; }
        IModelMembers OwnMembers { get; }
    }

    public interface IModelMembers : IModelList<IModelMember> { }

    public interface IModelMember : IModelNode
    {
        string Name { get; }
        string Caption { get; set; }
        Type Type { get; }
        IMemberInfo MemberInfo { get; }
        Type PropertyEditorType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
    public sealed class ModelDefaultAttribute : Attribute
    {
        public ModelDefaultAttribute(string propertyName, string propertyValue) { PropertyName = propertyName; PropertyValue = propertyValue; }
        public string PropertyName { get; }
        public string PropertyValue { get; }
    }

    /// <summary>Extension interfaces that modules add to node kinds.</summary>
    public class ModelInterfaceExtenders
    {
        /// <summary>
        /// Add only records each node kind and extension pair in this list; the framework uses its
        /// extenders when it builds the model, adding the extension's members to that node kind.
        /// </summary>
        internal readonly List<KeyValuePair<Type, Type>> Items = new List<KeyValuePair<Type, Type>>();
        public void Add<TNode, TExtension>() where TNode : IModelNode => Items.Add(new KeyValuePair<Type, Type>(typeof(TNode), typeof(TExtension)));
        public void Add(Type node, Type extension) => Items.Add(new KeyValuePair<Type, Type>(node, extension));
    }
}
