/*
 * Turns off mouse-wheel value changes on date, enum and integer editors in HUDObject detail views,
 * so turning the wheel over these fields does not change their values. For an editor whose control
 * already exists, the setting is applied at once. For the others, a ControlCreated handler applies
 * it when the control appears and then unsubscribes itself. Enum editors of the
 * MultipleEnumSelectionPropertyEditor kind are left as they are.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Editors;
using OmegaFramework.Module.Win.PropertyEditors;
using DALMERO.Module.Models.HUDObjects;

namespace DALMERO.Module.Win.ViewControllers
{
    public class DisableScrollOnHUDObjectVC : ViewController
    {
        private System.ComponentModel.IContainer components;

        public DisableScrollOnHUDObjectVC()
        {
            InitializeComponent();
			RegisterActions(components);
            TargetObjectType = typeof(HUDObject);
            TargetViewType = ViewType.DetailView;
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Some editors may not have a control yet when this runs, so each loop either applies
            // the setting now or waits for ControlCreated.
            foreach (DatePropertyEditor item in (View as DetailView).GetItems<DatePropertyEditor>())
            {
                if (item.Control!= null)
                {
                    item.Control.Properties.AllowMouseWheel = false;
                }
                else
                {
                    item.ControlCreated += dtEditor_ControlCreated;
                }
            }

            foreach (EnumPropertyEditor item in (View as DetailView).GetItems<EnumPropertyEditor>())
            {
                // The multiple-selection enum editor is also an EnumPropertyEditor, but it is
                // skipped, so its wheel setting is not changed here.
                if (!(item is MultipleEnumSelectionPropertyEditor))
                {
                    if (item.Control!= null)
                    {
                        item.Control.Properties.AllowMouseWheel = false;
                    }
                    else
                    {
                        item.ControlCreated += enumEditor_ControlCreated;
                    }
                }
            }

            foreach (IntegerPropertyEditor item in (View as DetailView).GetItems<IntegerPropertyEditor>())
            {
                if (item.Control!= null)
                {
                    item.Control.Properties.AllowMouseWheel = false;
                }
                else
                {
                    item.ControlCreated += intEditor_ControlCreated;
                }
            }

        }

        /// <summary>
        /// The handler removes itself before applying the setting, so it runs at most once for each
        /// subscription made above.
        /// </summary>
        void intEditor_ControlCreated(object sender, EventArgs e)
        {
            (sender as IntegerPropertyEditor).ControlCreated -= intEditor_ControlCreated;
            (sender as IntegerPropertyEditor).Control.Properties.AllowMouseWheel = false;
        }

        void enumEditor_ControlCreated(object sender, EventArgs e)
        {
            (sender as EnumPropertyEditor).ControlCreated -= enumEditor_ControlCreated;
            (sender as EnumPropertyEditor).Control.Properties.AllowMouseWheel = false;
        }

        void dtEditor_ControlCreated(object sender, EventArgs e)
        {
            (sender as DatePropertyEditor).ControlCreated -= dtEditor_ControlCreated;
            (sender as DatePropertyEditor).Control.Properties.AllowMouseWheel = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

    }
}
