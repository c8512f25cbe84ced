using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaDuplicateObjectWin.Models
{
    /// <summary>
    /// Names a class and the properties whose equal values mark two of its objects as duplicates.
    /// </summary>
    public class DuplicateWatcher : BaseObject
    {
        public DuplicateWatcher(Session session) : base(session) { }

        public string ClassType
        {
            get { return GetPropertyValue<string>("ClassType"); }
            set { SetPropertyValue<string>("ClassType", value); }
        }

        /// <summary>
        /// The watched property names, each followed by a semicolon.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Properties
        {
            get { return GetPropertyValue<string>("Properties"); }
            set { SetPropertyValue<string>("Properties", value); }
        }

        public void AddProperty(string propertyName)
        {
            Properties += propertyName + ";";
        }
    }
}
