/*
 * Builds the JSON request body for ranking calls. ToJson always writes the scalar fields. It
 * writes the three ArrayList properties and myProfile only when they are non-null. Each list is
 * first rendered into standalone JSON array text by a private helper, then passed to the outer
 * writer as a string value. Each helper casts every element to a specific model type, so the lists
 * must hold only that type.
 */
using System.Collections;
using System.Text;
using UnityJson;
namespace ZaldaTra
{
	public class ZaldaTraRankingModel
	{
		public ZaldaTraRankingModel ()
		{
		}
		// NRQ Field
		/// <summary>
		/// 要因IDのインデックス
		/// </summary>
		public int factor { set; get; }

		/// <summary>
		/// 開始インデックス
		/// </summary>
		public int index { set; get; }

		/// <summary>
		/// データ件数
		/// </summary>
		public int count { set; get; }
		/// <summary>
		/// ゲームトークン
		/// </summary>
		public string gameToken { set; get; }

		/// <summary>
		/// 前後のユーザーランキング獲得の有無
		/// </summary>
		public string isPrev { set; get; }

		/// <summary>
		/// スコア
		/// </summary>
		public string score { set; get; }

		/// <summary>
		/// リクエストID
		/// </summary>
		public string requestId { set; get; }

		/// <summary>
		/// 要因IDリスト
		/// </summary>
		public string factorList { set; get; }

		/// <summary>
		/// 複数件で取得されたフレンド情報
		/// </summary>
		public ArrayList friendes { set; get; }

		/// <summary>
		/// 複数件で取得されたスコア情報
		/// </summary>
		public ArrayList scores { set; get; }

		/// <summary>
		/// 要因一覧情報
		/// </summary>
		public ArrayList rankingDataWithFactor { set; get; }

		/// <summary>
		/// スコア送信時のみ指定可能(ZaldaTraProfileModelのjson)
		/// </summary>
		public string myProfile { set; get; }

		/// <summary>
		/// Fixed order: factor, index, count, gameToken, requestId and factorList, then any
		/// non-null optional blocks, then isPrev and score, which are always written last.
		/// </summary>
		public string ToJson ()
		{
			StringBuilder builder = new StringBuilder ();
			var writer = new JsonWriter (builder);
			writer.WriteObjectStart ();

			writer.WritePropertyName ("factor");
			writer.Write (factor);

			writer.WritePropertyName ("index");
			writer.Write (index);

			writer.WritePropertyName ("count");
			writer.Write (count);

			writer.WritePropertyName ("gameToken");
			writer.Write (gameToken);

			writer.WritePropertyName ("requestId");
			writer.Write (requestId);

			writer.WritePropertyName ("factorList");
			writer.Write (factorList);

			// Omitting the key entirely when the list is null means an empty ArrayList still
			// produces the key with "[]", while null produces no key.
			if (rankingDataWithFactor != null) {
				writer.WritePropertyName ("ReqScoreDataWithFactorTypeList");
				writer.Write (RankingDataToJsonString (rankingDataWithFactor));
			}

			if(friendes != null)
			{
				writer.WritePropertyName ("friendsList");
				writer.Write (FriendsListToJsonString (friendes));
			}

			if(scores != null)
			{
				writer.WritePropertyName ("ScoreWithId");
				writer.Write (ScoreArrayToJsonString (scores));
			}

			// myProfile is written as a plain string value, so any JSON it contains stays text
			// inside the outer object.
			if (myProfile != null) {
				writer.WritePropertyName ("myProfile");
				writer.Write (myProfile);
			}

			writer.WritePropertyName ("isPrev");
			writer.Write (isPrev);

			writer.WritePropertyName ("score");
			writer.Write (score);

			writer.WriteObjectEnd ();
			return builder.ToString ();
		}

		/// <summary>
		/// 配列を配列TOjsonにして返す。
		/// </summary>
		/// <returns>The to json string.</returns>
		/// <param name="rankingDataWithFactor">Factor.</param>
		private string RankingDataToJsonString (ArrayList rankingDataWithFactor)
		{
			// Uses its own writer and buffer, separate from ToJson's, and returns only the array
			// text.
			StringBuilder builder = new StringBuilder ();
			var writer = new JsonWriter (builder);
			
			writer.WriteArrayStart ();
			
			for (int i=0; i<rankingDataWithFactor.Count; i++) {
				writer.WriteObjectStart ();

				// An element of another type makes this cast throw InvalidCastException, and a
				// null element throws NullReferenceException on the next access. For example,
				// [{factor:1,factorType:0,score:"10"}] becomes an array with one object holding
				// those three keys.
				ZaldaTraRankingDataWithFactorModel model = (ZaldaTraRankingDataWithFactorModel)rankingDataWithFactor [i];
				writer.WritePropertyName ("factor");
				writer.Write (model.factor);
				
				writer.WritePropertyName ("factorType");
				writer.Write (model.factorType);
				
				writer.WritePropertyName ("score");
				writer.Write (model.score);
				
				writer.WriteObjectEnd ();
			}
			
			writer.WriteArrayEnd ();
			
			return builder.ToString ();
		}

		/// <summary>
		/// friend一覧を配列にして返す。
		/// </summary>
		/// <returns>The to json string.</returns>
		/// <param name="friends">Friends.</param>
		private string FriendsListToJsonString (ArrayList friends)
		{
			// Builds an array of objects with mid, displayName and pictureUrl for each friend.
			StringBuilder builder = new StringBuilder ();
			var writer = new JsonWriter (builder);
			
			writer.WriteArrayStart ();
			
			for (int i=0; i<friendes.Count; i++) {
				writer.WriteObjectStart ();
				
				// Elements are read from the friendes property, and each one must be a
				// ZaldaTraFriendModel or the cast throws.
				ZaldaTraFriendModel model = (ZaldaTraFriendModel)friendes [i];
				writer.WritePropertyName ("mid");
				writer.Write (model.mid);
				
				writer.WritePropertyName ("displayName");
				writer.Write (model.displayName);
				
				writer.WritePropertyName ("pictureUrl");
				writer.Write (model.pictureUrl);
				
				writer.WriteObjectEnd ();
			}
			
			writer.WriteArrayEnd ();
			
			return builder.ToString ();
		}

		/// <summary>
		/// スコアの配列ToJson
		/// </summary>
		/// <returns>The to json string.</returns>
		/// <param name="scores">Scores.</param>
		private string ScoreArrayToJsonString (ArrayList scores)
		{
			// Produces an array with one {mid, score} object per entry, with score kept as its
			// string value.
			StringBuilder builder = new StringBuilder ();
			var writer = new JsonWriter (builder);
			
			writer.WriteArrayStart ();
			
			for (int i=0; i<scores.Count; i++) {
				writer.WriteObjectStart ();
				
				// Each entry must be a ZaldaTraScoreModel, and any other type makes the cast
				// throw.
				ZaldaTraScoreModel model = (ZaldaTraScoreModel)scores [i];
				writer.WritePropertyName ("mid");
				writer.Write (model.mid);
				
				writer.WritePropertyName ("score");
				writer.Write (model.score);

				writer.WriteObjectEnd ();
			}
			
			writer.WriteArrayEnd ();
			
			return builder.ToString ();
		}
	}
}
