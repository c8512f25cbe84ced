// Stand-in for the framework: the audit trail service; no audit is recorded here, only what the program calls.
using System;
using System.Collections.Generic;

namespace DevExpress.Persistent.AuditTrail
{
    public delegate void SaveAuditTrailDataEventHandler(object sender, SaveAuditTrailDataEventArgs e);

    public class SaveAuditTrailDataEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public class AuditTrailService
    {
        public static AuditTrailService Instance { get; } = new AuditTrailService();
        public List<Type> Settings { get; } = new List<Type>();
        public event SaveAuditTrailDataEventHandler SaveAuditTrailData;
        public void BeginObjectsAudit(DevExpress.Xpo.Session session, params object[] objects) { }
    }
}
