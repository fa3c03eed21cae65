/*
 * Receives the result of a call: identifiers, status and command codes, a parsed JSONNode message
 * and a cache flag.
 */
namespace ZaldaTra
{
	public class ZaldaTraResponseModel
	{
		public ZaldaTraResponseModel ()
		{
		}

		public string serviceId { set; get; }
		public string transactionId { set; get; }
		public int status { set; get; }
		public int command { set; get; }
		public UnityJson.JSONNode RstMsg { set; get; }
		public bool isCache { set; get; }
	}
}
