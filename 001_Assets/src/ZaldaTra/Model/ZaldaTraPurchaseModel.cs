/*
 * Holds purchase details, with seven strings and one int status, and serializes them into a flat
 * JSON object. ToJson writes every property in declaration order into a fresh StringBuilder via
 * JsonWriter and returns the text. Unlike the other int fields in these models, reservationStatus
 * is converted to text before it is written.
 */
using System.Text;
using UnityJson;
namespace ZaldaTra
{
	public class ZaldaTraPurchaseModel
	{
		public ZaldaTraPurchaseModel ()
		{
		}
		// NRQ Field
		/// <summary>
		/// 対象商品詳細ID(ItemID)
		/// </summary>
		public string productID { set; get; }
		/// <summary>
		/// ロケーション
		/// </summary>
		public string location { set; get; }
		/// <summary>
		/// 通貨名
		/// </summary>
		public string currency { set; get; }
		/// <summary>
		/// 金額
		/// </summary>
		public string price { set; get; }
		/// <summary>
		/// AP側オーダーID
		/// </summary>
		public string orderID { set; get; }
		/// <summary>
		/// CP側オーダーID
		/// </summary>
		public string cpID { set; get; }
		/// <summary>
		/// 予約ステータス
		/// </summary>
		public int reservationStatus { set; get; }
		/// <summary>
		/// 予約オーダーID
		/// </summary>
		public string reservationOrderID { set; get; }

		public string ToJson ()
		{
			StringBuilder builder = new StringBuilder ();
			var writer = new JsonWriter (builder);
			writer.WriteObjectStart ();
			writer.WritePropertyName ("productID");
			writer.Write (productID);
			writer.WritePropertyName ("location");
			writer.Write (location);
			writer.WritePropertyName ("currency");
			writer.Write (currency);
			writer.WritePropertyName ("price");
			writer.Write (price);
			writer.WritePropertyName ("orderID");
			writer.Write (orderID);
			writer.WritePropertyName ("cpID");
			writer.Write (cpID);
			writer.WritePropertyName ("reservationStatus");
			// Concatenating with string.Empty turns the int into its decimal text, so a status of
			// 2 is passed to the string Write overload as "2", not to the int overload.
			writer.Write (string.Empty + reservationStatus);
			writer.WritePropertyName ("reservationOrderID");
			writer.Write (reservationOrderID);
			writer.WriteObjectEnd ();
			return builder.ToString ();
		}
	}
}
