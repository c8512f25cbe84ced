/*
 * Check-box response that stores a boolean as the text in Answer and reads it back through
 * ChangeType.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using LandaTec.Module.Models.FieldSets;

namespace LandaTec.Module.Models.ResponseSets.ResponseTypes {
    public class ResponseBoolean : Response{
		public ResponseBoolean(Session session) : base(session) {}

        /// <summary>
        /// Besides the base check, a visible, required box must be true. Answer "False" passes the
        /// base check because it is non-empty, but fails here.
        /// </summary>
        public override bool Valid{
            get {
                bool valueResponseAttached = base.Valid;
                valueResponseAttached &= !Visible || AnswerValue || !FieldDetails.Required;
                return valueResponseAttached;
            }
        }
        public Boolean AnswerValue {
            get { return ChangeType<Boolean>(Answer); }
            set { SetText(value); }
        }
    }
}
