using System;

using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using LandaTec.Module.Win.CustomControls;
// For more examples on how to implement a PropertyEditor or ListEditor, please see:
// https://www.devexpress.com/Support/Center/p/E1689
namespace LandaTec.Module.Win.Editors
{
    /// <summary>
    /// Editor for integer answers shown as a track bar.
    /// </summary>
    [PropertyEditor(typeof(int), false)]
    public class LikertPropertyEditor : DevExpress.ExpressApp.Editors.PropertyEditor
    {
        TrackBarControl control;
        public LikertPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        protected override object GetControlValueCore()
        {
            return control.Value;
        }

        protected override object CreateControlCore()
        {
            control = new TrackBarControl();
            control.ValueChanged += new EventHandler(control_ValueChanged);
            return control;
        }

        /// <summary>
        /// Every move of the slider to another value writes the property at once (reading the answer
        /// in writes nothing). OnControlValueChanged is not raised here, unlike the comments editor.
        /// </summary>
        void control_ValueChanged(object sender, EventArgs e)
        {
            if (!Equals(PropertyValue, control.Value)) this.PropertyValue = control.Value;
        }

        protected override void ReadValueCore()
        {
            control.EditValue = PropertyValue;
        }
    }
}
