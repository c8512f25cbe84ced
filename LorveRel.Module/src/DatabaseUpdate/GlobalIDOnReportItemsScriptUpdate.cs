/*
 * Update script that copies each row's Oid into GlobalID where GlobalID is null, across six
 * analytics tables. Each UPDATE runs on its own, so a failing statement is logged and recorded
 * while the rest still run. Run returns the collected error text, which is empty when every
 * statement succeeded. UpdateID, UpdateDescription and CreatedDate describe the script.
 */
using System;
using System.Collections.Generic;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using MilaRix.Interfaces.UpdateScripting;

namespace LorveRel.Module.DatabaseUpdate
{
    public class GlobalIDOnReportItemsScriptUpdate : IUpdateScript
    {
        #region Public Methods

        public string Run(Session session)
        {
            string errors = "";
            List<string> commands = new List<string>()
            {
                "UPDATE CriteriaDefinition SET GlobalID = Oid WHERE GlobalID is null",
                "UPDATE CustomParameter SET GlobalID = Oid WHERE GlobalID is null",
                "UPDATE QueryCategory SET GlobalID = Oid WHERE GlobalID is null",
                "UPDATE QueryDefinition SET GlobalID = Oid WHERE GlobalID is null",
                "UPDATE QueryExpression SET GlobalID = Oid WHERE GlobalID is null",
                "UPDATE QueryResult SET GlobalID = Oid WHERE GlobalID is null"
            };
            foreach (var command in commands)
            {
                try
                {
                    // Only rows with a null GlobalID are touched, so running the statements again
                    // leaves rows that already have one unchanged.
                    session.ExecuteNonQuery(command);
                }
                catch (Exception ex)
                {
                    Tracing.Tracer.LogError(ex);
                    // Messages are appended with no separator, so several failures run together in
                    // one string.
                    errors += String.Format("Failed to run {0}: {1}", command, ex.Message);
                }
            }
            // An empty string means every command ran without an exception.
            return errors;
        }

        #endregion Public Methods

        #region Public Properties

        public string UpdateID
        {
            get { return "ed8ef6ff-dbfb-4494-b35f-ba3b697601f5"; }
        }

        public string UpdateDescription
        {
            get { return "Set GlobalID to Oid on existing analytics items"; }
        }

        public DateTime CreatedDate
        {
            get { return new DateTime(2016, 2, 23); }
        }

        #endregion Public Properties
    }
}
