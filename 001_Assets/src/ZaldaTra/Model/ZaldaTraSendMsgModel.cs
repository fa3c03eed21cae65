/*
 * Pairs a name with a string value, with no other behavior.
 */
namespace ZaldaTra
{
	public class ZaldaTraSendMsgModel
	{
		public ZaldaTraSendMsgModel ()
		{
		}

		public string name { set; get;}
		public string valueStr { set; get; }
	}
}
