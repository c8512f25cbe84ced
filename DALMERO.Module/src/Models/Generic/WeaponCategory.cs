/*
 * Holds the named categories that Weapon.Category can point to. Because of DefaultProperty, XAF
 * displays each category by its name.
 */
namespace DALMERO.Module.Models.Generic {
    #region Using Directives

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
    public class WeaponCategory : BaseObject {

        string _Name;

        public WeaponCategory(Session session) : base(session) { }

        #region PROPERTIES

        #region BasicInfo


        /// <summary>
        /// Save-time validation rejects an empty name and any name another category already has, so
        /// each category name matches exactly one record. The index speeds queries on the name.
        /// </summary>
        [RuleRequiredField]
        [Indexed]
        [RuleUniqueValue]
        
        public string Name {
            get { return _Name; }
            // SetPropertyValue stores the value in _Name and raises a change notification, so XPO
            // marks the object as modified for the next commit.
            set { SetPropertyValue("Name", ref _Name, value); }
        }


        #endregion

        #endregion

        #region COLLECTIONS


        #endregion
    }
}
