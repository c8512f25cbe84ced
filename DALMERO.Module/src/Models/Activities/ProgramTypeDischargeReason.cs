/*
 * Named lookup record that GenericPersonProgramType entries refer to through the
 * "GenericPerson-GenericPersonProgramTypeDischargeReason" association. The name is indexed and
 * shown in list and lookup views.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;  
using DevExpress.Xpo.DB;  
using DevExpress.Data.Filtering;  
using DevExpress.Persistent.Base;  
using DevExpress.Persistent.BaseImpl; 
using DALMERO.Module.Models.Clients;

namespace DALMERO.Module.Models.Activities
{
    public class ProgramTypeDischargeReason : BaseObject
    {
        public ProgramTypeDischargeReason(Session session) : base(session) { }

        [VisibleInListView(true)]
        [VisibleInLookupListView(true)]
        [Indexed]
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

        /// <summary>
        /// Every GenericPersonProgramType linked to this record. It is hidden from the detail view,
        /// so editing a record there shows only its name.
        /// </summary>
        [VisibleInDetailView(false)]
        [Association("GenericPerson-GenericPersonProgramTypeDischargeReason", typeof(GenericPersonProgramType))]
        public XPCollection<GenericPersonProgramType> GenericPersonProgramType
        {
            get
            {
                return GetCollection<GenericPersonProgramType>("GenericPersonProgramType");
            }
        }
    }

}
