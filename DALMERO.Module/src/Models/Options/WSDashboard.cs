using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using MilaRix.Models;
using DALMERO.Module.Models.Stays;

namespace DALMERO.Module.Models.Options
{
    /// <summary>
    /// The shelter's figures, shown as one record; they are counted again when a stay has been
    /// saved since they were last read.
    /// </summary>
    public class WSDashboard : ApplicationOptions
    {
        public WSDashboard(Session session) : base(session) { }

        static bool statsOutdated = true;

        public static void UpdateMyStats()
        {
            statsOutdated = true;
        }

        public static WSDashboard GetInstance(Session session)
        {
            WSDashboard dashboard = ApplicationOptions.GetInstance<WSDashboard>(session);
            if (statsOutdated)
            {
                // Current stays are counted as the stay licence counts them.
                dashboard.CurrentStays = Convert.ToInt32(session.Evaluate(typeof(Stay), CriteriaOperator.Parse("Count()"),
                    CriteriaOperator.Parse("DischargeDate Is Null Or DischargeDate >= ?", DateTime.Today.AddHours(24))));
                dashboard.Save();
                session.CommitTransaction();
                statsOutdated = false;
            }
            return dashboard;
        }

        public int CurrentStays
        {
            get { return GetPropertyValue<int>("CurrentStays"); }
            set { SetPropertyValue<int>("CurrentStays", value); }
        }
    }
}
