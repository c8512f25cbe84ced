/*
 * Links one Victimization to one VictimizationType per persisted row. The secondary meaning is
 * carried only by this class and its association names, so these rows stay apart from any other
 * relation between the same two classes that uses a different name.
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
    public class Victimization_SecondaryVictimizationType : DevExpress.Persistent.BaseImpl.BaseObject
    {
        /// <summary>
        /// The Session passed in decides which unit of work loads and saves the row.
        /// </summary>
        public Victimization_SecondaryVictimizationType(DevExpress.Xpo.Session session)
            : base(session)
        {

        }

        [Association("Victimization_SecondaryVictimizationType-Victimization")]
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

        /// <summary>
        /// The association name must match the collection on VictimizationType declared with the
        /// same name, or XPO cannot pair the two ends.
        /// </summary>
        [Association("Victimization_SecondaryVictimizationType-VictimizationType")]
        public VictimizationType VictimizationType
        {
            get
            {
                return GetPropertyValue<VictimizationType>("VictimizationType");
            }
            set
            {
                SetPropertyValue<VictimizationType>("VictimizationType", value);
            }
        }
    }
}
