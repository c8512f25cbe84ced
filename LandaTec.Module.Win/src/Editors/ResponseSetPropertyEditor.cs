/*
 * Edits a whole ResponseSet object through a ResponseSetLayoutControl. Setup stores the
 * application, which ReadValueCore later passes to BindData together with the view's object space.
 * ReadValueCore binds only when the property holds a different set from the control.
 * GetControlValueCore returns the property value unchanged rather than reading anything from the
 * control.
 */
using System;
using System.Windows.Forms;

using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Editors;
using LandaTec.Module.Win.CustomControls;
using LandaTec.Module.Interfaces;
using LandaTec.Module.Models.FieldSets;

namespace LandaTec.Module.Win.Editors
{
    [DevExpress.ExpressApp.Editors.PropertyEditor(typeof(LandaTec.Module.Models.ResponseSets.ResponseSet), true)]
    //https://www.devexpress.com/Support/Center/Example/Details/E1315/how-to-create-a-custom-propertyeditor-to-edit-a-complex-object

    public class ResponseSetPropertyEditor : WinPropertyEditor, IComplexViewItem
    {
        private XafApplication xafApplication;
        private IFieldSetControl control;
        public ResponseSetPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
            {
            }

        protected override void Dispose(bool disposing)
            {
            base.Dispose(disposing);
            }

        protected override object CreateControlCore()
            {
            control = new ResponseSetLayoutControl();
            return control;
            }

        protected override void ReadValueCore()
        {
            // This is a reference comparison, so rereading the same instance leaves the existing
            // binding in place.
            if (control.ResponseSet != PropertyValue)
            {
                control.BindData(PropertyValue as LandaTec.Module.Models.ResponseSets.ResponseSet, View.ObjectSpace,xafApplication);
            }

        }

        protected override System.Object GetControlValueCore()
            {
            return PropertyValue;
            }

        /// <summary>
        /// The objectSpace argument is not kept; ReadValueCore uses View.ObjectSpace instead.
        /// </summary>
        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            xafApplication = application;
        }
    }
    }
