/*
 * Non-persistent dialog object that collects the settings for a new result column: a caption in
 * Name, the source property path in PropertyName and a Group flag. The QueryResult list controller
 * shows it in a popup and copies these three values into a QueryResultField.
 */
using System.Drawing;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using LorveRel.Module.BusinessObjects;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base.General;

namespace LorveRel.Module.Controllers
{
    [DomainComponent, NonPersistent]
    public class QueryResultFieldParams : BaseObject
    {
        public QueryResultFieldParams(Session session) : base(session) { }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue("Name", ref _Name, value); }
        }

        private string _PropertyName;
        /// <summary>
        /// Size(-1) leaves the property path unlimited in length.
        /// </summary>
        [Size(-1)]
        public string PropertyName
        {
            get { return _PropertyName; }
            set { SetPropertyValue("PropertyName", ref _PropertyName, value); }
        }

        private bool _Group;
        public bool Group
        {
            get { return _Group; }
            set { SetPropertyValue("Group", ref _Group, value); }
        }
    }
}
