using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;

namespace OmegaFramework.Module.Win.PropertyEditors
{
    /// <summary>
    /// Edits an enumeration member that may hold several of its values.
    /// </summary>
    [PropertyEditor(typeof(Enum), "MultipleEnumSelectionPropertyEditor", false)]
    public class MultipleEnumSelectionPropertyEditor : EnumPropertyEditor
    {
        public MultipleEnumSelectionPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
    }
}
