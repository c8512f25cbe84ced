/*
 * Named lookup record that GenericPersonProgramType entries refer to through the
 * "GenericPerson-GenericPersonProgramTypeStatus" association. The name is indexed and shown in
 * list and lookup views.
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
    public class ProgramTypeStatus : BaseObject
    { 
        public ProgramTypeStatus(Session session) : base(session) { }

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
        /// Every GenericPersonProgramType linked to this status. It is hidden from the detail view,
        /// so editing a status shows only its name.
        /// </summary>
        [VisibleInDetailView(false)]
        [Association("GenericPerson-GenericPersonProgramTypeStatus", typeof(GenericPersonProgramType))]
        public XPCollection<GenericPersonProgramType> GenericPersonProgramType
        {
            get
            {
                return GetCollection<GenericPersonProgramType>("GenericPersonProgramType");
            }
        }
    }

}
