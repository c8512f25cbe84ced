// Stand-in for the framework: the view item that shows a detail view's collection member as a list view in a nested frame; only what the program calls.
using System;
using System.Linq;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;

namespace DevExpress.ExpressApp.Editors
{
    /// <summary>A list view of the member's collection (the model's Class_Member_ListView) in the owner's object space, held by a nested frame
    /// whose view controllers target nested list views; what is changed in it is saved by the owner's Save.</summary>
    public class ListPropertyEditor : PropertyEditor, IComplexViewItem
    {
        IObjectSpace objectSpace;
        XafApplication application;
        PropertyCollectionSource source;

        public ListPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        public NestedFrame Frame { get; private set; }
        public ListView ListView { get; private set; }

        /// <summary>The collection members that a detail view shows as nested list views: lists of objects.</summary>
        internal static bool IsNestedList(IMemberInfo member) =>
            member.IsList && member.ListElementType != null && member.ListElementType.IsClass && member.ListElementType != typeof(string);

        public void Setup(IObjectSpace objectSpace, XafApplication application) { this.objectSpace = objectSpace; this.application = application; }

        protected override object CreateControlCore()
        {
            source = new PropertyCollectionSource(objectSpace, ObjectType, CurrentObject, MemberInfo);
            var id = XafTypesInfo.Instance.FindTypeInfo(ObjectType).Name + "_" + MemberInfo.Name.Substring(MemberInfo.Name.LastIndexOf('.') + 1) + "_ListView";
            ListView = application.CreateListView(id, source, false);
            Frame = application.CreateNestedFrame(this, TemplateContext.NestedFrame);
            Frame.SetView(ListView);
            var control = application.CreateNestedFrameControl(Frame);
            ListView.CreateControls();
            return control;
        }

        protected override void OnCurrentObjectChanged()
        {
            if (source != null && source.MasterObject != CurrentObject) source.SetMasterObject(CurrentObject);
        }

        protected override object GetControlValueCore() => PropertyValue;

        protected override void Dispose(bool disposing)
        {
            if (disposing) Frame?.Dispose();
            base.Dispose(disposing);
        }
    }
}
