/*
 * Adds a field-set choice to the New action in views of classes that implement
 * IRequireFieldSetSource. On activation the controller hooks the action's Executing and Executed
 * events. Executing opens a modal lookup list of FieldSets, and the dialog's Accepting handler
 * stores the pick. Executed then uses that pick to build a ResponseSet for the newly created
 * object. Both handlers are removed on deactivation.
 */
using System;
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;

using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Interfaces;
using LandaTec.Module.Models.ResponseSets;
using LandaTec.Module.Utils;
using DevExpress.ExpressApp.SystemModule;

namespace LandaTec.Module.ViewControllers
{
    public class RequireFieldSetSourceNewObjectVC : ViewController
    {
        /// <summary>
        /// Shared state across the handlers: it is cleared in Executing, set by the dialog's
        /// Accepting handler and read in Executed.
        /// </summary>
        private FieldSet fieldset;
        private IContainer components;

        public RequireFieldSetSourceNewObjectVC()
        {
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // The interface is looked up by simple name through GetInterface, so any interface
            // with that name matches.
            if (View.Model is IModelObjectView && (View.Model as IModelObjectView).ModelClass.TypeInfo.Type.GetInterface(typeof(IRequireFieldSetSource).Name) != null)
            {
                Frame.GetController<NewObjectViewController>().NewObjectAction.Executing += new CancelEventHandler(NewObjectAction_Executing);
                Frame.GetController<NewObjectViewController>().NewObjectAction.Executed += new EventHandler<ActionBaseEventArgs>(NewObjectAction_Executed);
            }


        }

        void NewObjectAction_Executing(object sender, CancelEventArgs e)
        {
            fieldset = null;
            DialogController controller = new DialogController();
            controller.Accepting += new EventHandler<DialogControllerAcceptingEventArgs>(controller_Accepting);            

            // The lookup list gets its own object space, which is why Executed reloads the chosen
            // FieldSet by Oid.
            IObjectSpace os = Application.CreateObjectSpace();
            ShowViewParameters svp = new ShowViewParameters(Application.CreateListView(os, typeof(FieldSet), true));
            svp.TargetWindow = TargetWindow.NewModalWindow;            
            svp.Context = TemplateContext.LookupWindow;
            svp.Controllers.Add(controller);
            Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(Frame, null));
            // Creation is cancelled when no FieldSet has been accepted by the time ShowView
            // returns.
            e.Cancel = fieldset == null;
        }

        protected override void OnDeactivated()
        {
            if (View.Model is IModelObjectView && (View.Model as IModelObjectView).ModelClass.TypeInfo.Type.GetInterface(typeof(IRequireFieldSetSource).Name) != null)
            {
                // Removing a newly created delegate works because delegates for the same method
                // and target compare equal.
                Frame.GetController<NewObjectViewController>().NewObjectAction.Executing -= new CancelEventHandler(NewObjectAction_Executing);
                Frame.GetController<NewObjectViewController>().NewObjectAction.Executed -= new EventHandler<ActionBaseEventArgs>(NewObjectAction_Executed);
            }

            base.OnDeactivated();
        }



        void NewObjectAction_Executed(object sender, ActionBaseEventArgs e)
        {
            if (fieldset != null)
            {

                ResponseSet responses = null;
                // The FieldSet is fetched again in the new view's object space before use. A fresh
                // set is created because responses starts as null.
                ResponseSetGenerator.PopulateResponseSet(e.ShowViewParameters.CreatedView.CurrentObject,
                            e.ShowViewParameters.CreatedView.ObjectSpace.GetObjectByKey<FieldSet>(fieldset.Oid), ref responses);
                (e.ShowViewParameters.CreatedView.CurrentObject as IRequireFieldSetSource).Responses = responses;
            }
        }
        void controller_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            // The dialog window's view is the FieldSet list. Its current object becomes the
            // selection, or null if that object is not a FieldSet.
            fieldset = ((Frame)(sender as DialogController).Window).View.CurrentObject as FieldSet;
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
