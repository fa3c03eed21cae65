/*
 * Bundles paging values (index, count) with item, recipient, present and token strings, and
 * serializes them into a single JSON object. ToJson writes the two int properties through the
 * writer's int overload and the five strings through its string overload. It returns the text
 * accumulated in a new StringBuilder.
 */
using System.Text;
using UnityJson;
namespace ZaldaTra
{
	public class ZaldaTraPresentModel
	{
		public ZaldaTraPresentModel ()
		{
		}
		// NRQ Field
		/// <summary>
		/// 開始インデックス
		/// </summary>
		public int index { set; get; }

		/// <summary>
		/// データ件数
		/// </summary>
		public int count { set; get; }
		/// <summary>
		/// アイテムキー
		/// </summary>
		public string itemId { set; get; }
		
		/// <summary>
		/// ユーザミッドのハッシュ化された値(プレゼント送信用)
		/// </summary>
		public string toMID { set; get; }
		
		/// <summary>
		/// プレゼントID(プレゼント送信用)
		/// </summary>
		public string presentId { set; get; }

		/// <summary>
		/// プレゼントIDリスト(プレゼント送信用)
		/// </summary>
		public string receivedPresentId { set; get; }

		/// <summary>
		/// ゲームトークン
		/// </summary>
		public string gameToken { set; get; }

		/// <summary>
		/// Output order is index, count, itemId, toMID, presentId, gameToken, then
		/// receivedPresentId. Following the writer calls, gameToken comes before receivedPresentId
		/// even though it is declared after it.
		/// </summary>
		public string ToJson ()
		{
			StringBuilder builder = new StringBuilder ();
			var writer = new JsonWriter (builder);
			writer.WriteObjectStart ();
			writer.WritePropertyName ("index");
			writer.Write (index);
			writer.WritePropertyName ("count");
			writer.Write (count);
			writer.WritePropertyName ("itemId");
			writer.Write (itemId);
			writer.WritePropertyName ("toMID");
			writer.Write (toMID);
			writer.WritePropertyName ("presentId");
			writer.Write (presentId);
			writer.WritePropertyName ("gameToken");
			writer.Write (gameToken);
			writer.WritePropertyName ("receivedPresentId");
			writer.Write (receivedPresentId);
			writer.WriteObjectEnd ();

			return builder.ToString ();
		}
	}
}
