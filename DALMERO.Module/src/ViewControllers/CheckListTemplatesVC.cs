/*
 * Copies checklist templates into a Stay's checklist. The Insert Template action opens a modal
 * list of CheckListTemplate objects in this view's object space; accepting stores the selected
 * templates in a field, and afterwards each template's items become new CheckListEntry objects
 * unless an entry for the same item already exists.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DALMERO.Module.Models.CheckLists;
using DALMERO.Module.Models.Stays;
using DevExpress.Xpo;

namespace DALMERO.Module.ViewControllers {
    public class CheckListTemplatesVC : ViewController {
        private System.Collections.ICollection selectedTemplates;
        private System.ComponentModel.IContainer components;
        private SimpleAction actionInsertCheckListTemplate;
        public CheckListTemplatesVC() {
            InitializeComponent();
            RegisterActions(components);
        }
        private void actionInsertCheckListTemplate_Execute(object sender, SimpleActionExecuteEventArgs e) {
            IObjectSpace objectSpace = View.ObjectSpace;
            // Sharing this view's object space lets the new entries reference the chosen
            // templates' items directly, without GetObject.
            ListView listView = Application.CreateListView(objectSpace, typeof(CheckListTemplate), false);
            DialogController dc = new DialogController();
            dc.Accepting += new EventHandler<DialogControllerAcceptingEventArgs>(dc_Accepting);
            // Accept saves nothing; the dialog only picks templates.
            dc.SaveOnAccept = false;
            CheckListTemplateNewActionVC cltVC = new CheckListTemplateNewActionVC();
            ShowViewParameters svp = new ShowViewParameters(listView);
            svp.Controllers.Add(dc);
            svp.Controllers.Add(cltVC);
            svp.TargetWindow = TargetWindow.NewModalWindow;
            svp.Context = TemplateContext.PopupWindow;
            Application.ShowViewStrategy.ShowView(svp,
                new ShowViewSource(Frame, actionInsertCheckListTemplate));
            // The field is read right after ShowView returns, so this relies on the modal window
            // having closed by then; otherwise it is still null and nothing is added. Clearing it
            // stops a later run reusing the old selection.
            if (selectedTemplates != null) {
                foreach (CheckListTemplate template in selectedTemplates) {
                    AddTemplateToList(template);
                }
                selectedTemplates = null;
            }
        }

        private void dc_Accepting(object sender, DialogControllerAcceptingEventArgs e) {
            selectedTemplates = ((sender as DevExpress.ExpressApp.SystemModule.DialogController).Window as DevExpress.ExpressApp.Frame).View.SelectedObjects;
        }

        /// <summary>
        /// Skips a template item when an entry in this list already has the same Item reference.
        /// Otherwise the new entry is due DaysToComplete days from now at the current time of day:
        /// 3 days from 10:00 today gives 10:00 three days later. The list must be nested under a
        /// Stay, whose CheckList receives the entry.
        /// </summary>
        private void AddTemplateToList(CheckListTemplate template) {
            foreach (CheckListTemplateItem item in template.CheckListTemplateItem) {
                bool found = false;
                foreach (var entry in ((this.View as ListView).CollectionSource.Collection as ProxyCollection).OriginalCollection as XPBaseCollection) {
                    if ((entry as CheckListEntry).Item == item.Item) {
                        found = true;
                        break;
                    }
                }
                if (!found) {
                    var entry = this.View.ObjectSpace.CreateObject<CheckListEntry>();
                    entry.Item = item.Item;
                    entry.Notes = item.Notes;
                    entry.DueDate = DateTime.Now.AddDays(item.DaysToComplete);
                    entry.CheckList = ((((View as ListView).CollectionSource as PropertyCollectionSource).
                        MasterObject) as Stay).CheckList;
                    
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            actionInsertCheckListTemplate = new SimpleAction(components);
            actionInsertCheckListTemplate.Caption = "Insert Template";
            actionInsertCheckListTemplate.Category = "ObjectsCreation";
            actionInsertCheckListTemplate.Id = "actionInsertCheckListTemplate";
            actionInsertCheckListTemplate.Tag = null;
            actionInsertCheckListTemplate.Execute += new SimpleActionExecuteEventHandler(actionInsertCheckListTemplate_Execute);
            TargetObjectType = typeof(CheckListEntry);
            TargetViewType = ViewType.ListView;
        }
    }
}
