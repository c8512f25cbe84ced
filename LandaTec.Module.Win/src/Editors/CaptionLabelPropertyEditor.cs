/*
 * Shows a string property as read-only text in a DevExpress label whose height grows to fit
 * wrapped text. CreateControlCore builds the label, ReadValueCore copies the property into it, and
 * GetControlValueCore hands the label's text back; nothing in the editor writes the property from
 * the control.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;


// For more examples on how to implement a PropertyEditor, please see:
// https://www.devexpress.com/Support/Center/p/E1689
namespace LandaTec.Module.Win.Editors
{
    [PropertyEditor(typeof(string), false)]
    public class CaptionLabelPropertyEditor : DevExpress.ExpressApp.Editors.PropertyEditor
        {
        public CaptionLabelPropertyEditor(Type objectType, IModelMemberViewItem model)
        : base(objectType, model)
        {

        }


        protected override object GetControlValueCore()
        {
            return (Control as LabelControl).Text;
        }
        protected override object CreateControlCore()
        {
            LabelControl control = new LabelControl();
            control.AutoSizeMode = LabelAutoSizeMode.Vertical;

            return control;
            }


        protected override void ReadValueCore()
        {


            // ReadValueCore can be called before the label exists, and without this check the cast
            // below would throw on a null control.
            if (Control == null)
            {
                return;
            }

            (Control as LabelControl).Text = PropertyValue as string;
        }
    }

    }
