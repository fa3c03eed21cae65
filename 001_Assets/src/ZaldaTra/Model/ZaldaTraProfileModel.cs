/*
 * Holds four profile strings and serializes them as a flat JSON object with the keys mid,
 * displayName, pictureUrl and statusMessage. Each ToJson call builds its own writer and buffer and
 * returns the finished text.
 */
using System.Text;
using UnityJson;
namespace ZaldaTra
{
	public class ZaldaTraProfileModel
	{
		public ZaldaTraProfileModel ()
		{
		}
		// NRQ Field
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
		/// <summary>
		/// ステータスメッセージ
		/// </summary>
		
		public string statusMessage { set; get; }

		/// <summary>
		/// Keys are written in the same order as the properties are declared.
		/// </summary>
		public string ToJson ()
		{
			StringBuilder builder = new StringBuilder ();
			var writer = new JsonWriter (builder);
			writer.WriteObjectStart ();
			writer.WritePropertyName ("mid");
			writer.Write (mid);
			writer.WritePropertyName ("displayName");
			writer.Write (displayName);
			writer.WritePropertyName ("pictureUrl");
			writer.Write (pictureUrl);
			writer.WritePropertyName ("statusMessage");
			writer.Write (statusMessage);
			writer.WriteObjectEnd ();
			return builder.ToString ();
		}
	}
}
