/*
 * Class-level attribute carrying a single Boolean, Allow, which is set by the constructor and can
 * be changed afterwards through the property backed by _Allow.
 */
using System;

namespace MilaRix.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class AllowBackupAttribute : Attribute
    {
        private Boolean _Allow;

        public AllowBackupAttribute(Boolean allow)
        {
            this.Allow = allow;
        }

        public Boolean Allow
        {
            get { return _Allow; }
            set { _Allow = value; }
        }


    }
}
