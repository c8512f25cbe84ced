/*
 * Update script that widens Field.Text and Response.FieldText to nvarchar(MAX) using SQL Server
 * ALTER statements. It returns null on success or the exception message on failure.
 */
using System;
using DevExpress.Xpo;
using MilaRix.Interfaces.UpdateScripting;

namespace LandaTec.Module.Updates
{
    public class UpdateFieldNameSize : IUpdateScript
    {
        #region IUpdateScript Members

        public string UpdateID
        {
            get { return "af4a067e-407a-4bda-b386-e56f17f16f4a"; }
        }

        public string UpdateDescription
        {
            get { return "Update Size of Field Name"; }
        }

        public DateTime CreatedDate
        {
            get { return new DateTime(2013, 12, 2); }
        }

        public string Run(Session session)
        {
            try
            {
                // Both ALTER statements go into one command string, so a failure in either one
                // yields a single message for the whole batch.
                string command =
                    @"ALTER TABLE [Field]
                              ALTER COLUMN [Text] nvarchar(MAX)
                              ALTER TABLE [Response]
                              ALTER COLUMN [FieldText] nvarchar(MAX)";
                session.ExecuteNonQuery(
                    command);
            }
            catch (Exception e)
            {
                return (e.Message);
            }
            return null;

        }

        #endregion
    }
}
