/*
 * Persists a non-working time entry as an Activity subclass tagged with a NonWorkingTimeType
 * reason. Every save rebuilds Subject from the class caption and the reason. New records get a
 * fresh AdditionalFields object in the same session.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;  
using DevExpress.Xpo.DB;  
using DevExpress.Data.Filtering;  
using DevExpress.Persistent.Base;  
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Generic;
using System.ComponentModel;
using MilaRix.Attributes;
using DALMERO.Module.Models.Staffing; 

namespace DALMERO.Module.Models.Activities
{
    [VisibleInReports(true)]
    [DefaultProperty("Subject")]
    [AllowBackup(true)]
    [NavigationItem(false)]
    public class NonWorkingTime : Activity
    {
        public NonWorkingTime(Session session)
            : base(session)
        {

        }

        /// <summary>
        /// Subject is rewritten before the base save on every save, so it always follows the
        /// current reason.
        /// </summary>
        protected override void OnSaving()
        {
            Subject = GetSubject();
            base.OnSaving();
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            AdditionalFields=new AdditionalFields(Session);
        }

        
        /// <summary>
        /// Gives "&lt;class caption&gt; - &lt;reason&gt;". An unset reason formats as empty,
        /// leaving a trailing " - ".
        /// </summary>
        private string GetSubject()
        {
            return String.Format("{0} - {1}", DevExpress.ExpressApp.Utils.CaptionHelper.GetClassCaption(GetType().FullName), Reason);
        }

        public NonWorkingTimeType Reason
        {
            get
            {
                return (NonWorkingTimeType)GetPropertyValue("Reason");
            }
            set
            {
                SetPropertyValue<NonWorkingTimeType>("Reason", value);
            }
        }
    }

}
