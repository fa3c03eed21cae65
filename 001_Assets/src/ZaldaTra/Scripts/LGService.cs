using UnityEngine;
using System;

namespace ZaldaTra
{
	/// <summary>
	/// Service id strings. Each is compared with the "serviceId" field of the JSON handed back to
	/// ZaldaTraBehavior, so a value must match what the native side sends, character for character.
	/// </summary>
	public class LGService
	{
		public const String version = "0.4.7";

		//Test
		public const String LGTest = "LGTest";

		//Game state
		public const String onGameStart = "onGameStart";
		/// <summary>
		/// These ids arrive through reverseCallbackProcessFromCore and are sent to the
		/// ZaldaTraBehavior action of the same name.
		/// </summary>
		public const String onGamePause = "onGamePause";
		public const String onGameResume = "onGameResume";
		public const String onGameRestart = "onGameRestart";
		public const String onGameExit = "onGameExit";

		public const String onNoticeResult = "onNoticeResult";

		// 20150608 최초 결제창 호출시 결제창 리턴 callback 항목 추가
		public const String onInAppBillingResult = "onInAppBillingResult";
		//SELSALIO Core
		/** LGCore Init Services */
		public const String init = "init";
	
		public const String addListener = "addListener";

		/** Authentication Services */
		public const String login = "login";
		public const String loginWithoutView = "loginWithoutView";
		public const String leadLineLogin = "leadLineLogin";
		public const String deleteAuthInfo = "deleteAuthInfo";
		public const String showNotice = "showNotice";
		public const String getNotice = "getNotice";		// 20150420: Get notice by api
		public const String setLANLanguageCode = "setLANLanguageCode";

		/** Inapp Purchase Services */
		public const String setClientInfoToPush = "setClientInfoToPush";
		public const String getProductsInfo = "getProductsInfo";
		public const String getBillingReservationHttpReqParams = "getBillingReservationHttpReqParams";

		/** Core Common Services */
		public const String getGameToken = "getGameToken";

		/** Core Information Services */
		public const String getLGCoreInfo = "getLGCoreInfo";
		/// <summary>
		/// This id and every id below it are listed in isDuaCallbackService. Adding an id here does
		/// not add it to that list.
		/// </summary>
		public const String getUserDefaultInfo = "getUserDefaultInfo";

		/** Gamebase Api services */
		// for partner & LINE member: profile or friend
		public const String getAggregatedInfo = "getAggregatedInfo";

		// for all members
		public const String getMyProfile = "getMyProfile";
		public const String getMyFriends = "getMyFriends";
		public const String getMyGameFriends = "getMyGameFriends";
		public const String getProfiles = "getProfiles";

		// for promotion
		public const String getPresentMeta = "getPresentMeta";
		public const String getPendingCount = "getPendingCount";
		public const String getPendingList = "getPendingList";

		// for ranking
		public const String getRankingMeta = "getRankingMeta";
		public const String getMyScore = "getMyScore";
		public const String getRankingScoreList = "getRankingScoreList";
		public const String getPrevRankingScoreList = "getPrevRankingScoreList";
	}
}
