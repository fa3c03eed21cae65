/*
 * Pairs a mid with a score string. ToJson writes them as a two-key JSON object through a new
 * JsonWriter and returns the text. The same keys are written per element by ZaldaTraRankingModel's
 * score array helper.
 */
using System.Text;
using UnityJson;
namespace ZaldaTra
{
	public class ZaldaTraScoreModel
	{
		public ZaldaTraScoreModel ()
		{
		}
		// NRQ Field
		/// <summary>
		/// ミッド
		/// </summary>
		
		public string mid { set; get; }
		/// <summary>
		/// スコア
		/// </summary>
		
		public string score { set; get; }

		public string ToJson ()
		{
			StringBuilder builder = new StringBuilder ();
			var writer = new JsonWriter (builder);
			writer.WriteObjectStart ();
			writer.WritePropertyName ("mid");
			writer.Write (mid);
			writer.WritePropertyName ("score");
			writer.Write (score);
			writer.WriteObjectEnd ();
			return builder.ToString ();
		}
	}
}
