/*
 * Holds a factor index, a factor type code and a score string, and serializes them as one JSON
 * object. The same three keys are written per element by ZaldaTraRankingModel's array helper, so
 * both places must change together.
 */
using System.Text;
using UnityJson;
namespace ZaldaTra
{
	public class ZaldaTraRankingDataWithFactorModel
	{
		public ZaldaTraRankingDataWithFactorModel ()
		{
		}
		// NRQ Field
		/// <summary>
		/// 要因キーのindex番号
		/// </summary>
		public int factor { set; get; }
		/// <summary>
		/// 要因キーのタイプ(0 = アイテム, 1 = ステージID, 2 = 回次ID, 3 = そのほか)
		/// </summary>
		
		public int factorType { set; get; }
		/// <summary>
		/// スコア
		/// </summary>
		public string score { set; get; }

		public string ToJson ()
		{
			StringBuilder builder = new StringBuilder ();
			var writer = new JsonWriter (builder);
			writer.WriteObjectStart ();
			writer.WritePropertyName ("factor");
			writer.Write (factor);
			writer.WritePropertyName ("factorType");
			writer.Write (factorType);
			writer.WritePropertyName ("score");
			writer.Write (score);
			writer.WriteObjectEnd ();
			return builder.ToString ();
		}
	}
}
