/*
 * Persists a named "other" funding source as a standalone record with no associations. The name is
 * its only field, and it is indexed, required and unique.
 */
namespace DALMERO.Module.Models.HUDObjects {
    #region Using Directives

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



    #endregion

    public class FundingSourceOther : BaseObject {

        #region initialize


        #endregion

        #region PROPERTIES


        #region Other

        private string _Name;

        /// <summary>
        /// Rules valid Indexed 
        /// </summary>
        /// <value> Name</value>
        [Indexed]
        [RuleRequiredField]
        [RuleUniqueValue]
        public string Name {
            get { return _Name; }
            // Going through SetPropertyValue instead of assigning _Name directly raises the change
            // notification XPO needs to know the object is modified and must be saved.
            set { SetPropertyValue("Name", ref _Name, value); }
        }

        #endregion


        #endregion


        #region COLLECTIONS
        #endregion
        #region CONSTRUCTOR
        #endregion
        /// <summary>
        /// The session passed here is the one that loads, tracks and commits this object. XPO needs
        /// this constructor to rebuild stored rows as objects.
        /// </summary>
        public FundingSourceOther(Session session) : base(session) { }

    }
}
