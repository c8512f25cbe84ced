using System;
using System.ComponentModel;

using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp.DetailViewProcessing;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Win.Editors;

namespace MilaRix.Win.Utils {
    public class ControlFactory
    {
        /// <summary>
        /// Member editor calculator kept as a static, shared by every use of this factory.
        /// </summary>
        static MemberEditorInfoCalculator detailViewEditorCalculator = new MemberEditorInfoCalculator();

        private static void ResponseControlFactory_Popup(object sender, EventArgs e)
        {
            // Reaches the lookup's popup list editor; editors that are not ILookupListEditor are
            // left unchanged.
            ILookupListEditor listView = ((sender as LookupEdit).PopupForm.ListView.Editor as ILookupListEditor);
            if (listView != null)
            {
                // A single click in the drop-down list then chooses the item, no double click
                // needed.
                listView.ProcessSelectedItemBySingleClick = true;
            }
        }
    }
}
