/*
 * Decimal response: AnswerValue parses Answer through ChangeType, so null or unparseable text
 * gives 0. It writes the value's current-culture ToString through SetText.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using LandaTec.Module.Models.FieldSets;

namespace LandaTec.Module.Models.ResponseSets.ResponseTypes {
    public class ResponseDecimal : Response {
        public ResponseDecimal(Session session) : base(session) { }
        #region Properties
        public Decimal AnswerValue {
            get { return ChangeType<Decimal>(Answer); }
            set { SetText(value); }
        }
        #endregion
    }
}
