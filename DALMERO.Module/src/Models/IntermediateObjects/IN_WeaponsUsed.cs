/*
 * Links one Incident to one Weapon per persisted row, so an incident can list several weapons. Its
 * association names begin with IN_WeaponsUsed, which keeps these rows apart from the person and
 * victimization weapon links that also point to Weapon.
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
using DALMERO.Module.Models.Incidents;
using DALMERO.Module.Models.Staffing;
using DevExpress.ExpressApp.I18n;
using DevExpress.ExpressApp.Localization;


namespace DALMERO.Module.Models.IntermediateObjects
{
    public class IN_WeaponsUsed : DevExpress.Persistent.BaseImpl.BaseObject
    {
        public IN_WeaponsUsed(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        /// <summary>
        /// Called only for new rows, not for rows read from the database.
        /// </summary>
        public override void AfterConstruction()
        {

            base.AfterConstruction();
        }
        
        [Association("IN_WeaponsUsed-Incident")]
        public Incident Incident
        {
            get
            {
                return GetPropertyValue<Incident>("Incident");
            }
            set
            {
                SetPropertyValue<Incident>("Incident", value);
            }
        }

        /// <summary>
        /// Shares the association suffix WeaponsUsed with the person link but not the prefix, so
        /// the two map to different collections on Weapon.
        /// </summary>
        [Association("IN_WeaponsUsed-WeaponsUsed")]
        public Weapon Weapon
        {
            get
            {
                return GetPropertyValue<Weapon>("Weapon");
            }
            set
            {
                SetPropertyValue<Weapon>("Weapon", value);
            }
        }
    }
}
