/*
 * Persistent record whose only value is a reference to an AdditionalFields object, forming the
 * single-object end of the "AdditionalFields-Info" association.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Generic
{
    public class AdditionalFieldsInfo : BaseObject
    {
        public AdditionalFieldsInfo(Session session) : base(session) { }

        /// <summary>
        /// XPO pairs this reference with the collection end on AdditionalFields by the association
        /// name, so setting it also updates that collection.
        /// </summary>
        [Association("AdditionalFields-Info")]
        public AdditionalFields AdditionalFields
        {
            get { return GetPropertyValue<AdditionalFields>("AdditionalFields"); }
            set { SetPropertyValue<AdditionalFields>("AdditionalFields", value); }
        }
    }
}
