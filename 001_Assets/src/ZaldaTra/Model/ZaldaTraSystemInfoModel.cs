namespace ZaldaTra
{
	/// <summary>
	/// Holds only language and country. Unlike most models here, it has no ToJson.
	/// </summary>
	public class ZaldaTraSystemInfoModel
	{
		public ZaldaTraSystemInfoModel ()
		{
		}
		// NRQ Field
		/// <summary>
		/// 言語情報
		/// </summary>
		public string language { set; get; }

		/// <summary>
		/// 国情報
		/// </summary>
		public string country { set; get; }
	}
}
