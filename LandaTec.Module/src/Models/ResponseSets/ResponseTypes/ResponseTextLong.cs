/*
 * Long-text response whose AnswerValue passes through to Answer and is mapped with unlimited size.
 */
using DevExpress.Xpo;

namespace LandaTec.Module.Models.ResponseSets.ResponseTypes
{
	public class ResponseTextLong : Response
	{
		public ResponseTextLong(Session session)
			: base(session)
		{
		}

		[Size(SizeAttribute.Unlimited)]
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
