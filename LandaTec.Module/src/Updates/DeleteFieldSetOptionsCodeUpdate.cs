/*
 * One-off update script that removes every FieldSetOptions row and the ApplicationOptions row
 * matched by its type name. It reports success as null and failure as the exception text.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using MilaRix.Interfaces.UpdateScripting;

namespace LandaTec.Module.Updates
{
    public class DeleteFieldSetOptionsCodeUpdate : IUpdateScript
    {

        public string UpdateID
        {
            // Fixed identifier for this script, kept as a constant string.
            get { return "22ca92e4-b45b-4f2f-9338-95107382a631"; }
        }

        public string UpdateDescription
        {
            get { return "Delete FieldSetOptions from ApplicationOptions"; }
        }

        public DateTime CreatedDate
        {
            get { return new DateTime(2014, 1, 28); }
        }
        #region IUpdateScript Members

        public string Run(Session session)
        {
            try
            {
                session.ExecuteNonQuery("DELETE FROM FieldSetOptions");
                session.ExecuteNonQuery("DELETE FROM ApplicationOptions WHERE TypeName = 'LandaTec.Module.Models.Options.FieldSetOptions'");
                // Null signals success. Any exception from either statement is caught, and its
                // message is returned instead.
                return null;
            }
            catch (Exception e)
            {
                return (e.Message);
            }
        }

        #endregion
    }
}
