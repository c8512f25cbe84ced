/*
 * Links one GenericPerson to one ReferralSource in a persisted XPO row, so a person can record
 * several referral sources and a source can cover many persons. Each reference is an association
 * end, and its name must equal the one on the other class's collection.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.Validation;
using MilaRix;
using DALMERO.Module.Models.Generic;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp;
using DevExpress.Xpo.DB;
using DALMERO.Module.Models.Clients;
using DevExpress.ExpressApp.I18n;
using DevExpress.ExpressApp.Localization;


namespace DALMERO.Module.Models.IntermediateObjects
{
    public class GP_ReferralSource : DevExpress.Persistent.BaseImpl.BaseObject
    {
        public GP_ReferralSource(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        /// <summary>
        /// XPO runs this only after creating a new instance, not after loading one.
        /// </summary>
        public override void AfterConstruction()
        {

            base.AfterConstruction();
        }
        

        [Association("GP_ReferralSource-GenericPerson")]
        public GenericPerson GenericPerson
        {
            get
            {
                return GetPropertyValue<GenericPerson>("GenericPerson");
            }
            set
            {
                SetPropertyValue<GenericPerson>("GenericPerson", value);
            }
        }

        [Association("GP_ReferralSource-ReferralSource")]
        public ReferralSource ReferralSource
        {
            get
            {
                return GetPropertyValue<ReferralSource>("ReferralSource");
            }
            set
            {
                // Going through SetPropertyValue lets XPO mark the row dirty and update the
                // referral source's collection, and both changes are saved on the next commit of
                // the Session.
                SetPropertyValue<ReferralSource>("ReferralSource", value);
            }
        }
    }


}
