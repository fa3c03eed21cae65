namespace ZaldaTra
{
	/// <summary>
	/// All three values are plain strings; the constructor sets none of them.
	/// </summary>
	public class ZaldaTraFriendModel
	{
		public ZaldaTraFriendModel ()
		{
		}

		/// <summary>
		/// ミッド
		/// </summary>
		public string mid { set; get; }

		/// <summary>
		/// ユーザ名
		/// </summary>
		public string displayName { set; get; }

		/// <summary>
		/// ユーザ画像
		/// </summary>
		public string pictureUrl { set; get; }
	}
}
