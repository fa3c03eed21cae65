namespace ZaldaTra
{
	/// <summary>
	/// Holds call metadata and has no ToJson. registTime is a long. By their comments,
	/// gameObjectName and callbackName name the calling object and its callback.
	/// </summary>
	public class ZaldaTraRequestDataModel
	{
		public ZaldaTraRequestDataModel ()
		{

		}
		/// <summary>
		/// serviceId
		/// </summary>
		public string serviceId { set; get; }

		/// <summary>
		/// 呼び出し時間
		/// </summary>
		public long registTime { set; get; }

		/// <summary>
		/// トランザクションID
		/// </summary>
		public string transactionId { set; get; }

		/// <summary>
		/// コール元NodeオブジェクトName
		/// </summary>
		public string gameObjectName { set; get; }

		/// <summary>
		/// CallbackFunction Name
		/// </summary>
		public string callbackName	{ set; get; }

		/// <summary>
		/// Lineのsdk用 ChannelID
		/// </summary>
		public string lineChannelId {set; get;}

		/// <summary>
		/// Lineのsdk用　AppId
		/// </summary>
		public string lineAppId		{set; get;}

		/// <summary>
		/// 呼び出し時の言語設定(ja/en)
		/// </summary>
		public string language { set; get; }

		/// <summary>
		/// 呼び出し時の国設定
		/// </summary>
		public string country { set; get; }

		/// <summary>
		/// rpc replace ダイレクトコマンドで使用を利用する引数
		/// </summary>
		public string request {set; get;}
	}
}
