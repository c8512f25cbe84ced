/*
 * Stores a named kind of volunteer time and links it many-to-many to Funder records. The link runs
 * through FunderVolunteerTimeType objects. FunderLinks holds those link objects, and the Funder
 * alias reads the Funder end of each link, so callers work with funders directly rather than with
 * the link rows.
 */
namespace DALMERO.Module.Models.Generic
{
    #region Using Directives
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.SqlClient;


    using DevExpress.Xpo.Helpers;
    using DevExpress.Data.Filtering;
    using DevExpress.Persistent.Base;
    using DevExpress.Persistent.Base.General;
    using DevExpress.Persistent.BaseImpl;
    using DevExpress.Persistent.Validation;
    using DevExpress.ExpressApp.Model;
    using DevExpress.Xpo;
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.ConditionalAppearance;
    using DevExpress.ExpressApp.Editors;
    using DevExpress.ExpressApp.Model.NodeGenerators;
    using DevExpress.Persistent.Base.Diagnostics;
    using DevExpress.Persistent.Base.ReportsV2;
    // ReSharper disable once RedundantUsingDirective
    using DevExpress.ExpressApp.Utils;

    using OmegaFramework.Module;
    using DALMERO.Module.Models.IntermediateObjects;
    #endregion

    [DefaultProperty("Name")]
    public class VolunteerTimeType : BaseObject
    {
        private string _Name;
        public VolunteerTimeType(Session session) : base(session) { }
        #region PROPERTIES
        /// <summary>
        /// A save passes validation only if the name is present and no other time type uses it. The
        /// index supports lookups by name.
        /// </summary>
        [RuleRequiredField]
        [Indexed]
        [RuleUniqueValue]
        
        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue("Name", ref _Name, value); }
        }
        #endregion

        #region ASSOCIATIONS
        /// <summary>
        /// This association name must match the one on the link class's opposite property, or XPO
        /// cannot pair the two ends.
        /// </summary>
        [Association("FunderVolunteerTimeType-VolunteerTimeType")]
        protected IList<FunderVolunteerTimeType> FunderLinks { get { return GetList<FunderVolunteerTimeType>("FunderLinks"); } } 

        [ManyToManyAlias("FunderLinks", "Funder")]
        public XPManyToManyAliasList<Funder> Funder { get { return GetList<Funder>("Funder"); } }

        #endregion
    }
}
