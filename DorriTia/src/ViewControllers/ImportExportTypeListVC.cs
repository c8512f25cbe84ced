/*
 * Drives the import/export type list view: while it is active the standard New action is turned
 * off, and its Select All and Deselect All actions set Include on every listed ImportExportType.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using DorriTia.Models;
using DevExpress.Xpo;

namespace DorriTia.ViewControllers {
    public partial class ImportExportTypeListVC : ViewController  {  
        public ImportExportTypeListVC() {
            InitializeComponent();
            // Registers the two actions that the designer placed in components so the frame can
            // show them.
            RegisterActions(components);
        }
        protected override void OnActivated()  {
            base.OnActivated();
            //Отключение стандартного создания новых объектов
            Frame.GetController<NewObjectViewController>().NewObjectAction.Active[Name] = false;  
        }
     

        private void actionDeselectAll_Execute(object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e) {   
            // Walks the items the list view's collection source currently holds and clears Include
            // on each.
            foreach (ImportExportType item in (View as ListView).CollectionSource.Collection as ProxyCollection) {
                item.Include = false;
            }
        }

        private void actionSelectAll_Execute(object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e) {       
            foreach (ImportExportType item in (View as ListView).CollectionSource.Collection as ProxyCollection) {
                item.Include = true;
            }    
        }           
    }
}
