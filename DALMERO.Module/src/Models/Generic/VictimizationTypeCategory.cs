/*
 * Defines a stored lookup record that holds one category name. XPO maps it to its own table, and
 * DefaultProperty makes XAF show the name wherever a record of this type is picked or displayed.
 * The name is checked on save and indexed, so queries by name run on an indexed column.
 */
namespace DALMERO.Module.Models.Generic
{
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
    using DALMERO.Module.Models.Clients;
    using DALMERO.Module.Models.IntermediateObjects;
    #endregion

    [DefaultProperty("Name")]
    public class VictimizationTypeCategory : BaseObject
    {

        private string _Name;



        /// <summary>
        /// XPO uses this constructor when it creates or loads the object in a session, and that
        /// session tracks and commits it.
        /// </summary>
        public VictimizationTypeCategory(Session session) : base(session) { }
        
        #region PROPERTIES
        #region BasicInfo

        /// <summary>
        /// A save fails validation if the name is empty, and the unique-value rule rejects a name
        /// that another category already uses.
        /// </summary>
        [RuleRequiredField("RequiredCategoryName", DefaultContexts.Save)]
        [RuleUniqueValue]
        [Indexed]
        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue("Name", ref _Name, value); }
        }




        #endregion
        #endregion
        #region COLLECTIONS
        #endregion
    }
}
