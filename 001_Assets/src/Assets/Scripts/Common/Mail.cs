/*
 * Holds one mail and the rewards it carries. Each reward is a GetKind code paired with the Count
 * value at the same index, and the mail may also carry an optional EP and medal bonus. CountReward
 * only adds up what the mail would give into counters the caller holds. AddReward credits
 * Preferences.InfoPlayer, records balances under a flow code picked from SendKind, and reports a
 * social event when the sender is a known friend. CheckExpired judges the mail's age from
 * RegistDate.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Mail {

	/// <summary>
	/// 送信種別
	/// </summary>
	public const int SendKindReceiveEpReturnable = 1;
	public const int SendKindReceiveEpUnreturnable = 2;
	public const int SendKindReceiveKey = 3;
	public const int SendKindRequestEp = 10;
	public const int SendKindRequestKey = 11;
	public const int SendKindBonusEpSend = 100;
	public const int SendKindBonusInviteEvery = 101;
	public const int SendKindBonusInviteReward = 102;
	public const int SendKindBonusReviewPost = 103;
	public const int SendKindBonusTimeLinePost = 104;
	public const int SendKindBonusLogin = 105;
	public const int SendKindBonusFriendInform = 106;
	public const int SendKindBonusRankingWholeReward = 107;
	public const int SendKindBonusRankingFriendReward = 108;
	public const int SendKindBonusCheckPointReward = 109;
	public const int SendKindBonusLevelUpReward = 110;
	public const int SendKindManagement = 199;
	// 報酬
	public const int GetKindNone = 0;
	public const int GetKindCrystal = 1;
	public const int GetKindMedal = 2;
	public const int GetKindEp = 3;
	public const int GetKindEnergy = 4;
	public const int GetKindRankingEnergy = 5;
	public const int GetKindKey = 6;
	public const int GetKindPaddle = 7;
	public const int GetKindBoost0 = 8;
	public const int GetKindBoost1 = 9;
	public const int GetKindBoost2 = 10;
	public const int GetKindBoost3 = 11;
	public const int GetKindBoost4 = 12;
	public const int GetKindBoost5 = 13;
	
	public const int GetKindCountMax = 3;
	
	// 有効期限。
	public const long limitSec = 60 * 60 * 24 * 300;

	public int MailId;					// メッセージID
	public int SenderId;				// フレンドID
	public int MessageNumber;			// メッセージ番号
	public int SendKind;				// 送信種別
	/// <summary>
	/// GetKind and Count are parallel lists: entry i of Count is the amount or index for entry i of
	/// GetKind. Count must have at least as many entries as GetKind, or the reward loops throw when
	/// indexing it.
	/// </summary>
	public List<int> GetKind;			// 受け取り種別
	public List<int> Count;				// 送信個数
	
	public int BonusGet;				// ボーナス有り or 無し
	public int BonusEp;					// 揃ったらボーナスEP
	public int BonusMedal;				// 揃ったらボーナスメダル個数
	
	public string Message;				// メッセージ文章
	public long ElapsedTime;			// 送信時間
	public long RegistDate;				// 登録時間
	public string SenderName;			// 送信者
	
	public bool Processed;				// 処理済み

	public Mail() {
	}

	//使用カウントアップ
	public void CountReward(ref int crystalCount, 
	                        ref int medalCount, 
	                        ref int energyPointCount, 
	                        ref int energyCount, 
	                        ref int energyRankingCount, 
	                        ref int areaKeyCount, 
	                        int[] paddleCount, 
	                        ref int boost0Count, 
	                        ref int boost1Count, 
	                        ref int boost2Count, 
	                        ref int boost3Count, 
	                        ref int boost4Count, 
	                        ref int boost5Count) {
		
		//受け取るタイプ別に処理(複数有り)
		for(int i = 0; i < GetKind.Count; i ++) {
			// Codes outside the listed cases match nothing and are skipped, because the switch has
			// no default.
			switch(GetKind[i]) {
			case GetKindNone:
				break;
			case GetKindCrystal:
				crystalCount += Count[i];
				break;
			case GetKindMedal:
				// Medals and EP get CommonController's receive bonus once per entry. For example,
				// GetKind [2,2], Count [5,3] and ReceiveBonusMedal 1 add (5+1)+(3+1)=10 to
				// medalCount.
				medalCount += (Count[i] + CommonController.ReceiveBonusMedal);
				break;
			case GetKindEp:
				energyPointCount += (Count[i] + CommonController.ReceiveBonusEnergyPoint);
				break;
			case GetKindEnergy:
				energyCount += Count[i];
				break;
			case GetKindRankingEnergy:
				energyRankingCount += Count[i];
				break;
			case GetKindKey:
				areaKeyCount += Count[i];
				break;
			case GetKindPaddle:
				// For paddles, Count[i] is used as an index into paddleCount rather than as an
				// amount, so each paddle entry adds exactly one. The index must lie inside the
				// array the caller passes.
				paddleCount[Count[i]] ++;
				break;
			case GetKindBoost0:
				boost0Count += Count[i];
				break;
			case GetKindBoost1:
				boost1Count += Count[i];
				break;
			case GetKindBoost2:
				boost2Count += Count[i];
				break;
			case GetKindBoost3:
				boost3Count += Count[i];
				break;
			case GetKindBoost4:
				boost4Count += Count[i];
				break;
			case GetKindBoost5:
				boost5Count += Count[i];
				break;
			}
		}
	}
	
	// 報酬配布
	public void AddReward() {
	
		//マネーフロー
		string moneyFlow = string.Empty;
		string moneySubflow = string.Empty;
		
		//マネーフローの記録
		switch(SendKind) {
		case SendKindReceiveEpReturnable:
			moneyFlow = "G012";
			moneySubflow = string.Empty;
			break;
		case SendKindReceiveEpUnreturnable:
			moneyFlow = "G012";
			moneySubflow = string.Empty;
			break;
		case SendKindRequestEp:
			moneyFlow = "G012";
			moneySubflow = string.Empty;
			break;
		case SendKindBonusEpSend:
			moneyFlow = "G012";
			moneySubflow = string.Empty;
			break;
		case SendKindBonusInviteEvery:
			moneyFlow = "G012";
			moneySubflow = string.Empty;
			break;
		case SendKindBonusInviteReward:
			moneyFlow = "G012";
			moneySubflow = string.Empty;
			break;
		case SendKindBonusTimeLinePost:
			moneyFlow = "G012";
			moneySubflow = string.Empty;
			break;
		case SendKindBonusLogin:
			moneyFlow = "G007";
			moneySubflow = string.Empty;
			break;
		case SendKindBonusFriendInform:
			moneyFlow = "G012";
			moneySubflow = string.Empty;
			break;
		case SendKindBonusRankingWholeReward:
			moneyFlow = "G014";
			moneySubflow = string.Empty;
			break;
		case SendKindBonusRankingFriendReward:
			moneyFlow = "G014";
			moneySubflow = string.Empty;
			break;
		case SendKindBonusCheckPointReward:
			moneyFlow = "G007";
			moneySubflow = string.Empty;
			break;
		case SendKindBonusLevelUpReward:
			moneyFlow = "G013";
			moneySubflow = string.Empty;
			break;
		case SendKindManagement:
			moneyFlow = "G017";
			moneySubflow = string.Empty;
			break;
		}
		
		// 受け取るタイプ別に処理(複数有り)
		for(int i = 0; i < GetKind.Count; i ++) {
			switch(GetKind[i]) {
			case GetKindNone:
				break;

			case GetKindCrystal:
				// Crystals and medals are each followed by CoinBalanceRegist and then the money
				// log, so the logged figures come after the change has been registered.
				Preferences.InfoPlayer.AddCrystal(Count[i]);
				Preferences.InfoPlayer.CoinBalanceRegist();
				Preferences.InfoPlayer.OutputGrowthyMoney(
					moneyFlow,
					moneySubflow
					);
				break;

			case GetKindMedal:
				Preferences.InfoPlayer.AddMedal(Count[i]);
				Preferences.InfoPlayer.CoinBalanceRegist();
				Preferences.InfoPlayer.OutputGrowthyMoney(
					moneyFlow,
					moneySubflow
					);
				break;

			case GetKindEp:
				// Each energy-type grant is wrapped between EnergyBalancePrepare and
				// EnergyBalanceRegist, with the add in the middle, before the money log is
				// written.
				Preferences.InfoPlayer.EnergyBalancePrepare();
				Preferences.InfoPlayer.AddEp(Count[i]);
				Preferences.InfoPlayer.EnergyBalanceRegist();
				Preferences.InfoPlayer.OutputGrowthyMoney(
					moneyFlow,
					moneySubflow
					);
				break;

			case GetKindEnergy:
				Preferences.InfoPlayer.EnergyBalancePrepare();
				Preferences.InfoPlayer.AddEnergy(Count[i]);
				Preferences.InfoPlayer.EnergyBalanceRegist();
				Preferences.InfoPlayer.OutputGrowthyMoney(
					moneyFlow,
					moneySubflow
					);
				break;

			case GetKindRankingEnergy:
				Preferences.InfoPlayer.EnergyBalancePrepare();
				Preferences.InfoPlayer.AddEnergyRanking(Count[i]);
				Preferences.InfoPlayer.EnergyBalanceRegist();
				Preferences.InfoPlayer.OutputGrowthyMoney(
					moneyFlow,
					moneySubflow
					);
				break;

			case GetKindKey:
				// Keys and paddles are credited without any balance registration or money log.
				Preferences.InfoPlayer.AddKey(Count[i]);
				break;

			case GetKindPaddle:
				Preferences.InfoPlayer.AddPaddle(Count[i]);
				break;

			case GetKindBoost0:
			case GetKindBoost1:
			case GetKindBoost2:
			case GetKindBoost3:
			case GetKindBoost4:
			case GetKindBoost5:
				// The boost slot is its offset from GetKindBoost0. For example, GetKindBoost3 (11)
				// minus 8 gives slot 3 and GetKindBoost5 gives slot 5.
				Preferences.InfoPlayer.AddBoostItem(GetKind[i] - GetKindBoost0, Count[i]);
				break;
			}
		}
		
		// ボーナス
		if(BonusGet != 0) {
			// EP
			Preferences.InfoPlayer.EnergyBalancePrepare();
			// Bonus EP and bonus medals go through the same prepare/register/log steps as ordinary
			// EP and medal rewards.
			Preferences.InfoPlayer.AddEp(BonusEp);
			Preferences.InfoPlayer.EnergyBalanceRegist();
			Preferences.InfoPlayer.OutputGrowthyMoney(
				moneyFlow,
				moneySubflow
				);
			// メダル
			Preferences.InfoPlayer.AddMedal(BonusMedal);
			Preferences.InfoPlayer.CoinBalanceRegist();
			Preferences.InfoPlayer.OutputGrowthyMoney(
				moneyFlow,
				moneySubflow
				);
			// ボーナス有無
			BonusGet = 0;
		}
		
		// ソーシャルイベント(メールを受け取ったとき)
		if (0 != SenderId && ServerAPIController.SACGameFriendIndex.ContainsKey(SenderId)) {
			ServerAPIController.GrowthySocial(
				// メールを受け取る
				"7",
				// 自分のline_mid
				Preferences.InfoPlayer.Get_LineMid(),
				"" + Preferences.InfoPlayer.GetClearedRound(),
				// 相手のline_mid(送り主)
				ServerAPIController.SACGameFriendIndex[SenderId].Get_LineMid(),
				// メール受け取り時間
				ServerAPIController.MakeGrowthyTimeNow()
				);
		}
	}

	//有効期限の確認
	public bool CheckExpired() {
		
		//日本標準時
		DateTime jstRegist;
		// The converted registration time is moved forward 9 hours before the 30-day window is
		// added. The result is then compared directly with the local DateTime.Now.
		jstRegist = CommonController.UnixTimeToDateTime(RegistDate);
		jstRegist += new TimeSpan(9, 0, 0);
		
		//30日後
		DateTime jstLimit = jstRegist;
		jstLimit += new TimeSpan(30, 0, 0, 0);
		
		//現在時刻
		DateTime jstNow = DateTime.Now;
		
		//時間確認
		Debug.Log("regist : " + jstRegist.ToString("MM/dd HH:mm"));
		Debug.Log("limit : " + jstLimit.ToString("MM/dd HH:mm"));
		Debug.Log("now : " + jstNow.ToString("MM/dd HH:mm"));
		
		// The method returns true only once the current time is strictly past registration plus 30
		// days. For example, a mail whose shifted registration time is 31 days back is expired,
		// and one 29 days back is not.
		return jstLimit < jstNow;
	}

	//デバッグ出力
	public void DebugPrint() {

		Debug.Log("MailId: " + MailId);
		Debug.Log("SenderId: " + SenderId);
		Debug.Log("MessageNumber: " + MessageNumber);
		Debug.Log("SendKind: " + SendKind);

		// 受け取るタイプ別に処理(複数有り)
		for (int i = 0; i < GetKind.Count; i ++) {
			// GetKind and Count are logged in separate loops, so lists of different lengths show
			// up as different numbers of lines.
			Debug.Log("GetKind[i]: " + GetKind[i]);
		}

		// 数
		for (int i = 0; i < Count.Count; i ++) {
			Debug.Log("Count[i]: " + Count[i]);
		}

		// ボーナス
		Debug.Log("BonusGet: " + BonusGet);
		Debug.Log("BonusEp: " + BonusEp);
		Debug.Log("BonusMedal: " + BonusMedal);

		// The value logged under the SendTime label is the ElapsedTime field.
		Debug.Log("SendTime: " + ElapsedTime);
		Debug.Log("SenderName: " + SenderName);
		Debug.Log("Processed: " + Processed);
	}
}
