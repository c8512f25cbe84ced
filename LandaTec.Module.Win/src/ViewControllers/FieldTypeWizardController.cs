/*
 * Hooks the Next and Prev buttons of the wizard form owned by WizardController. On Next from
 * FieldWizardPage1 it looks up the chosen type in a map, builds that class in the wrapper's
 * session, copies the wrapper's Name into Text and puts a detail view on the current object space
 * into the second page. Prev then stops tracking that object. The same Next handler also retitles
 * and retags the fourth page when leaving FieldSetWizardPage2, so this controller serves both the
 * field and the field set wizards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.XtraWizard;
using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Models.FieldSets.FieldTypes;
using OmegaWizard.Win.ViewControllers;
using DevExpress.Xpo;

namespace LandaTec.Module.Win.ViewControllers
    {
    /// <summary>
    /// Inside the field wizard, creates the field subtype chosen on the first page and shows its
    /// own detail view on the next page.
    /// </summary>
    public class FieldTypeWizardController : ViewController
        {
        private IContainer components;
        /// <summary>
        /// Keyed by the type picked on the first page. It stays empty until the first Next from
        /// that page, then holds nine entries and is never cleared.
        /// </summary>
        Dictionary<FieldWrapper.FieldTypes, Type> typeDictionary = new Dictionary<FieldWrapper.FieldTypes, Type>();
        public FieldTypeWizardController()
            {
            InitializeComponent();
            RegisterActions(components);
            }

        protected override void OnActivated()
        {
            base.OnActivated();
            // When no wizard form exists, as in an ordinary frame, no handlers are attached.
            if (Frame.GetController<WizardController>().WizardForm != null)
            {
                // Each handler is removed before it is added, so repeated activation leaves one
                // subscription per button and one Next click builds one field, not several.
                Frame.GetController<WizardController>().WizardForm.WizardControl.NextClick -= new WizardCommandButtonClickEventHandler(WizardControl_NextClick);
                Frame.GetController<WizardController>().WizardForm.WizardControl.PrevClick -= new WizardCommandButtonClickEventHandler(WizardControl_PrevClick);
                Frame.GetController<WizardController>().WizardForm.WizardControl.NextClick += new WizardCommandButtonClickEventHandler(WizardControl_NextClick);
                Frame.GetController<WizardController>().WizardForm.WizardControl.PrevClick += new WizardCommandButtonClickEventHandler(WizardControl_PrevClick);
            }
        }

        /// <summary>
        /// Going back takes the created field out of the modified objects, so an abandoned field is
        /// not saved.
        /// </summary>
        void WizardControl_PrevClick(object sender, WizardCommandButtonClickEventArgs e)
        {
            // Nothing is removed when the wrapper has not created a field yet, for example when
            // Back is pressed before the first page was left.
            if (View.CurrentObject is FieldWrapper && (View.CurrentObject as FieldWrapper).CreatedField != null)
            {
                View.ObjectSpace.RemoveFromModifiedObjects( (View.CurrentObject as FieldWrapper).CreatedField);
            }
            
        }

        private void WizardControl_NextClick(object sender, WizardCommandButtonClickEventArgs e)
            {
            XafWizardPage page = (e.Page as XafWizardPage);
            // The type map is filled lazily, only once.
            if (page.View.Id == "FieldWizardPage1")
                {
                if (typeDictionary.Count < 1)
                    {
                    FillDictionary();
                    }
                // Each Next from the first page creates a fresh field and replaces any earlier one
                // on the wrapper. A type with no map entry makes the lookup throw
                // KeyNotFoundException, and the class needs a constructor taking the session.
                FieldWrapper fieldWrapper = View.CurrentObject as FieldWrapper;
                //create the Field class child object
                fieldWrapper.CreatedField = Activator.CreateInstance(typeDictionary[fieldWrapper.Type], new object[] { fieldWrapper.Session }) as Field;
                fieldWrapper.CreatedField.Text = fieldWrapper.Name;
                // Because the view uses View.ObjectSpace, edits on the second page change the same
                // field the wrapper holds. Page index 1 then gets this view and its Id as Tag.
                DetailView fieldDetailview = this.Application.CreateDetailView(View.ObjectSpace, fieldWrapper.CreatedField, false);
                (base.Frame.GetController<WizardController>().WizardForm.WizardControl.Pages[1] as XafWizardPage).Tag = fieldDetailview.Id;
                (base.Frame.GetController<WizardController>().WizardForm.WizardControl.Pages[1] as XafWizardPage).View = fieldDetailview;
                }
            else if (page.View.Id == "FieldSetWizardPage2")
                {
                (base.Frame.GetController<WizardController>().WizardForm.WizardControl.Pages[3] as XafWizardPage).Tag = "FieldSetWizardFlowPage3";
                (base.Frame.GetController<WizardController>().WizardForm.WizardControl.Pages[3] as XafWizardPage).Text = "Create Shortcuts";
                }
            

            }
        private void FillDictionary()
            {
            // Text maps to the base Field class itself, not a subtype.
            typeDictionary.Add(FieldWrapper.FieldTypes.Text, typeof(Field));
            typeDictionary.Add(FieldWrapper.FieldTypes.DateTime, typeof(FieldDateTime));
            typeDictionary.Add(FieldWrapper.FieldTypes.NumberWithoutDecimals, typeof(FieldInteger));
            typeDictionary.Add(FieldWrapper.FieldTypes.NumberWithDecimals, typeof(FieldDecimal));
            typeDictionary.Add(FieldWrapper.FieldTypes.DropDownList, typeof(FieldDropDown));
            typeDictionary.Add(FieldWrapper.FieldTypes.LikertScale, typeof(FieldLikert));
            typeDictionary.Add(FieldWrapper.FieldTypes.CheckBox, typeof(FieldBoolean));
            typeDictionary.Add(FieldWrapper.FieldTypes.LongText, typeof(FieldLongText));
            typeDictionary.Add(FieldWrapper.FieldTypes.Caption, typeof(FieldCaption));
            }

        protected override void Dispose(bool disposing)
            {
            if (disposing && components != null)
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        private void InitializeComponent()
            {
            components = new Container();
            }
        }
    }
