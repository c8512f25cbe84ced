/*
 * Runs one-time update scripts gathered from registered providers and records each run as an
 * AutomaticUpdateScript so it is not repeated. Providers must be registered before either run
 * method is called. Each method reads the newest recorded RunOn, asks every provider for scripts
 * against that date, sorts them oldest first, and runs those whose UpdateID has no record yet.
 * RunPreUpdateScripts uses raw SQL because the log table may not exist yet, while RunUpdates uses
 * normal object queries.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base.Tracing;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using MilaRix.Interfaces.UpdateScripting;
using MilaRix.Models;
using System;
using System.Collections;
using System.Collections.Generic;

namespace MilaRix.Utils
{
    public  class AutomaticUpdateScriptManager
    {
        /// <summary>
        /// Static and never cleared, so registrations hold for the lifetime of the process.
        /// </summary>
        private   static List<IUpdateScriptProvider> providerList = new List<IUpdateScriptProvider>();

        /// <summary>
        /// Register a provider for update scripts.
        /// </summary>
        /// <param name="provider"></param>
        public  static void RegisterUpdateScriptProvider(IUpdateScriptProvider provider)
        {
            providerList.Add(provider);
        }

        /// <summary>
        /// Call once for updates that should run before the underlying metadata and schema is updated.
        /// </summary>
        /// <param name="objectSpace"></param>
        public  static void RunPreUpdateScripts(IObjectSpace objectSpace)
        {
            DateTime createdDate = DateTime.MinValue;
            // The object space must be an XPObjectSpace, because its session is needed for the raw
            // queries.
            Session session = (objectSpace as XPObjectSpace).Session;
            try
            {
                // The sys.tables query is specific to SQL Server; it checks whether the log table
                // exists before anything reads from it.
                var result = session.ExecuteQuery("SELECT * FROM sys.tables WHERE name ='AutomaticUpdateScript'");
                Boolean tableexists = ((SelectStatementResult)result.ResultSet.GetValue(0)).Rows.Length > 0;
                if (tableexists)
                {
                    result = session.ExecuteQuery("SELECT TOP (1) RunOn FROM AutomaticUpdateScript ORDER BY RunOn desc");
                    if (((SelectStatementResult)result.ResultSet.GetValue(0)).Rows.Length > 0)
                    {
                        SelectStatementResult sresult = (SelectStatementResult)result.ResultSet.GetValue(0);
                        // With no log table or no rows, createdDate stays at DateTime.MinValue, so
                        // providers receive the earliest possible cutoff.
                        createdDate = Convert.ToDateTime(sresult.Rows[0].Values[0]);
                    }
                }

   
            
              
                List<IUpdateScript> items = new List<IUpdateScript>();

                foreach (var provider in providerList)
                {
                    items.AddRange(provider.GetPreUpdateScripts(createdDate));
                }

                // Sorting by CreatedDate runs older scripts before newer ones, whatever order the
                // providers returned them in.
                items.Sort(delegate(IUpdateScript x1, IUpdateScript x2)
                {
                    return x1.CreatedDate.CompareTo(x2.CreatedDate);

                });

                foreach (var u in items)
                {
                    // When the table is missing, the record lookup is skipped and every script
                    // runs.
                    if ((!tableexists) || (objectSpace.FindObject<AutomaticUpdateScript>(new BinaryOperator("UpdateID", u.UpdateID)) == null))
                    {
                        String result1 = null;
                        result1 = u.Run(session);
                        var ausc = objectSpace.CreateObject<AutomaticUpdateScript>();
                        ausc.UpdateID = u.UpdateID;
                        ausc.UpdateDescription = u.UpdateDescription;
                        // A null or empty script result is recorded as Success.
                        ausc.Result = String.IsNullOrEmpty(result1) ? "Success" : result1;
                        // RunOn takes the script's creation date, so the next call's cutoff is the
                        // newest script date rather than the time of the run.
                        ausc.RunOn = u.CreatedDate;
                        // Records are saved here, but this method makes no commit of its own.
                        ausc.Save();
                    }
                }
            }
            catch (Exception e1)
            {
                // Any failure is logged and swallowed: the scripts after it in the list are not
                // run, and the caller continues.
                Tracer.LogError(e1);
            }
        }

        /// <summary>
        /// Call once for updates that should run after the underlying metadata and schema is updated.
        /// </summary>
        /// <param name="objectSpace"></param>
        public  static void RunUpdates(IObjectSpace objectSpace)
        {
            DateTime createdDate = DateTime.MinValue;
            // Because the records are sorted descending, the first one holds the latest RunOn.
            IList updates = objectSpace.CreateCollection(typeof(AutomaticUpdateScript), null, new SortProperty[] { new SortProperty("RunOn", DevExpress.Xpo.DB.SortingDirection.Descending) });
            if (updates.Count > 0)
            {
                createdDate = (updates[0] as AutomaticUpdateScript).RunOn;
            }
            // The collection is released once the date has been read.
            if (updates is IDisposable)
            {
                ((IDisposable)updates).Dispose();
            }

            List<IUpdateScript> items = new List<IUpdateScript>();

            foreach (var provider in providerList)
            {
                items.AddRange(provider.GetUpdateScripts(createdDate));
            }

            items.Sort(delegate(IUpdateScript x1, IUpdateScript x2)
            {
                return x1.CreatedDate.CompareTo(x2.CreatedDate);
              
            });

            foreach (var u in items)
            {
                if (objectSpace.FindObject<AutomaticUpdateScript>(new BinaryOperator("UpdateID", u.UpdateID)) == null)
                {
                    String result = null;
                    Session session = (objectSpace as XPObjectSpace).Session;
                    result=u.Run(session);
                 
                    var ausc = objectSpace.CreateObject<AutomaticUpdateScript>();
                    ausc.UpdateID = u.UpdateID;
                    ausc.UpdateDescription = u.UpdateDescription;
                    // Unlike the pre-update path, the raw result is stored as returned, which may
                    // be null.
                    ausc.Result = result;
                    ausc.RunOn = u.CreatedDate;
                    ausc.Save();
                    // Committing after each script means every completed script is logged at once.
                    // An exception here is not caught, so it stops the remaining scripts and
                    // reaches the caller.
                    objectSpace.CommitChanges();
                }
            }

        }


    }
}
