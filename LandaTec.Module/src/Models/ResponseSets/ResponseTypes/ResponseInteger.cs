/*
 * Whole-number response: AnswerValue parses Answer through ChangeType. Text such as "12.5" fails
 * to parse, is logged, and reads as 0.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using LandaTec.Module.Models.FieldSets;

namespace LandaTec.Module.Models.ResponseSets.ResponseTypes {
    public class ResponseInteger : Response{
		public ResponseInteger(Session session) : base(session) { }
        #region Properties
        public Int32 AnswerValue {
            get { return ChangeType<Int32>(Answer); }
            set { SetText(value); }
        }
        #endregion
    }
}
