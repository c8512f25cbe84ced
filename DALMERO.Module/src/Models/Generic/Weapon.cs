/*
 * Models a weapon that people, incidents and victimizations refer to, with an optional category.
 * Each many-to-many relationship goes through its own link class. A protected collection holds the
 * link objects, and a ManyToManyAlias list beside it returns the objects at the other end. The
 * attribute on that list names both the link collection and the property on the link.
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
    using DALMERO.Module.Models.Clients;
    using DALMERO.Module.Models.IntermediateObjects;
    using DALMERO.Module.Models.Incidents;
    #endregion

    [DefaultProperty("Name")]
    public class Weapon : BaseObject
    {
        #region initialize

        private WeaponCategory _Category;

        public Weapon(Session session) : base(session) { }
        #endregion
        #region PROPERTIES
        #region BasicInfo

        /// <summary>
        /// Unlike the other lookup types, this Name has no required or unique rule, so blank or
        /// repeated weapon names pass validation. Its value is kept in XPO's internal value store
        /// rather than in a backing field.
        /// </summary>
        [VisibleInLookupListView(true)]
        [VisibleInListView(true)]
        [Indexed]
        public string Name
        {
            get { return (string)GetPropertyValue("Name"); }
            set { SetPropertyValue("Name", value); }
        }
        /// <summary>
        /// Category is a plain one-way reference with no association. The three view attributes
        /// hide it from list, lookup and detail views, so users cannot set it from the default
        /// screens.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        public WeaponCategory Category
        {
            get { return _Category; }
            set { SetPropertyValue("Category", ref _Category, value); }
        }

        #endregion
        #endregion
        #region ASSOCIATIONS
        [Association("GP_WeaponsUsed-WeaponsUsed")]
        protected IList<GP_WeaponsUsed> Links { get { return GetList<GP_WeaponsUsed>("Links"); } }

        /// <summary>
        /// The second argument names the property on GP_WeaponsUsed that points to the person.
        /// Browsable(false) keeps this list out of the UI.
        /// </summary>
        [ManyToManyAlias("Links","GenericPerson")]
        [Browsable(false)]
        public XPManyToManyAliasList<GenericPerson> Person { get { return GetList<GenericPerson>("Person"); } }

        [Association("IN_WeaponsUsed-WeaponsUsed")]
        protected IList<IN_WeaponsUsed> IncidentLinks { get { return GetList<IN_WeaponsUsed>("IncidentLinks"); } }

        [ManyToManyAlias("IncidentLinks", "Incident")]
        [Browsable(false)]
        public XPManyToManyAliasList<Incident> Incident { get { return GetList<Incident>("Incident"); } }

        [Association("Victimization_WeaponsUsed-Weapon")]
        protected IList<Victimization_WeaponsUsed> VictimizationLinks { get { return GetList<Victimization_WeaponsUsed>("VictimizationLinks"); } }

        [ManyToManyAlias("VictimizationLinks", "Victimization")]
        public XPManyToManyAliasList<Victimization> Victimization { get { return GetList<Victimization>("Victimization"); } }

        #endregion
    }
}
