using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaFramework.Module.Models
{
    /// <summary>
    /// A program outside this one that the user can start from it.
    /// </summary>
    [DefaultProperty("Caption")]
    public class ExternalApplication : BaseObject
    {
        public ExternalApplication(Session session) : base(session) { }

        public string Caption
        {
            get { return GetPropertyValue<string>("Caption"); }
            set { SetPropertyValue<string>("Caption", value); }
        }
    }
}
