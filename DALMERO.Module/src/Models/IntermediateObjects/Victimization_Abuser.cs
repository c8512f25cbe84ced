/*
 * Links one Victimization to one AllegedAbuser per persisted row, so a victimization can name
 * several alleged abusers and an abuser can appear in several victimizations. Both properties are
 * association ends whose names must match the collections on the other classes.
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
    public class Victimization_Abuser : DevExpress.Persistent.BaseImpl.BaseObject
    {
        /// <summary>
        /// Both referenced objects must belong to the same Session as this row.
        /// </summary>
        public Victimization_Abuser(DevExpress.Xpo.Session session)
            : base(session)
        {

        }

        [Association("Victimization_Abuser-Victimization")]
        public Victimization Victimization
        {
            get
            {
                return GetPropertyValue<Victimization>("Victimization");
            }
            set
            {
                SetPropertyValue<Victimization>("Victimization", value);
            }
        }

        [Association("Victimization_Abuser-AllegedAbuser")]
        public AllegedAbuser AllegedAbuser
        {
            get
            {
                // Returns null until set, and no rule here requires an abuser before saving.
                return GetPropertyValue<AllegedAbuser>("AllegedAbuser");
            }
            set
            {
                SetPropertyValue<AllegedAbuser>("AllegedAbuser", value);
            }
        }
    }
}
