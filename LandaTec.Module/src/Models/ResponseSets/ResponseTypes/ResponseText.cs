/*
 * Short-text response whose AnswerValue passes straight through to the inherited Answer. XPO's
 * Size attribute limits the mapped column to 1024 characters.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;

namespace LandaTec.Module.Models.ResponseSets.ResponseTypes
{
	public class ResponseText : Response
	{
		public ResponseText(Session session)
			: base(session)
		{
		}

		[Size(1024)]
		public string AnswerValue
		{
			get
			{
				return Answer;
			}
			set
			{
				Answer = value;
			}
		}
	}
}
