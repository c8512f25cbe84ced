/*
 * Persistent log entry for one executed update script, written by AutomaticUpdateScriptManager
 * after each script it runs.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace MilaRix.Models
{
    public class AutomaticUpdateScript : BaseObject
    {
        public AutomaticUpdateScript(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
       
        private string _UpdateID;
        /// <summary>
        /// AutomaticUpdateScriptManager skips any script whose UpdateID already has a record, so
        /// each script needs its own distinct value.
        /// </summary>
        public string UpdateID
        {
            get { return _UpdateID; }
            set { SetPropertyValue("UpdateID", ref _UpdateID, value); }
        }
        
        private string _UpdateDescription;
        [Size(-1)]
        public string UpdateDescription
        {
            get { return _UpdateDescription; }
            set { SetPropertyValue("UpdateDescription", ref _UpdateDescription, value); }
        }

        private DateTime _RunOn;
        /// <summary>
        /// Holds the script's creation date, not the time it ran; the newest value becomes the
        /// cutoff passed to providers on the next update.
        /// </summary>
        public DateTime RunOn
        {
            get { return _RunOn; }
            set { SetPropertyValue("RunOn", ref _RunOn, value); }
        }

        private string _Result;
        /// <summary>
        /// Size(-1) leaves the text unbounded, so long script output is not cut off.
        /// </summary>
        [Size(-1)]
        public string Result
        {
            get { return _Result; }
            set { SetPropertyValue("Result", ref _Result, value); }
        }


    }
}
