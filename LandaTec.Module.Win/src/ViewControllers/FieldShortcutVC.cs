/*
 * On "FieldShortcut_DetailView", shows a live preview editor for the chosen field and copies what
 * is entered into the shortcut's FieldResponseValue as text. Once view controls exist, it hooks
 * the "FieldDetails" property editor's ControlValueChanged and builds the preview; every change
 * rebuilds it. Building creates a throwaway Response through ResponseSetGenerator.CreateResponse
 * and gets its editor from ResponseControlFactory. It then places that control alone in the
 * "ResponsePanelControl" panel. The previous throwaway response is deleted before a new one is
 * made, and again on deactivation.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using LandaTec.Module.Win.Editors;
using LandaTec.Module.Utils;
using LandaTec.Module.Win.Utils;
using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Models.ResponseSets;
using LandaTec.Module.Models.ResponseSets.ResponseTypes;
using LandaTec.Module.Models.FieldSets.FieldTypes;
using LandaTec.Module.Models.FieldShortcuts;
using DevExpress.ExpressApp.Layout;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using LandaTec.Module.Models.Options;

namespace LandaTec.Module.Win.ViewControllers
    {
    public class FieldShortcutVC : ViewController
    {
        /// <summary>
        /// Holds the Response behind the current preview. Only one exists at a time, and it is
        /// deleted when replaced or when the controller deactivates.
        /// </summary>
        Response generatedResponse = null;
        private IContainer components;

        public FieldShortcutVC()
            {
            InitializeComponent();
            RegisterActions(components);
            }

        protected override void OnDeactivated()
            {
            // The preview response is deleted so it is not left in the object space.
            if (generatedResponse != null)
                {
                generatedResponse.Delete();
                }
            //dereference
            foreach (PropertyEditor item in (View as DetailView).GetItems<PropertyEditor>())
                {
                // Editors are matched by item Id; the same test appears in each loop over the
                // view's editors.
                if (item.Id == "FieldDetails")
                    {
                    item.ControlValueChanged -= new EventHandler(editor_ControlValueChanged);
                    }
                }
            base.OnDeactivated();
            }

        protected override void OnViewControlsCreated()
            {
            // Hooking happens here because the property editors' controls exist by this point.
            base.OnViewControlsCreated();
            //reference
            foreach (PropertyEditor item in (View as DetailView).GetItems<PropertyEditor>())
                {
                if (item.Id == "FieldDetails")
                    {
                    item.ControlValueChanged += new EventHandler(editor_ControlValueChanged);
                    }
                }
            // Builds the first preview for a FieldDetails value the shortcut already has, since no
            // change event fires for it.
            FillPanelControl();
            }

        void editor_ControlValueChanged(object sender, EventArgs e)
            {
            FillPanelControl();
            }

        private void FillPanelControl()
            {
            PropertyEditor fieldDetailsEditor = null;
            foreach (PropertyEditor item in (View as DetailView).GetItems<PropertyEditor>())
                {
                if (item.Id == "FieldDetails")
                    {
                    // If several editors share this Id, the last one found is used.
                    fieldDetailsEditor = item;
                    }
                }

            foreach (var item in (View as DetailView).GetItems<ControlDetailItem>())
                {
                if (item.Id == "ResponsePanelControl")
                    {
                    DevExpress.XtraEditors.PanelControl responsePanel = item.Control as DevExpress.XtraEditors.PanelControl;

                    // Without a FieldDetails editor, the panel is left as it is.
                    if (fieldDetailsEditor != null)
                        {

                    // When neither value is set, the previous preview and its response stay in
                    // place.
                    if (fieldDetailsEditor.PropertyValue != null || fieldDetailsEditor.ControlValue!=null)
                        {
                        //clear previously generated control.
                        if (generatedResponse != null)
                            {
                            generatedResponse.Delete();
                            }
                        // ControlValue is checked first, so the field shown in the editor takes
                        // precedence over the stored property value when the two differ.
                        if (fieldDetailsEditor.ControlValue != null)
                            {
                            generatedResponse = ResponseSetGenerator.CreateResponse((fieldDetailsEditor.ControlValue as FieldDetails).Field);
                            generatedResponse.FieldDetails = fieldDetailsEditor.ControlValue as FieldDetails;
                            }
                        else if (fieldDetailsEditor.PropertyValue != null)
                            {
                            generatedResponse = ResponseSetGenerator.CreateResponse((fieldDetailsEditor.PropertyValue as FieldDetails).Field);
                            generatedResponse.FieldDetails = fieldDetailsEditor.PropertyValue as FieldDetails;
                            }

                        // Each new editor gets its own EditValueChanged hook that feeds
                        // FieldResponseValue.
                        DevExpress.ExpressApp.Editors.ViewItem resp = Utils.ResponseControlFactory.GenerateControl(generatedResponse, this.Application,View.ObjectSpace);
                        (resp.Control as BaseEdit).EditValueChanged += new EventHandler(FieldShortcutVC_EditValueChanged);
                        // Clearing first keeps exactly one preview editor in the panel.
                        responsePanel.Controls.Clear();

                        Control nested = resp.Control as Control;
                        responsePanel.Anchor = (AnchorStyles.Top);
                        responsePanel.Controls.Add(nested); 

                        responsePanel.Refresh();
                        }
                        }
                    }
                }
                               
            }

        void FieldShortcutVC_EditValueChanged(object sender, EventArgs e)
            {
            // Edits that arrive while the controller has no view are ignored.
            if(View!=null){
            // The value is stored as text: a checked checkbox gives "True", the number 5 gives
            // "5", and a null edit value stores null.
            object editValue = (sender as BaseEdit).EditValue;
            (View.CurrentObject as FieldShortcut).FieldResponseValue = editValue != null ? editValue.ToString() : null;
            }
            }

        protected override void Dispose(bool disposing)
            {
            if (disposing && components != null)
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        /// <summary>
        /// Only the target view is set here. components stays null, so the null check in Dispose
        /// skips it.
        /// </summary>
        private void InitializeComponent()
            {
            TargetViewId = "FieldShortcut_DetailView";
            }
        }
}
