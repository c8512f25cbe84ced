/*
 * Date/time response: AnswerValue parses Answer through ChangeType, so empty or unparseable text
 * gives DateTime.MinValue. It writes through SetText with DateTime.ToString in the current
 * culture.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using LandaTec.Module.Models.FieldSets;

namespace LandaTec.Module.Models.ResponseSets.ResponseTypes {
    public class ResponseDateTime : Response {
        public ResponseDateTime(Session session) : base(session) {}

        public DateTime AnswerValue {
            get {  return ChangeType<DateTime>(Answer); }
            set { SetText(value); }
        }
    }
}
