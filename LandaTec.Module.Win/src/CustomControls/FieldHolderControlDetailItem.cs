/*
 * Hosts the editor for one Response of a ResponseSet inside a detail-view control item. The
 * response is picked by matching a Guid taken from the model item's Id against each response's
 * field Oid. SetInfo must be called first: it stores the application, subscribes to the object
 * space's Reloaded event, and builds the editor through ResponseControlFactory. On each reload the
 * response is fetched again by its Oid and the editor is rebuilt from scratch.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.Xpo;
using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Models.ResponseSets;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Editors;
using LandaTec.Module.Win.Utils;

namespace LandaTec.Module.Win.CustomControls
{
    public class FieldHolderControlDetailItem : XtraUserControl
    {
        /// <summary>
        /// The matched response, or null when no response's field Oid equals the Guid in the model
        /// Id; a null value also turns reloads into no-ops.
        /// </summary>
        Response selectedResponse;
        XafApplication xafApplication;

        public FieldHolderControlDetailItem()
        {
            

        }

        public void SetInfo(IModelControlDetailItem model, ResponseSet responses, XafApplication application, IObjectSpace space)
        {
            xafApplication = application;
            space.Reloaded += new System.EventHandler(space_Reloaded);
            
            // Skips the first three characters of the model Id and parses the remainder as a Guid,
            // so an Id shorter than three characters or a non-Guid remainder throws here.
            Guid oid = new Guid(model.Id.Substring(3));
            // Only the first response whose field Oid matches gets an editor; the break ignores
            // any later matches.
            foreach (Response r in responses.Response)
            {
                if (r.FieldDetails.Field.Oid == oid)
                {
                    selectedResponse = r;
                    CreateControl(r, application, space);
                    break;
                }
                
            }

        }

        void space_Reloaded(object sender, EventArgs e)
        {
            IObjectSpace space = sender as IObjectSpace;
            if (selectedResponse == null) return;
            // The held instance belongs to the space before its reload, so the response is looked
            // up again by Oid in the reloaded space before rebuilding.
            selectedResponse = space.GetObjectByKey<Response>(selectedResponse.Oid);
            CreateControl(selectedResponse, xafApplication, sender as IObjectSpace);
        }

        private void CreateControl(Response response, XafApplication application, IObjectSpace space)
        {
            this.SuspendLayout();
            // Removes the editor from the previous build so a rebuild replaces it rather than
            // stacking a second one.
            this.Controls.Clear();

            ViewItem control = ResponseControlFactory.GenerateControl(response, application, space);

            Control c = control.Control as Control;

            // Caps the holder's height at the generated control's height while leaving the width
            // unbounded.
            this.MaximumSize = new Size(int.MaxValue, c.Height);
            c.Dock = DockStyle.Fill;
            this.Controls.Add(c);

            this.ResumeLayout();
        }



    }


}
