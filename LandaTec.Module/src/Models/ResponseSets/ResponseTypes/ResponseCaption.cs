/*
 * Caption response whose setter stores text in Answer, while its getter always returns null, so
 * AnswerValue does not read back what was written.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace LandaTec.Module.Models.ResponseSets.ResponseTypes {
    public class ResponseCaption : Response {
        public ResponseCaption(Session session) : base(session) { }

        public string AnswerValue {
            get { return null; }
            set { SetText(value); }
        }

    }
	
}
