/*
 * Links one GenericPerson to one TypeOfVictimization in a persisted row, so a person can carry
 * several types through several rows. The association names must equal those on the collections of
 * GenericPerson and TypeOfVictimization.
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
    public class GP_TOV : DevExpress.Persistent.BaseImpl.BaseObject
    {
        /// <summary>
        /// The Session given here owns the row, and both referenced objects must come from that
        /// same Session.
        /// </summary>
        public GP_TOV(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        [Association("GP_TOV-GenericPerson")]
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

        [Association("GP_TOV-TypeOfVictimization")]
        public TypeOfVictimization TypeOfVictimization
        {
            get
            {
                return GetPropertyValue<TypeOfVictimization>("TypeOfVictimization");
            }
            set
            {
                // SetPropertyValue marks the row changed and lets XPO update the collection on the
                // TypeOfVictimization side.
                SetPropertyValue<TypeOfVictimization>("TypeOfVictimization", value);
            }
        }
    }

}
