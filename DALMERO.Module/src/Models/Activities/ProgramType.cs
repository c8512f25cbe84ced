/*
 * Persists a program with a name, an account number and a rate, plus the staff assigned to it
 * through StaffProgramTypes link records. AdministrativeTime refers to a program through its
 * ProgramType property. The name is required and unique, and the account number and rate appear
 * only in the detail view.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Staffing;
using DevExpress.ExpressApp.Model;
using DevExpress.Xpo.Helpers;
using System.Collections.Generic; 
using System.ComponentModel;

namespace DALMERO.Module.Models.Activities
{
    [DefaultProperty("Name")]
    public class ProgramType : BaseObject
    {
        public ProgramType(Session session)
            : base(session)
        {
        }

        [Indexed]
        [RuleUniqueValue]
        [RuleRequiredField] 
        public string Name
        {
            get
            {
                return ((string)(GetPropertyValue("Name")));
            }
            set
            {
                SetPropertyValue<string>("Name", value);
            }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public string AccountNumber
        {
            get
            {
                return ((string)(GetPropertyValue("AccountNumber")));
            }
            set
            {
                SetPropertyValue<string>("AccountNumber", value);
            }
        }

        /// <summary>
        /// Reads 0 when nothing is stored, since Convert.ToDecimal maps null to 0. It is shown and
        /// edited with two decimals, so 7 displays as 7.00.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [ModelDefault("DisplayFormat", "n2")]
        [ModelDefault("EditMask", "n2")]
        public decimal Rate
        {
            get
            {
                return Convert.ToDecimal(GetPropertyValue("Rate"));
            }
            set
            {
                SetPropertyValue<decimal>("Rate", value);
            }
        }
        /// <summary>
        /// Staff read through each StaffProgramTypes record in StaffLinks. The alias names that
        /// protected property by string.
        /// </summary>
        [ManyToManyAlias("StaffLinks","Staff")]
        public XPManyToManyAliasList<Staff> Staff
        {
            get { return (XPManyToManyAliasList<Staff>)GetList<Staff>("Staff"); }
        }

        [Association("StaffProgramTypes-ProgramType", typeof(StaffProgramTypes))]
        protected IList<StaffProgramTypes> StaffLinks { get { return GetList<StaffProgramTypes>("StaffLinks"); } }
    }
}
