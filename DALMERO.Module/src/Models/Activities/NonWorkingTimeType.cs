/*
 * Lookup record naming a reason, chosen through NonWorkingTime.Reason.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;  
using DevExpress.Data.Filtering;  
using DevExpress.Persistent.Base;  
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using System.ComponentModel; 

namespace DALMERO.Module.Models.Activities
{
    [DefaultProperty("Name")]
    public class NonWorkingTimeType : BaseObject
    {
        public NonWorkingTimeType(Session session) : base(session) { }

        /// <summary>
        /// Required, unique and indexed. As the default property, it is the text shown when a
        /// reason is picked.
        /// </summary>
        [RuleUniqueValue]
        [RuleRequiredField]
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
    }

}
