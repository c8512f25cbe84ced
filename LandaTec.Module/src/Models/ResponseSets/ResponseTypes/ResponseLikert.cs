/*
 * Likert response kept as an integer in Answer, read back through ChangeType, so empty or
 * unparseable text gives 0. This class does not check the value against
 * FieldLikert.NumberOfOptions.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Models.FieldSets.FieldTypes;

namespace LandaTec.Module.Models.ResponseSets.ResponseTypes {
    public class ResponseLikert : Response{
		public ResponseLikert(Session session) : base(session) { }
        #region Properties
        public Int32 AnswerValue {
            get { return ChangeType<Int32>(Answer); }
            set { SetText(value); }
        }
        #endregion
    }
}
