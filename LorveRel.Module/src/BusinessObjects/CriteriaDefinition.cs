/*
 * Stores a named filter criterion as text, together with the business type that the criterion
 * filters. That type decides which properties the criteria editor offers and which query
 * definitions and results may be linked. The type is saved in the database as a string and is
 * exchanged in XML through its full name. Links to results go through ResultDefinitions link
 * objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using System.Xml.Serialization;

namespace LorveRel.Module.BusinessObjects {
    [ImageName("Action_Filter")]
    public class CriteriaDefinition : AnalyticsBaseObject {
        
        private string _Name;
        private string _Criteria;
        private Type _TargetObjectType;
        public CriteriaDefinition()
            : base()
        {
            
        }
        public CriteriaDefinition(Session session)
            : base(session)
        {
            
        }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            
        }
        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue<string>("Name", ref _Name, value); }
        }
        [Size(-1)]
        [CriteriaOptions("TargetObjectType")]
        [EditorAlias(DevExpress.ExpressApp.Editors.EditorAliases.PopupCriteriaPropertyEditor)]
        public string Criteria
        {
            get { return _Criteria; }
            set {
                SetPropertyValue<string>("Criteria", ref _Criteria, value);
            }
        }
        /// <summary>
        /// Excluded from XML because XmlSerializer cannot write a System.Type; TargetObjectTypeName
        /// carries it instead, and the converter stores it in the database as text.
        /// </summary>
        [XmlIgnore]
        [ValueConverter(typeof(DevExpress.ExpressApp.Utils.TypeToStringConverter))]
        public Type TargetObjectType
        {
            get { return _TargetObjectType; }
            set { SetPropertyValue<Type>("TargetObjectType", ref _TargetObjectType, value); }
        }

        [NonPersistent]
        [Browsable(false)]
        public string TargetObjectTypeName
        {
            get{
                if (TargetObjectType != null)
                    return TargetObjectType.FullName;
                return null;
            }
            set{
                // Null or empty input keeps the current type, so clearing the name never clears
                // TargetObjectType; for example, assigning "" leaves the type as it was.
                TargetObjectType = String.IsNullOrEmpty(value) ? TargetObjectType : ReflectionHelper.GetType(value);
            }
        }

        /// <summary>
        /// Only query definitions whose DataType equals this object's TargetObjectType are offered
        /// for linking.
        /// </summary>
        [Association("QueryDefinitions-Criteria", typeof(QueryDefinition)),DataSourceCriteria("'@This.TargetObjectType' = [DataType]")]
        [XmlIgnore]
        public XPCollection<QueryDefinition> QueryDefinitions { get { return GetCollection<QueryDefinition>("QueryDefinitions"); } }
        [XmlIgnore]
        [ManyToManyAlias("ResultLinks", "QueryResult")]
        [DataSourceCriteria("'@This.TargetObjectType' = [DataType]")]
        public DevExpress.Xpo.Helpers.XPManyToManyAliasList<QueryResult> QueryResult { get { return (DevExpress.Xpo.Helpers.XPManyToManyAliasList<QueryResult>)GetList<QueryResult>("QueryResult"); } }

        /// <summary>
        /// These are the link objects from which the QueryResult alias list reads its far ends.
        /// </summary>
        [Association("ResultDefinitions-CriteriaDefinition", typeof(ResultDefinitions))]
        [XmlIgnore]
        protected IList<ResultDefinitions> ResultLinks { get { return GetList<ResultDefinitions>("ResultLinks"); } }

    }
}
