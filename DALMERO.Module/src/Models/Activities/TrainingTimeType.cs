/*
 * Persistent lookup record naming one kind of training time, linked many-to-many to Funder records
 * through FunderTrainingTimeType link objects. The protected FunderLinks collection holds the
 * association itself, and the public Funder list is an alias that exposes the Funder member of
 * each link, so callers work with funders directly.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using System.Collections.Generic;
using MilaRix.Enumerations;
using System.ComponentModel;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.ConditionalAppearance;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.IntermediateObjects;
using DevExpress.Xpo.Helpers;

namespace DALMERO.Module.Models.Activities
{
    [DefaultProperty("Name")]
    public class TrainingTimeType : BaseObject
    {
        public TrainingTimeType(Session session)
            : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        /// <summary>
        /// RuleUniqueValue makes validation reject a second record with the same Name, and
        /// DefaultProperty shows records by this name in lookups.
        /// </summary>
        [Indexed]
        [RuleUniqueValue()]
        public string Name
        {
            get { return _Name; }
            // Passing the backing field lets XPO compare old and new values and raise change
            // notification.
            set { SetPropertyValue<string>("Name", ref _Name, value); }
        }
        string _Name; 

        /// <summary>
        /// Funding agency that pays for this type of time.
        /// </summary>
        [DevExpress.Xpo.Association("FunderTrainingTimeType-TrainingTimeType", typeof(FunderTrainingTimeType))]
        protected IList<FunderTrainingTimeType> FunderLinks
        {
            get
            {
                return GetList<FunderTrainingTimeType>("FunderLinks");
            }
        }

        [DevExpress.Xpo.ManyToManyAlias("FunderLinks", "Funder")]
        public XPManyToManyAliasList<Funder> Funder
        {
            get
            {
                // The cast holds because the ManyToManyAlias attribute makes XPO build an alias
                // list for this name.
                return (XPManyToManyAliasList<Funder>)GetList<Funder>("Funder");
            }
        }
    }
} 
