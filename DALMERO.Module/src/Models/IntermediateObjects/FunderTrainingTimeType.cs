/*
 * Persists one pairing of a Funder with a TrainingTimeType, so a funder can be tied to several
 * training time types and a type to several funders. Both references are XPO associations matched
 * by name to members on those classes, which XPO keeps in step when a reference is set; creating
 * or deleting a record adds or removes exactly one pairing.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;

using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Activities;

namespace DALMERO.Module.Models.IntermediateObjects
{
    public class FunderTrainingTimeType : BaseObject
    {
        public FunderTrainingTimeType(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        [Association("FunderTrainingTimeType-Funder")]
        public Funder Funder
        {
            get
            {
                return GetPropertyValue<Funder>("Funder");
            }
            set
            {
                SetPropertyValue<Funder>("Funder", value);
            }
        }

        [Association("FunderTrainingTimeType-TrainingTimeType")]
        public TrainingTimeType TrainingTimeType
        {
            get
            {
                return GetPropertyValue<TrainingTimeType>("TrainingTimeType");
            }
            set
            {
                SetPropertyValue<TrainingTimeType>("TrainingTimeType", value);
            }
        }

    }
}
