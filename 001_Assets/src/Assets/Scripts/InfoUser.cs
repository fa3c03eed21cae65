/*
 * Holds one player's saved profile and balances, stores every value in an encoded form, and keeps
 * energy, currency and experience inside their limits. Each private field is written only as
 * CommonController.EncodeValue output and read back through DecodeValue, so the rest of the class
 * works through the Get_/Set_ pairs rather than the fields. LoadFromJson fills the instance from a
 * parsed dictionary, and SaveToJson turns it back into a JSON string; both pass through
 * LimitCheck. Balance changes follow a fixed cycle. EnergyBalancePrepare or CoinBalanceRegist
 * records a difference, the change is applied, and OutputGrowthyMoney reports the difference to
 * ServerAPIController and resets it to zero.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Paddle, round, upgrade and boost arrays are sized 200, 1000, 3 and 30, and tutorials use 64.
/// These lengths are repeated as literal loop bounds in DebugPrint, LoadFromJson, LoadFromJson2,
/// SaveToJson, Copy and Clear, so resizing an array means changing every one of those loops to
/// match.
/// </summary>
public class InfoUser
{
    /// <summary>
    /// Encoded string that LoadFromJson sets only when the key is present, and that LoadMidFromJson
    /// sets alone. Its decoded value is passed as the second argument of every
    /// ServerAPIController.GrowthyMoney and GrowthyItem call in OutputGrowthyMoney.
    /// </summary>
    private string LineMid;

    private string Name;

    private string IconUrl;

    /// <summary>
    /// Read from the JSON key "MemberNo" on load and written back under that same key by
    /// SaveToJson.
    /// </summary>
    private int UserId;

    /// <summary>
    /// Total crystal count. LoadFromJson never reads it. It is set from ServerAPIController totals
    /// in CoinBalanceRegist and AddCrystal, and SaveToJson still writes it out.
    /// </summary>
    private int Crystal;

    private int Energy;

    private int EnergyRanking;

    private int EnergyPoint;

    private int Medal;

    private int Level;

    private int Exp;

    /// <summary>
    /// One entry per paddle number. A value above zero means the paddle is owned, and the count,
    /// capped at the paddle's LevelCapCount, picks that paddle's level ceiling in
    /// GetPaddleLevelMax.
    /// </summary>
    private int[] PaddleHave = new int[200];

    private int[] PaddleLevel = new int[200];

    private int[] PaddleExp = new int[200];

    private int PaddleEquipped;

    /// <summary>
    /// Indexed by upgradeType, and that same index selects CommonController.UpgradeDefine in
    /// GetUpgradeLevelMax and GetUpgradePrice.
    /// </summary>
    private int[] UpgradeLevel = new int[3];

    private int Area;

    private int AreaKey;

    private int Round;

    /// <summary>
    /// A nonzero entry marks a round as cleared. Both load methods force index 0 to 1, so
    /// CalculateClearedRound always gets past the first entry.
    /// </summary>
    private int[] RoundCleared = new int[1000];

    private int[] RoundGetStar = new int[1000];

    private long[] RoundHighScore = new long[1000];

    private int[] Achievement = new int[100];

    /// <summary>
    /// Per-kind stock counts, held at or below BoostItemSurplusMax (99) by AddBoostItem and
    /// LimitCheck. Neither method sets a lower bound.
    /// </summary>
    private int[] BoostItemSurplus = new int[30];

    private int[] BoostItemFree = new int[30];

    private int[] BoostItemEquipped = new int[30];

    private int RankingFiltered;

    /// <summary>
    /// Neither load method reads this value and SaveToJson does not write it, so it changes only
    /// through its setter, Copy or Clear.
    /// </summary>
    private long RankingHighScore;

    private long RankingHighScoreTotal;

    private int RankingGrade;

    private int FriendCount;

    private int NormalGachaCount;

    private int PremiumGachaCount;

    private int RankingStagePlayCount;

    private int TotalBlockVanishCount;

    private int TotalInvaderVanishCount;

    private int ContinueCount;

    private int TutorialLevel;

    private int[] TutorialPlayed = new int[64];

    private int RankingStageOpened;

    private int BoostItemOpened;

    /// <summary>
    /// Time left until the next energy unit, in the same units as the deltaTime passed to
    /// CheckRecoverEnergy and as CommonController.EnergyRecoverTime. A value of exactly 0 means the
    /// timer is idle and will restart on the next call below the cap.
    /// </summary>
    private float EnergyRecoveryRest;

    private float EnergyRankingRecoveryRest;

    private int LoginNewDay;

    private int LoginDayCount;

    private long LoginDate;

    /// <summary>
    /// Last paid and free balances taken from ServerAPIController in CoinBalanceRegist. The next
    /// call subtracts them from the new server figures to get the *Difference fields.
    /// </summary>
    private int CrystalPay;

    private int CrystalNoPay;

    private int MedalPay;

    private int MedalNoPay;

    /// <summary>
    /// Change in each currency balance since the last report. CoinBalanceRegist fills these fields,
    /// OutputGrowthyMoney sends them, and OutputGrowthyMoney then sets them back to zero.
    /// </summary>
    private int CrystalPayDifference;

    private int CrystalNoPayDifference;

    private int MedalPayDifference;

    private int MedalNoPayDifference;

    /// <summary>
    /// Holds minus the old value after EnergyBalancePrepare and the net change after
    /// EnergyBalanceRegist, until OutputGrowthyMoney clears it.
    /// </summary>
    private int EnergyDifference;

    private int EnergyRankingDifference;

    private int EnergyPointDifference;

    /// <summary>
    /// Encoded count of consecutive cleared rounds. Only CalculateClearedRound writes this field,
    /// so GetClearedRound returns a stale value until that method runs; Copy does not carry it and
    /// Clear does not reset it.
    /// </summary>
    private int ClearedRound;

    public const long ScoreMax = 99999999L;

    public const int CrystalMax = 9999;

    public const int MedalMax = 999999;

    public const int EnergyPointMax = 990;

    public const int BoostItemSurplusMax = 99;

    /// <summary>
    /// Matches the length of the three per-round arrays.
    /// </summary>
    public const int RoundMax = 1000;

    /// <summary>
    /// These public fields are stored plainly, without EncodeValue. Copy and Clear handle ScoreWork
    /// and IsFriend but not Timer.
    /// </summary>
    public long ScoreWork;

    public bool IsFriend;

    public int Timer;

    public const int RankingGradeKindCount = 6;

    public InfoUser()
	{
	}

    /// <summary>
    /// Each Get_/Set_ pair below follows this same shape. The setter stores EncodeValue of the
    /// input, and the getter returns DecodeValue of the stored form, so callers only ever see plain
    /// values.
    /// </summary>
    public string Get_LineMid()
	{
		return CommonController.DecodeValue(this.LineMid);
	}

    public void Set_LineMid(string value)
	{
		this.LineMid = CommonController.EncodeValue(value);
	}

    public string Get_Name()
	{
		return CommonController.DecodeValue(this.Name);
	}

    public void Set_Name(string value)
	{
		this.Name = CommonController.EncodeValue(value);
	}

    public string Get_IconUrl()
	{
		return CommonController.DecodeValue(this.IconUrl);
	}

    public void Set_IconUrl(string value)
	{
		this.IconUrl = CommonController.EncodeValue(value);
	}

    public int Get_UserId()
	{
		return CommonController.DecodeValue(this.UserId);
	}

    public void Set_UserId(int value)
	{
		this.UserId = CommonController.EncodeValue(value);
	}

    public int Get_Crystal()
	{
		return CommonController.DecodeValue(this.Crystal);
	}

    public void Set_Crystal(int value)
	{
		this.Crystal = CommonController.EncodeValue(value);
	}

    public int Get_Energy()
	{
		return CommonController.DecodeValue(this.Energy);
	}

    public void Set_Energy(int value)
	{
		this.Energy = CommonController.EncodeValue(value);
	}

    public int Get_EnergyRanking()
	{
		return CommonController.DecodeValue(this.EnergyRanking);
	}

    public void Set_EnergyRanking(int value)
	{
		this.EnergyRanking = CommonController.EncodeValue(value);
	}

    public int Get_EnergyPoint()
	{
		return CommonController.DecodeValue(this.EnergyPoint);
	}

    public void Set_EnergyPoint(int value)
	{
		this.EnergyPoint = CommonController.EncodeValue(value);
	}

    public int Get_Medal()
	{
		return CommonController.DecodeValue(this.Medal);
	}

    public void Set_Medal(int value)
	{
		this.Medal = CommonController.EncodeValue(value);
	}

    public int Get_Level()
	{
		return CommonController.DecodeValue(this.Level);
	}

    public void Set_Level(int value)
	{
		this.Level = CommonController.EncodeValue(value);
	}

    public int Get_Exp()
	{
		return CommonController.DecodeValue(this.Exp);
	}

    public void Set_Exp(int value)
	{
		this.Exp = CommonController.EncodeValue(value);
	}

    /// <summary>
    /// Indexed accessors do no bounds check, so a number outside the array length throws
    /// IndexOutOfRangeException.
    /// </summary>
    public int Get_PaddleHave(int number)
	{
		return CommonController.DecodeValue(this.PaddleHave[number]);
	}

    public void Set_PaddleHave(int number, int value)
	{
		this.PaddleHave[number] = CommonController.EncodeValue(value);
	}

    public int Get_PaddleLevel(int number)
	{
		return CommonController.DecodeValue(this.PaddleLevel[number]);
	}

    public void Set_PaddleLevel(int number, int value)
	{
		this.PaddleLevel[number] = CommonController.EncodeValue(value);
	}

    public int Get_PaddleExp(int number)
	{
		return CommonController.DecodeValue(this.PaddleExp[number]);
	}

    public void Set_PaddleExp(int number, int value)
	{
		this.PaddleExp[number] = CommonController.EncodeValue(value);
	}

    public int Get_PaddleEquipped()
	{
		return CommonController.DecodeValue(this.PaddleEquipped);
	}

    public void Set_PaddleEquipped(int value)
	{
		this.PaddleEquipped = CommonController.EncodeValue(value);
	}

    public int Get_UpgradeLevel(int number)
	{
		return CommonController.DecodeValue(this.UpgradeLevel[number]);
	}

    public void Set_UpgradeLevel(int number, int value)
	{
		this.UpgradeLevel[number] = CommonController.EncodeValue(value);
	}

    public int Get_Area()
	{
		return CommonController.DecodeValue(this.Area);
	}

    public void Set_Area(int value)
	{
		this.Area = CommonController.EncodeValue(value);
	}

    public int Get_AreaKey()
	{
		return CommonController.DecodeValue(this.AreaKey);
	}

    public void Set_AreaKey(int value)
	{
		this.AreaKey = CommonController.EncodeValue(value);
	}

    public int Get_Round()
	{
		return CommonController.DecodeValue(this.Round);
	}

    public void Set_Round(int value)
	{
		this.Round = CommonController.EncodeValue(value);
	}

    public int Get_RoundCleared(int number)
	{
		return CommonController.DecodeValue(this.RoundCleared[number]);
	}

    public void Set_RoundCleared(int number, int value)
	{
		this.RoundCleared[number] = CommonController.EncodeValue(value);
	}

    public int Get_RoundGetStar(int number)
	{
		return CommonController.DecodeValue(this.RoundGetStar[number]);
	}

    public void Set_RoundGetStar(int number, int value)
	{
		this.RoundGetStar[number] = CommonController.EncodeValue(value);
	}

    /// <summary>
    /// The long overloads of EncodeValue and DecodeValue keep the full 64-bit score range.
    /// </summary>
    public long Get_RoundHighScore(int number)
	{
		return CommonController.DecodeValue(this.RoundHighScore[number]);
	}

    public void Set_RoundHighScore(int number, long value)
	{
		this.RoundHighScore[number] = CommonController.EncodeValue(value);
	}

    public int Get_Achievement(int number)
	{
		return CommonController.DecodeValue(this.Achievement[number]);
	}

    public void Set_Achievement(int number, int value)
	{
		this.Achievement[number] = CommonController.EncodeValue(value);
	}

    public int Get_BoostItemSurplus(int number)
	{
		return CommonController.DecodeValue(this.BoostItemSurplus[number]);
	}

    public void Set_BoostItemSurplus(int number, int value)
	{
		this.BoostItemSurplus[number] = CommonController.EncodeValue(value);
	}

    public int Get_BoostItemFree(int number)
	{
		return CommonController.DecodeValue(this.BoostItemFree[number]);
	}

    public void Set_BoostItemFree(int number, int value)
	{
		this.BoostItemFree[number] = CommonController.EncodeValue(value);
	}

    public int Get_BoostItemEquipped(int number)
	{
		return CommonController.DecodeValue(this.BoostItemEquipped[number]);
	}

    public void Set_BoostItemEquipped(int number, int value)
	{
		this.BoostItemEquipped[number] = CommonController.EncodeValue(value);
	}

    public int Get_RankingFiltered()
	{
		return CommonController.DecodeValue(this.RankingFiltered);
	}

    public void Set_RankingFiltered(int value)
	{
		this.RankingFiltered = CommonController.EncodeValue(value);
	}

    public long Get_RankingHighScore()
	{
		return CommonController.DecodeValue(this.RankingHighScore);
	}

    public void Set_RankingHighScore(long value)
	{
		this.RankingHighScore = CommonController.EncodeValue(value);
	}

    public long Get_RankingHighScoreTotal()
	{
		return CommonController.DecodeValue(this.RankingHighScoreTotal);
	}

    public void Set_RankingHighScoreTotal(long value)
	{
		this.RankingHighScoreTotal = CommonController.EncodeValue(value);
	}

    public int Get_RankingGrade()
	{
		return CommonController.DecodeValue(this.RankingGrade);
	}

    public void Set_RankingGrade(int value)
	{
		this.RankingGrade = CommonController.EncodeValue(value);
	}

    public int Get_FriendCount()
	{
		return CommonController.DecodeValue(this.FriendCount);
	}

    public void Set_FriendCount(int value)
	{
		this.FriendCount = CommonController.EncodeValue(value);
	}

    public int Get_NormalGachaCount()
	{
		return CommonController.DecodeValue(this.NormalGachaCount);
	}

    public void Set_NormalGachaCount(int value)
	{
		this.NormalGachaCount = CommonController.EncodeValue(value);
	}

    public int Get_PremiumGachaCount()
	{
		return CommonController.DecodeValue(this.PremiumGachaCount);
	}

    public void Set_PremiumGachaCount(int value)
	{
		this.PremiumGachaCount = CommonController.EncodeValue(value);
	}

    public int Get_RankingStagePlayCount()
	{
		return CommonController.DecodeValue(this.RankingStagePlayCount);
	}

    public void Set_RankingStagePlayCount(int value)
	{
		this.RankingStagePlayCount = CommonController.EncodeValue(value);
	}

    public int Get_TotalBlockVanishCount()
	{
		return CommonController.DecodeValue(this.TotalBlockVanishCount);
	}

    public void Set_TotalBlockVanishCount(int value)
	{
		this.TotalBlockVanishCount = CommonController.EncodeValue(value);
	}

    public int Get_TotalInvaderVanishCount()
	{
		return CommonController.DecodeValue(this.TotalInvaderVanishCount);
	}

    public void Set_TotalInvaderVanishCount(int value)
	{
		this.TotalInvaderVanishCount = CommonController.EncodeValue(value);
	}

    public int Get_ContinueCount()
	{
		return CommonController.DecodeValue(this.ContinueCount);
	}

    public void Set_ContinueCount(int value)
	{
		this.ContinueCount = CommonController.EncodeValue(value);
	}

    public int Get_TutorialLevel()
	{
		return CommonController.DecodeValue(this.TutorialLevel);
	}

    public void Set_TutorialLevel(int value)
	{
		this.TutorialLevel = CommonController.EncodeValue(value);
	}

    public int Get_TutorialPlayed(int number)
	{
		return CommonController.DecodeValue(this.TutorialPlayed[number]);
	}

    public void Set_TutorialPlayed(int number, int value)
	{
		this.TutorialPlayed[number] = CommonController.EncodeValue(value);
	}

    public int Get_RankingStageOpened()
	{
		return CommonController.DecodeValue(this.RankingStageOpened);
	}

    public void Set_RankingStageOpened(int value)
	{
		this.RankingStageOpened = CommonController.EncodeValue(value);
	}

    public int Get_BoostItemOpened()
	{
		return CommonController.DecodeValue(this.BoostItemOpened);
	}

    public void Set_BoostItemOpened(int value)
	{
		this.BoostItemOpened = CommonController.EncodeValue(value);
	}

    /// <summary>
    /// Float overloads. The two recovery timers are the only float values stored in encoded form.
    /// </summary>
    public float Get_EnergyRecoveryRest()
	{
		return CommonController.DecodeValue(this.EnergyRecoveryRest);
	}

    public void Set_EnergyRecoveryRest(float value)
	{
		this.EnergyRecoveryRest = CommonController.EncodeValue(value);
	}

    public float Get_EnergyRankingRecoveryRest()
	{
		return CommonController.DecodeValue(this.EnergyRankingRecoveryRest);
	}

    public void Set_EnergyRankingRecoveryRest(float value)
	{
		this.EnergyRankingRecoveryRest = CommonController.EncodeValue(value);
	}

    public int Get_LoginNewDay()
	{
		return CommonController.DecodeValue(this.LoginNewDay);
	}

    public void Set_LoginNewDay(int value)
	{
		this.LoginNewDay = CommonController.EncodeValue(value);
	}

    public int Get_LoginDayCount()
	{
		return CommonController.DecodeValue(this.LoginDayCount);
	}

    public void Set_LoginDayCount(int value)
	{
		this.LoginDayCount = CommonController.EncodeValue(value);
	}

    public long Get_LoginDate()
	{
		return CommonController.DecodeValue(this.LoginDate);
	}

    public void Set_LoginDate(long value)
	{
		this.LoginDate = CommonController.EncodeValue(value);
	}

    public int Get_CrystalPay()
	{
		return CommonController.DecodeValue(this.CrystalPay);
	}

    public void Set_CrystalPay(int value)
	{
		this.CrystalPay = CommonController.EncodeValue(value);
	}

    public int Get_CrystalNoPay()
	{
		return CommonController.DecodeValue(this.CrystalNoPay);
	}

    public void Set_CrystalNoPay(int value)
	{
		this.CrystalNoPay = CommonController.EncodeValue(value);
	}

    public int Get_MedalPay()
	{
		return CommonController.DecodeValue(this.MedalPay);
	}

    public void Set_MedalPay(int value)
	{
		this.MedalPay = CommonController.EncodeValue(value);
	}

    public int Get_MedalNoPay()
	{
		return CommonController.DecodeValue(this.MedalNoPay);
	}

    public void Set_MedalNoPay(int value)
	{
		this.MedalNoPay = CommonController.EncodeValue(value);
	}

    public int Get_CrystalPayDifference()
	{
		return CommonController.DecodeValue(this.CrystalPayDifference);
	}

    public void Set_CrystalPayDifference(int value)
	{
		this.CrystalPayDifference = CommonController.EncodeValue(value);
	}

    public int Get_CrystalNoPayDifference()
	{
		return CommonController.DecodeValue(this.CrystalNoPayDifference);
	}

    public void Set_CrystalNoPayDifference(int value)
	{
		this.CrystalNoPayDifference = CommonController.EncodeValue(value);
	}

    public int Get_MedalPayDifference()
	{
		return CommonController.DecodeValue(this.MedalPayDifference);
	}

    public void Set_MedalPayDifference(int value)
	{
		this.MedalPayDifference = CommonController.EncodeValue(value);
	}

    public int Get_MedalNoPayDifference()
	{
		return CommonController.DecodeValue(this.MedalNoPayDifference);
	}

    public void Set_MedalNoPayDifference(int value)
	{
		this.MedalNoPayDifference = CommonController.EncodeValue(value);
	}

    public int Get_EnergyDifference()
	{
		return CommonController.DecodeValue(this.EnergyDifference);
	}

    public void Set_EnergyDifference(int value)
	{
		this.EnergyDifference = CommonController.EncodeValue(value);
	}

    public int Get_EnergyRankingDifference()
	{
		return CommonController.DecodeValue(this.EnergyRankingDifference);
	}

    public void Set_EnergyRankingDifference(int value)
	{
		this.EnergyRankingDifference = CommonController.EncodeValue(value);
	}

    public int Get_EnergyPointDifference()
	{
		return CommonController.DecodeValue(this.EnergyPointDifference);
	}

    public void Set_EnergyPointDifference(int value)
	{
		this.EnergyPointDifference = CommonController.EncodeValue(value);
	}

    /// <summary>
    /// Logs the stored encoded forms directly, without DecodeValue, so the printed numbers are not
    /// the values the getters return.
    /// </summary>
    public void DebugPrint()
	{
		Debug.Log("LineMid: " + this.LineMid);
		Debug.Log("Name: " + this.Name);
		Debug.Log("IconUrl: " + this.IconUrl);
		Debug.Log("UserId: " + this.UserId);
		Debug.Log("Crystal: " + this.Crystal);
		Debug.Log("Energy: " + this.Energy);
		Debug.Log("EnergyRanking: " + this.EnergyRanking);
		Debug.Log("EnergyPoint: " + this.EnergyPoint);
		Debug.Log("Medal: " + this.Medal);
		Debug.Log("Level: " + this.Level);
		Debug.Log("Exp: " + this.Exp);
		// Each array is gathered into one comma-separated line by repeated string concatenation
		// before it is logged. For the 1000-entry round arrays this builds many intermediate
		// strings.
		string text = "PaddleHave: ";
		for (int i = 0; i < 200; i++)
		{
			text = text + this.PaddleHave[i] + ", ";
		}
		Debug.Log(text);
		text = "PaddleLevel: ";
		for (int i = 0; i < 200; i++)
		{
			text = text + this.PaddleLevel[i] + ", ";
		}
		Debug.Log(text);
		text = "PaddleExp: ";
		for (int i = 0; i < 200; i++)
		{
			text = text + this.PaddleExp[i] + ", ";
		}
		Debug.Log(text);
		Debug.Log("PaddleEquipped: " + this.PaddleEquipped);
		text = "UpgradeLevel: ";
		for (int i = 0; i < 3; i++)
		{
			text = text + this.UpgradeLevel[i] + ", ";
		}
		Debug.Log(text);
		Debug.Log("Area: " + this.Area);
		Debug.Log("AreaKey: " + this.AreaKey);
		Debug.Log("Round: " + this.Round);
		text = "RoundCleared: ";
		for (int i = 0; i < 1000; i++)
		{
			text = text + this.RoundCleared[i] + ", ";
		}
		Debug.Log(text);
		text = "RoundGetStar: ";
		for (int i = 0; i < 1000; i++)
		{
			text = text + this.RoundGetStar[i] + ", ";
		}
		Debug.Log(text);
		text = "RoundHighScore: ";
		for (int i = 0; i < 1000; i++)
		{
			text = text + this.RoundHighScore[i] + ", ";
		}
		Debug.Log(text);
		text = "Achievement: ";
		for (int i = 0; i < 100; i++)
		{
			text = text + this.Achievement[i] + ", ";
		}
		Debug.Log(text);
		text = "BoostItemSurplus: ";
		for (int i = 0; i < 30; i++)
		{
			text = text + this.BoostItemSurplus[i] + ", ";
		}
		Debug.Log(text);
		text = "BoostItemFree: ";
		for (int i = 0; i < 30; i++)
		{
			text = text + this.BoostItemFree[i] + ", ";
		}
		Debug.Log(text);
		text = "BoostItemEquipped: ";
		for (int i = 0; i < 30; i++)
		{
			text = text + this.BoostItemEquipped[i] + ", ";
		}
		Debug.Log(text);
		Debug.Log("RankingFiltered: " + this.RankingFiltered);
		Debug.Log("RankingHighScore: " + this.RankingHighScore);
		Debug.Log("RankingHighScoreTotal: " + this.RankingHighScoreTotal);
		Debug.Log("RankingGrade: " + this.RankingGrade);
		Debug.Log("FriendCount: " + this.FriendCount);
		Debug.Log("NormalGachaCount: " + this.NormalGachaCount);
		Debug.Log("PremiumGachaCount: " + this.PremiumGachaCount);
		Debug.Log("RankingStagePlayCount: " + this.RankingStagePlayCount);
		Debug.Log("TotalBlockVanishCount: " + this.TotalBlockVanishCount);
		Debug.Log("TotalInvaderVanishCount: " + this.TotalInvaderVanishCount);
		Debug.Log("ContinueCount: " + this.ContinueCount);
		Debug.Log("TutorialLevel: " + this.TutorialLevel);
		text = "TutorialPlayed: ";
		for (int i = 0; i < 64; i++)
		{
			text = text + this.TutorialPlayed[i] + ", ";
		}
		Debug.Log(text);
		Debug.Log("RankingStageOpened: " + this.RankingStageOpened);
		Debug.Log("BoostItemOpened: " + this.BoostItemOpened);
		Debug.Log("EnergyRecoveryRest: " + this.EnergyRecoveryRest);
		Debug.Log("EnergyRankingRecoveryRest: " + this.EnergyRankingRecoveryRest);
		Debug.Log("LoginNewDay: " + this.LoginNewDay);
		Debug.Log("LoginDayCount: " + this.LoginDayCount);
		Debug.Log("LoginDate: " + this.LoginDate);
		Debug.Log("CrystalPay: " + this.CrystalPay);
		Debug.Log("CrystalNoPay: " + this.CrystalNoPay);
		Debug.Log("MedalPay: " + this.MedalPay);
		Debug.Log("MedalNoPay: " + this.MedalNoPay);
		Debug.Log("CrystalPayDifference: " + this.CrystalPayDifference);
		Debug.Log("CrystalNoPayDifference: " + this.CrystalNoPayDifference);
		Debug.Log("MedalPayDifference: " + this.MedalPayDifference);
		Debug.Log("MedalNoPayDifference: " + this.MedalNoPayDifference);
		Debug.Log("EnergyDifference: " + this.EnergyDifference);
		Debug.Log("EnergyRankingDifference: " + this.EnergyRankingDifference);
		Debug.Log("EnergyPointDifference: " + this.EnergyPointDifference);
	}

    /// <summary>
    /// Expects the dictionary that MiniJSON produces, where JSON integers arrive boxed as long.
    /// Every int field is therefore unboxed as long and then narrowed. A missing required key
    /// throws KeyNotFoundException, and a value of any other type throws InvalidCastException
    /// partway through, leaving the fields set before that point already changed. Crystal, Medal,
    /// RankingHighScore and RankingGrade are not read here.
    /// </summary>
    public void LoadFromJson(object data)
	{
		// A direct cast, so input that is not a Dictionary<string, object> throws immediately.
		Dictionary<string, object> dictionary = (Dictionary<string, object>)data;
		// The unboxing cast to long must come before the narrowing to int, because a boxed long
		// cannot be unboxed straight to int.
		this.Set_UserId((int)((long)dictionary["MemberNo"]));
		this.Set_Energy((int)((long)dictionary["Energy"]));
		this.Set_EnergyRanking((int)((long)dictionary["EnergyRanking"]));
		this.Set_EnergyPoint((int)((long)dictionary["EnergyPoint"]));
		this.Set_Level((int)((long)dictionary["Level"]));
		this.Set_Exp((int)((long)dictionary["Exp"]));
        // StringToIntArray writes plain numbers straight into the field array. The loop that
        // follows then passes each entry back through its setter so that the array ends up holding
        // encoded forms, and reading the array through a getter between these two steps would be
        // wrong.
        CommonController.StringToIntArray((string)dictionary["PaddleHave"], this.PaddleHave);
		for (int i = 0; i < 200; i++)
		{
			this.Set_PaddleHave(i, this.PaddleHave[i]);
		}
        CommonController.StringToIntArray((string)dictionary["PaddleLevel"], this.PaddleLevel);
		for (int i = 0; i < 200; i++)
		{
			this.Set_PaddleLevel(i, this.PaddleLevel[i]);
		}
        CommonController.StringToIntArray((string)dictionary["PaddleExp"], this.PaddleExp);
		for (int i = 0; i < 200; i++)
		{
			this.Set_PaddleExp(i, this.PaddleExp[i]);
		}
		this.Set_PaddleEquipped((int)((long)dictionary["PaddleEquipped"]));
        CommonController.StringToIntArray((string)dictionary["UpgradeLevel"], this.UpgradeLevel);
		for (int i = 0; i < 3; i++)
		{
			this.Set_UpgradeLevel(i, this.UpgradeLevel[i]);
		}
		this.Set_Area((int)((long)dictionary["Area"]));
		this.Set_AreaKey((int)((long)dictionary["AreaKey"]));
		this.Set_Round((int)((long)dictionary["Round"]));
		// A stored round of 0 is treated as unset and becomes round 1.
		if (this.Get_Round() == 0)
		{
			this.Set_Round(1);
		}
        CommonController.StringToIntArray((string)dictionary["RoundCleared"], this.RoundCleared);
		for (int i = 0; i < 1000; i++)
		{
			this.Set_RoundCleared(i, this.RoundCleared[i]);
		}
		// Runs after the loop so that it overrides whatever the data held for index 0.
		this.Set_RoundCleared(0, 1);
        CommonController.StringToIntArray((string)dictionary["RoundGetStar"], this.RoundGetStar);
		for (int i = 0; i < 1000; i++)
		{
			this.Set_RoundGetStar(i, this.RoundGetStar[i]);
		}
        // Round scores use the long parser and long setters, matching the long[] field.
        CommonController.StringToLongArray((string)dictionary["RoundHighScore"], this.RoundHighScore);
		for (int i = 0; i < 1000; i++)
		{
			this.Set_RoundHighScore(i, this.RoundHighScore[i]);
		}
        CommonController.StringToIntArray((string)dictionary["Achievement"], this.Achievement);
		for (int i = 0; i < 100; i++)
		{
			this.Set_Achievement(i, this.Achievement[i]);
		}
        CommonController.StringToIntArray((string)dictionary["BoostItemSurplus"], this.BoostItemSurplus);
		for (int i = 0; i < 30; i++)
		{
			this.Set_BoostItemSurplus(i, this.BoostItemSurplus[i]);
		}
        CommonController.StringToIntArray((string)dictionary["BoostItemFree"], this.BoostItemFree);
		for (int i = 0; i < 30; i++)
		{
			this.Set_BoostItemFree(i, this.BoostItemFree[i]);
		}
        CommonController.StringToIntArray((string)dictionary["BoostItemEquipped"], this.BoostItemEquipped);
		for (int i = 0; i < 30; i++)
		{
			this.Set_BoostItemEquipped(i, this.BoostItemEquipped[i]);
		}
		// The remaining scalar fields are required keys; only the block of ContainsKey checks
		// below is optional.
		this.Set_RankingFiltered((int)((long)dictionary["RankingFiltered"]));
		this.Set_RankingHighScoreTotal((long)dictionary["RankingHighScoreTotal"]);
		this.Set_FriendCount((int)((long)dictionary["FriendCount"]));
		this.Set_NormalGachaCount((int)((long)dictionary["NormalGachaCount"]));
		this.Set_PremiumGachaCount((int)((long)dictionary["PremiumGachaCount"]));
		this.Set_RankingStagePlayCount((int)((long)dictionary["RankingStagePlayCount"]));
		this.Set_TotalBlockVanishCount((int)((long)dictionary["TotalBlockVanishCount"]));
		this.Set_TotalInvaderVanishCount((int)((long)dictionary["TotalInvaderVanishCount"]));
		this.Set_ContinueCount((int)((long)dictionary["ContinueCount"]));
		this.Set_TutorialLevel((int)((long)dictionary["TutorialLevel"]));
        CommonController.StringToIntArray((string)dictionary["TutorialPlayed"], this.TutorialPlayed);
		for (int i = 0; i < 64; i++)
		{
			this.Set_TutorialPlayed(i, this.TutorialPlayed[i]);
		}
		this.Set_RankingStageOpened((int)((long)dictionary["RankingStageOpened"]));
		this.Set_BoostItemOpened((int)((long)dictionary["BoostItemOpened"]));
		// Profiles that lack these keys keep their previous values, for example the timers from an
		// earlier load or the zeroes from Clear.
		if (dictionary.ContainsKey("EnergyRecoveryRest"))
		{
			// The value must arrive as a JSON integer for the long unbox to succeed. It is then
			// widened implicitly to float for the setter.
			this.Set_EnergyRecoveryRest((long)dictionary["EnergyRecoveryRest"]);
		}
		if (dictionary.ContainsKey("EnergyRankingRecoveryRest"))
		{
			this.Set_EnergyRankingRecoveryRest((long)dictionary["EnergyRankingRecoveryRest"]);
		}
		if (dictionary.ContainsKey("LoginNewDay"))
		{
			this.Set_LoginNewDay((int)((long)dictionary["LoginNewDay"]));
		}
		if (dictionary.ContainsKey("LoginDayCount"))
		{
			this.Set_LoginDayCount((int)((long)dictionary["LoginDayCount"]));
		}
		if (dictionary.ContainsKey("LoginDate"))
		{
			this.Set_LoginDate((long)dictionary["LoginDate"]);
		}
		if (dictionary.ContainsKey("LineMid"))
		{
			this.Set_LineMid((string)dictionary["LineMid"]);
		}
		// Clamps the loaded values to their caps before any caller reads them.
		this.LimitCheck();
	}

    /// <summary>
    /// Follows the same steps and keys as LoadFromJson, with the same required and optional fields.
    /// </summary>
    public void LoadFromJson2(object data)
	{
		Dictionary<string, object> dictionary = (Dictionary<string, object>)data;
		this.Set_UserId((int)((long)dictionary["MemberNo"]));
		this.Set_Energy((int)((long)dictionary["Energy"]));
		this.Set_EnergyRanking((int)((long)dictionary["EnergyRanking"]));
		this.Set_EnergyPoint((int)((long)dictionary["EnergyPoint"]));
		this.Set_Level((int)((long)dictionary["Level"]));
		this.Set_Exp((int)((long)dictionary["Exp"]));
        CommonController.StringToIntArray((string)dictionary["PaddleHave"], this.PaddleHave);
		for (int i = 0; i < 200; i++)
		{
			this.Set_PaddleHave(i, this.PaddleHave[i]);
		}
        CommonController.StringToIntArray((string)dictionary["PaddleLevel"], this.PaddleLevel);
		for (int i = 0; i < 200; i++)
		{
			this.Set_PaddleLevel(i, this.PaddleLevel[i]);
		}
        CommonController.StringToIntArray((string)dictionary["PaddleExp"], this.PaddleExp);
		for (int i = 0; i < 200; i++)
		{
			this.Set_PaddleExp(i, this.PaddleExp[i]);
		}
		this.Set_PaddleEquipped((int)((long)dictionary["PaddleEquipped"]));
        CommonController.StringToIntArray((string)dictionary["UpgradeLevel"], this.UpgradeLevel);
		for (int i = 0; i < 3; i++)
		{
			this.Set_UpgradeLevel(i, this.UpgradeLevel[i]);
		}
		this.Set_Area((int)((long)dictionary["Area"]));
		this.Set_AreaKey((int)((long)dictionary["AreaKey"]));
		this.Set_Round((int)((long)dictionary["Round"]));
		if (this.Get_Round() == 0)
		{
			this.Set_Round(1);
		}
        CommonController.StringToIntArray((string)dictionary["RoundCleared"], this.RoundCleared);
		for (int i = 0; i < 1000; i++)
		{
			this.Set_RoundCleared(i, this.RoundCleared[i]);
		}
		this.Set_RoundCleared(0, 1);
        CommonController.StringToIntArray((string)dictionary["RoundGetStar"], this.RoundGetStar);
		for (int i = 0; i < 1000; i++)
		{
			this.Set_RoundGetStar(i, this.RoundGetStar[i]);
		}
        CommonController.StringToLongArray((string)dictionary["RoundHighScore"], this.RoundHighScore);
		for (int i = 0; i < 1000; i++)
		{
			this.Set_RoundHighScore(i, this.RoundHighScore[i]);
		}
        CommonController.StringToIntArray((string)dictionary["Achievement"], this.Achievement);
		for (int i = 0; i < 100; i++)
		{
			this.Set_Achievement(i, this.Achievement[i]);
		}
        CommonController.StringToIntArray((string)dictionary["BoostItemSurplus"], this.BoostItemSurplus);
		for (int i = 0; i < 30; i++)
		{
			this.Set_BoostItemSurplus(i, this.BoostItemSurplus[i]);
		}
        CommonController.StringToIntArray((string)dictionary["BoostItemFree"], this.BoostItemFree);
		for (int i = 0; i < 30; i++)
		{
			this.Set_BoostItemFree(i, this.BoostItemFree[i]);
		}
        CommonController.StringToIntArray((string)dictionary["BoostItemEquipped"], this.BoostItemEquipped);
		for (int i = 0; i < 30; i++)
		{
			this.Set_BoostItemEquipped(i, this.BoostItemEquipped[i]);
		}
		this.Set_RankingFiltered((int)((long)dictionary["RankingFiltered"]));
		this.Set_RankingHighScoreTotal((long)dictionary["RankingHighScoreTotal"]);
		this.Set_FriendCount((int)((long)dictionary["FriendCount"]));
		this.Set_NormalGachaCount((int)((long)dictionary["NormalGachaCount"]));
		this.Set_PremiumGachaCount((int)((long)dictionary["PremiumGachaCount"]));
		this.Set_RankingStagePlayCount((int)((long)dictionary["RankingStagePlayCount"]));
		this.Set_TotalBlockVanishCount((int)((long)dictionary["TotalBlockVanishCount"]));
		this.Set_TotalInvaderVanishCount((int)((long)dictionary["TotalInvaderVanishCount"]));
		this.Set_ContinueCount((int)((long)dictionary["ContinueCount"]));
		this.Set_TutorialLevel((int)((long)dictionary["TutorialLevel"]));
        CommonController.StringToIntArray((string)dictionary["TutorialPlayed"], this.TutorialPlayed);
		for (int i = 0; i < 64; i++)
		{
			this.Set_TutorialPlayed(i, this.TutorialPlayed[i]);
		}
		this.Set_RankingStageOpened((int)((long)dictionary["RankingStageOpened"]));
		this.Set_BoostItemOpened((int)((long)dictionary["BoostItemOpened"]));
		if (dictionary.ContainsKey("EnergyRecoveryRest"))
		{
			this.Set_EnergyRecoveryRest((long)dictionary["EnergyRecoveryRest"]);
		}
		if (dictionary.ContainsKey("EnergyRankingRecoveryRest"))
		{
			this.Set_EnergyRankingRecoveryRest((long)dictionary["EnergyRankingRecoveryRest"]);
		}
		if (dictionary.ContainsKey("LoginNewDay"))
		{
			this.Set_LoginNewDay((int)((long)dictionary["LoginNewDay"]));
		}
		if (dictionary.ContainsKey("LoginDayCount"))
		{
			this.Set_LoginDayCount((int)((long)dictionary["LoginDayCount"]));
		}
		if (dictionary.ContainsKey("LoginDate"))
		{
			this.Set_LoginDate((long)dictionary["LoginDate"]);
		}
		if (dictionary.ContainsKey("LineMid"))
		{
			this.Set_LineMid((string)dictionary["LineMid"]);
		}
		this.LimitCheck();
	}

    /// <summary>
    /// Updates only LineMid and leaves every other field untouched. The key is required here, so
    /// its absence throws KeyNotFoundException.
    /// </summary>
    public void LoadMidFromJson(object data)
	{
		Dictionary<string, object> dictionary = (Dictionary<string, object>)data;
		this.Set_LineMid((string)dictionary["LineMid"]);
	}

    /// <summary>
    /// Builds a plain dictionary of decoded values and serializes it with MiniJSON. The keys match
    /// those that LoadFromJson reads, plus Crystal and Medal.
    /// </summary>
    public string SaveToJson()
	{
		// Fresh plain arrays receive the decoded values, because the field arrays hold encoded
		// forms and must not be serialized directly.
		int[] array = new int[200];
		int[] array2 = new int[200];
		int[] array3 = new int[200];
		int[] array4 = new int[3];
		int[] array5 = new int[1000];
		int[] array6 = new int[1000];
		long[] array7 = new long[1000];
		int[] array8 = new int[100];
		int[] array9 = new int[30];
		int[] array10 = new int[30];
		int[] array11 = new int[30];
		int[] array12 = new int[64];
		// Clamping first means the saved JSON never holds an over-cap crystal, medal, energy point
		// or boost value.
		this.LimitCheck();
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary["MemberNo"] = this.Get_UserId();
		// Written out even though LoadFromJson does not read these two keys back.
		dictionary["Crystal"] = this.Get_Crystal();
		dictionary["Energy"] = this.Get_Energy();
		dictionary["EnergyRanking"] = this.Get_EnergyRanking();
		dictionary["EnergyPoint"] = this.Get_EnergyPoint();
		dictionary["Medal"] = this.Get_Medal();
		dictionary["Level"] = this.Get_Level();
		dictionary["Exp"] = this.Get_Exp();
		for (int i = 0; i < 200; i++)
		{
			array[i] = this.Get_PaddleHave(i);
		}
		dictionary["PaddleHave"] = array;
		for (int i = 0; i < 200; i++)
		{
			array2[i] = this.Get_PaddleLevel(i);
		}
		dictionary["PaddleLevel"] = array2;
		for (int i = 0; i < 200; i++)
		{
			array3[i] = this.Get_PaddleExp(i);
		}
		dictionary["PaddleExp"] = array3;
		dictionary["PaddleEquipped"] = this.Get_PaddleEquipped();
		for (int i = 0; i < 3; i++)
		{
			array4[i] = this.Get_UpgradeLevel(i);
		}
		dictionary["UpgradeLevel"] = array4;
		dictionary["Area"] = this.Get_Area();
		dictionary["AreaKey"] = this.Get_AreaKey();
		dictionary["Round"] = this.Get_Round();
		for (int i = 0; i < 1000; i++)
		{
			array5[i] = this.Get_RoundCleared(i);
		}
		dictionary["RoundCleared"] = array5;
		for (int i = 0; i < 1000; i++)
		{
			array6[i] = this.Get_RoundGetStar(i);
		}
		dictionary["RoundGetStar"] = array6;
		for (int i = 0; i < 1000; i++)
		{
			array7[i] = this.Get_RoundHighScore(i);
		}
		dictionary["RoundHighScore"] = array7;
		for (int i = 0; i < 100; i++)
		{
			array8[i] = this.Get_Achievement(i);
		}
		dictionary["Achievement"] = array8;
		for (int i = 0; i < 30; i++)
		{
			array9[i] = this.Get_BoostItemSurplus(i);
		}
		dictionary["BoostItemSurplus"] = array9;
		for (int i = 0; i < 30; i++)
		{
			array10[i] = this.Get_BoostItemFree(i);
		}
		dictionary["BoostItemFree"] = array10;
		for (int i = 0; i < 30; i++)
		{
			array11[i] = this.Get_BoostItemEquipped(i);
		}
		dictionary["BoostItemEquipped"] = array11;
		dictionary["RankingFiltered"] = this.Get_RankingFiltered();
		dictionary["RankingHighScoreTotal"] = this.Get_RankingHighScoreTotal();
		dictionary["FriendCount"] = this.Get_FriendCount();
		dictionary["NormalGachaCount"] = this.Get_NormalGachaCount();
		dictionary["PremiumGachaCount"] = this.Get_PremiumGachaCount();
		dictionary["RankingStagePlayCount"] = this.Get_RankingStagePlayCount();
		dictionary["TotalBlockVanishCount"] = this.Get_TotalBlockVanishCount();
		dictionary["TotalInvaderVanishCount"] = this.Get_TotalInvaderVanishCount();
		dictionary["ContinueCount"] = this.Get_ContinueCount();
		dictionary["TutorialLevel"] = this.Get_TutorialLevel();
		for (int i = 0; i < 64; i++)
		{
			array12[i] = this.Get_TutorialPlayed(i);
		}
		dictionary["TutorialPlayed"] = array12;
		dictionary["RankingStageOpened"] = this.Get_RankingStageOpened();
		dictionary["BoostItemOpened"] = this.Get_BoostItemOpened();
		// MiniJSON writes each int[] or long[] as a bracketed JSON array.
		string text = Json.Serialize(dictionary);
		// Turning every bracket into a double quote makes each array a quoted string. For example
		// [1,0,2] becomes "1,0,2", the string shape that LoadFromJson casts to and hands to
		// StringToIntArray. This is possible only because no string values are put in the
		// dictionary.
		text = text.Replace("[", "\"");
		return text.Replace("]", "\"");
	}

    /// <summary>
    /// Reads a long stored as text in PlayerPrefs. long.Parse throws if the stored text is not a
    /// number.
    /// </summary>
    public long GetLong(string key)
	{
		return long.Parse(PlayerPrefs.GetString(key));
	}

    public void SetLong(string key, long value)
	{
		// PlayerPrefs has no long setter, so the value is stored as its decimal text and parsed
		// back by GetLong.
		PlayerPrefs.SetString(key, string.Empty + value);
	}

    /// <summary>
    /// Copies the stored encoded forms field by field, without decoding them, so the copy decodes
    /// to the same values only under the same encoding. Array contents are copied element by
    /// element into this instance's own arrays rather than sharing references. ClearedRound and
    /// Timer are not copied.
    /// </summary>
    public void Copy(InfoUser source)
	{
		this.LineMid = source.LineMid;
		this.Name = source.Name;
		this.IconUrl = source.IconUrl;
		this.UserId = source.UserId;
		this.Crystal = source.Crystal;
		this.Energy = source.Energy;
		this.EnergyRanking = source.EnergyRanking;
		this.EnergyPoint = source.EnergyPoint;
		this.Medal = source.Medal;
		this.Level = source.Level;
		this.Exp = source.Exp;
		for (int i = 0; i < 200; i++)
		{
			this.PaddleHave[i] = source.PaddleHave[i];
			this.PaddleLevel[i] = source.PaddleLevel[i];
			this.PaddleExp[i] = source.PaddleExp[i];
		}
		this.PaddleEquipped = source.PaddleEquipped;
		for (int i = 0; i < 3; i++)
		{
			this.UpgradeLevel[i] = source.UpgradeLevel[i];
		}
		this.Area = source.Area;
		this.AreaKey = source.AreaKey;
		this.Round = source.Round;
		for (int i = 0; i < 1000; i++)
		{
			this.RoundCleared[i] = source.RoundCleared[i];
			this.RoundGetStar[i] = source.RoundGetStar[i];
			this.RoundHighScore[i] = source.RoundHighScore[i];
		}
		for (int i = 0; i < 100; i++)
		{
			this.Achievement[i] = source.Achievement[i];
		}
		for (int i = 0; i < 30; i++)
		{
			this.BoostItemSurplus[i] = source.BoostItemSurplus[i];
			this.BoostItemFree[i] = source.BoostItemFree[i];
			this.BoostItemEquipped[i] = source.BoostItemEquipped[i];
		}
		this.RankingFiltered = source.RankingFiltered;
		this.RankingHighScore = source.RankingHighScore;
		this.RankingHighScoreTotal = source.RankingHighScoreTotal;
		this.RankingGrade = source.RankingGrade;
		this.FriendCount = source.FriendCount;
		this.NormalGachaCount = source.NormalGachaCount;
		this.PremiumGachaCount = source.PremiumGachaCount;
		this.RankingStagePlayCount = source.RankingStagePlayCount;
		this.TotalBlockVanishCount = source.TotalBlockVanishCount;
		this.TotalInvaderVanishCount = source.TotalInvaderVanishCount;
		this.ContinueCount = source.ContinueCount;
		this.TutorialLevel = source.TutorialLevel;
		for (int i = 0; i < 64; i++)
		{
			this.TutorialPlayed[i] = source.TutorialPlayed[i];
		}
		this.RankingStageOpened = source.RankingStageOpened;
		this.BoostItemOpened = source.BoostItemOpened;
		this.EnergyRecoveryRest = source.EnergyRecoveryRest;
		this.EnergyRankingRecoveryRest = source.EnergyRankingRecoveryRest;
		this.LoginNewDay = source.LoginNewDay;
		this.LoginDayCount = source.LoginDayCount;
		this.LoginDate = source.LoginDate;
		this.CrystalPay = source.CrystalPay;
		this.CrystalNoPay = source.CrystalNoPay;
		this.MedalPay = source.MedalPay;
		this.MedalNoPay = source.MedalNoPay;
		this.CrystalPayDifference = source.CrystalPayDifference;
		this.CrystalNoPayDifference = source.CrystalNoPayDifference;
		this.MedalPayDifference = source.MedalPayDifference;
		this.MedalNoPayDifference = source.MedalNoPayDifference;
		this.EnergyDifference = source.EnergyDifference;
		this.EnergyRankingDifference = source.EnergyRankingDifference;
		this.EnergyPointDifference = source.EnergyPointDifference;
		// The public plain fields are copied as well, except for Timer.
		this.ScoreWork = source.ScoreWork;
		this.IsFriend = source.IsFriend;
	}

    /// <summary>
    /// Resets every field except ClearedRound and Timer by assigning zero or an empty string
    /// directly to the stored fields, without passing through EncodeValue.
    /// </summary>
    public void Clear()
	{
		this.LineMid = string.Empty;
		this.Name = string.Empty;
		this.IconUrl = string.Empty;
		this.UserId = 0;
		this.Crystal = 0;
		this.Energy = 0;
		this.EnergyRanking = 0;
		this.EnergyPoint = 0;
		this.Medal = 0;
		this.Level = 0;
		this.Exp = 0;
		for (int i = 0; i < 200; i++)
		{
			this.PaddleHave[i] = 0;
			this.PaddleLevel[i] = 0;
			this.PaddleExp[i] = 0;
		}
		this.PaddleEquipped = 0;
		for (int i = 0; i < 3; i++)
		{
			this.UpgradeLevel[i] = 0;
		}
		this.Area = 0;
		this.AreaKey = 0;
		this.Round = 0;
		for (int i = 0; i < 1000; i++)
		{
			this.RoundCleared[i] = 0;
			this.RoundGetStar[i] = 0;
			this.RoundHighScore[i] = 0L;
		}
		for (int i = 0; i < 100; i++)
		{
			this.Achievement[i] = 0;
		}
		for (int i = 0; i < 30; i++)
		{
			this.BoostItemSurplus[i] = 0;
			this.BoostItemFree[i] = 0;
			this.BoostItemEquipped[i] = 0;
		}
		this.RankingFiltered = 0;
		this.RankingHighScore = 0L;
		this.RankingHighScoreTotal = 0L;
		this.RankingGrade = 0;
		this.FriendCount = 0;
		this.NormalGachaCount = 0;
		this.PremiumGachaCount = 0;
		this.RankingStagePlayCount = 0;
		this.TotalBlockVanishCount = 0;
		this.TotalInvaderVanishCount = 0;
		this.ContinueCount = 0;
		this.TutorialLevel = 0;
		for (int i = 0; i < 64; i++)
		{
			this.TutorialPlayed[i] = 0;
		}
		this.RankingStageOpened = 0;
		this.BoostItemOpened = 0;
		this.EnergyRecoveryRest = 0f;
		this.EnergyRankingRecoveryRest = 0f;
		this.LoginNewDay = 0;
		this.LoginDayCount = 0;
		this.LoginDate = 0L;
		this.CrystalPay = 0;
		this.CrystalNoPay = 0;
		this.MedalPay = 0;
		this.MedalNoPay = 0;
		this.CrystalPayDifference = 0;
		this.CrystalNoPayDifference = 0;
		this.MedalPayDifference = 0;
		this.MedalNoPayDifference = 0;
		this.EnergyDifference = 0;
		this.EnergyRankingDifference = 0;
		this.EnergyPointDifference = 0;
		this.ScoreWork = 0L;
		this.IsFriend = false;
	}

    /// <summary>
    /// Applies upper caps only. Crystal, medal, energy point and each boost count are held to their
    /// constants, and energy is held to the second entry of the config tables. For example, a
    /// crystal count of 12000 becomes 9999, while negative values are left unchanged.
    /// </summary>
    public void LimitCheck()
	{
		if (this.Get_Crystal() > CrystalMax)
		{
			this.Set_Crystal(CrystalMax);
		}
		if (this.Get_Medal() > MedalMax)
		{
			this.Set_Medal(MedalMax);
		}
		if (this.Get_EnergyPoint() > EnergyPointMax)
		{
			this.Set_EnergyPoint(EnergyPointMax);
		}
		for (int i = 0; i < 30; i++)
		{
			if (this.Get_BoostItemSurplus(i) > BoostItemSurplusMax)
			{
				this.Set_BoostItemSurplus(i, BoostItemSurplusMax);
			}
		}
		// The energy caps come from CommonController tables. They are applied only once
		// CommonController.ConfigLoaded is set, and until then energy is not clamped here.
		if (CommonController.ConfigLoaded)
		{
			if (this.Get_Energy() > CommonController.EnergyMax[1])
			{
				this.Set_Energy(CommonController.EnergyMax[1]);
			}
			if (this.Get_EnergyRanking() > CommonController.EnergyRankingMax[1])
			{
				this.Set_EnergyRanking(CommonController.EnergyRankingMax[1]);
			}
		}
	}

    /// <summary>
    /// Syncs crystal and medal balances from ServerAPIController and records how much each paid and
    /// free balance moved since the previous sync. OutputGrowthyMoney later reports those
    /// differences.
    /// </summary>
    public void CoinBalanceRegist()
	{
		// Differences are computed only once a balance has been taken before. For example, a
		// stored CrystalPay of 100 and a server paid figure of 120 give a CrystalPayDifference of
		// 20.
		if (ServerAPIController.LineCoinBalanceGet)
		{
			this.Set_CrystalPayDifference(ServerAPIController.Get_LineCrystalPaid() - this.Get_CrystalPay());
			this.Set_CrystalNoPayDifference(ServerAPIController.Get_LineCrystalFree() - this.Get_CrystalNoPay());
			this.Set_MedalPayDifference(ServerAPIController.Get_LineMedalPaid() - this.Get_MedalPay());
			this.Set_MedalNoPayDifference(ServerAPIController.Get_LineMedalFree() - this.Get_MedalNoPay());
		}
		else
		{
			// On the first sync there is no earlier snapshot to compare against, so the
			// differences are set to zero and the flag is set so that later calls compute real
			// differences.
			this.Set_CrystalPayDifference(0);
			this.Set_CrystalNoPayDifference(0);
			this.Set_MedalPayDifference(0);
			this.Set_MedalNoPayDifference(0);
			ServerAPIController.LineCoinBalanceGet = true;
		}
		// The snapshot is updated after the differences are computed, because reversing the order
		// would make every difference zero.
		this.Set_CrystalPay(ServerAPIController.Get_LineCrystalPaid());
		this.Set_CrystalNoPay(ServerAPIController.Get_LineCrystalFree());
		this.Set_MedalPay(ServerAPIController.Get_LineMedalPaid());
		this.Set_MedalNoPay(ServerAPIController.Get_LineMedalFree());
		// The totals come straight from the server getters and are then clamped by LimitCheck.
		this.Set_Crystal(ServerAPIController.Get_LineCrystal());
		this.Set_Medal(ServerAPIController.Get_LineMedal());
		this.LimitCheck();
		Debug.Log(string.Concat(new object[]
		{
			"@@@@ Crystal/Medal Difference: ",
			this.Get_CrystalPayDifference(),
			"/",
			this.Get_CrystalNoPayDifference(),
			"/",
			this.Get_MedalPayDifference(),
			"/",
			this.Get_MedalNoPayDifference()
		}));
		Debug.Log(string.Concat(new object[]
		{
			"@@@@ Crystal/Medal Result: ",
			this.Get_CrystalPay(),
			"/",
			this.Get_CrystalNoPay(),
			"/",
			this.Get_MedalPay(),
			"/",
			this.Get_MedalNoPay()
		}));
		Debug.Log(string.Concat(new object[]
		{
			"@@@@ Crystal/Medal Amount: ",
			this.Get_Crystal(),
			"/",
			this.Get_Medal()
		}));
	}

    /// <summary>
    /// Stores the negative of each current energy value. EnergyBalanceRegist must run after the
    /// change, so that adding the new value leaves the net change.
    /// </summary>
    public void EnergyBalancePrepare()
	{
		this.Set_EnergyDifference(-this.Get_Energy());
		this.Set_EnergyRankingDifference(-this.Get_EnergyRanking());
		this.Set_EnergyPointDifference(-this.Get_EnergyPoint());
	}

    /// <summary>
    /// Completes the Prepare/Regist pair. For example, energy 3 before the change gives a
    /// difference of -3; after an increase to 5, adding 5 leaves a difference of 2. Calling this
    /// without Prepare adds onto whatever difference is already stored.
    /// </summary>
    public void EnergyBalanceRegist()
	{
		this.Set_EnergyDifference(this.Get_EnergyDifference() + this.Get_Energy());
		this.Set_EnergyRankingDifference(this.Get_EnergyRankingDifference() + this.Get_EnergyRanking());
		this.Set_EnergyPointDifference(this.Get_EnergyPointDifference() + this.Get_EnergyPoint());
		Debug.Log(string.Concat(new object[]
		{
			"@@@@ Energy Difference: ",
			this.Get_EnergyDifference(),
			"/",
			this.Get_EnergyRankingDifference(),
			"/",
			this.Get_EnergyPointDifference()
		}));
		Debug.Log(string.Concat(new object[]
		{
			"@@@@ Energy Result: ",
			this.Get_Energy(),
			"/",
			this.Get_EnergyRanking(),
			"/",
			this.Get_EnergyPoint()
		}));
	}

    /// <summary>
    /// Reports the pending differences through ServerAPIController.GrowthyMoney and then zeroes
    /// them all. Certain combinations of a spend and a gain are sent as fixed pairs of records that
    /// ignore the caller's reason. Otherwise one record is sent per balance that changed, tagged
    /// with the reason passed in.
    /// </summary>
    public void OutputGrowthyMoney(string reason, string description)
	{
		// Net crystal spend means the paid and free differences sum below zero, and the other
		// flags test medal gain, energy point spend, and energy or ranking energy gain in the same
		// way.
		bool flag = 0 > this.Get_CrystalPayDifference() + this.Get_CrystalNoPayDifference();
		bool flag2 = 0 > this.Get_MedalPayDifference() + this.Get_MedalNoPayDifference();
		bool flag3 = 0 < this.Get_MedalPayDifference() + this.Get_MedalNoPayDifference();
		bool flag4 = 0 > this.Get_EnergyPointDifference();
		bool flag5 = 0 < this.Get_EnergyDifference();
		bool flag6 = 0 < this.Get_EnergyRankingDifference();
		// The first branch whose conditions hold is the only one taken. In each combined branch,
		// reason is cleared to an empty string, which also keeps the item records at the end from
		// firing.
		if (flag && flag3)
		{
			reason = string.Empty;
			// The first GrowthyMoney argument tags the balance. Here "1" goes with the crystal
			// values and "2" with the medal values; further down, "3" goes with energy point
			// values and "4" with energy values, where the paid slots are sent as 0.
			ServerAPIController.GrowthyMoney("1", this.Get_LineMid(), string.Empty + this.GetClearedRound(), "U001", description, string.Empty, this.Get_CrystalPayDifference(), this.Get_CrystalNoPayDifference(), this.Get_CrystalPay(), this.Get_CrystalNoPay(), ServerAPIController.MakeGrowthyTimeNow());
			ServerAPIController.GrowthyMoney("2", this.Get_LineMid(), string.Empty + this.GetClearedRound(), "G002", description, string.Empty, this.Get_MedalPayDifference(), this.Get_MedalNoPayDifference(), this.Get_MedalPay(), this.Get_MedalNoPay(), ServerAPIController.MakeGrowthyTimeNow());
			ServerAPIController.GrowthySendProfile(true);
		}
		else if (flag && flag5)
		{
			reason = string.Empty;
			// The crystal record here uses a different fixed code from the first branch, and the
			// second record is sent under tag "4" with the plain energy difference and the energy
			// total.
			ServerAPIController.GrowthyMoney("1", this.Get_LineMid(), string.Empty + this.GetClearedRound(), "U003", description, string.Empty, this.Get_CrystalPayDifference(), this.Get_CrystalNoPayDifference(), this.Get_CrystalPay(), this.Get_CrystalNoPay(), ServerAPIController.MakeGrowthyTimeNow());
			ServerAPIController.GrowthyMoney("4", this.Get_LineMid(), string.Empty + this.GetClearedRound(), "G002", description, string.Empty, 0, this.Get_EnergyDifference(), 0, this.Get_Energy(), ServerAPIController.MakeGrowthyTimeNow());
			ServerAPIController.GrowthySendProfile(true);
		}
		else if (flag && flag6)
		{
			reason = string.Empty;
			ServerAPIController.GrowthyMoney("1", this.Get_LineMid(), string.Empty + this.GetClearedRound(), "U003", description, string.Empty, this.Get_CrystalPayDifference(), this.Get_CrystalNoPayDifference(), this.Get_CrystalPay(), this.Get_CrystalNoPay(), ServerAPIController.MakeGrowthyTimeNow());
			ServerAPIController.GrowthyMoney("4", this.Get_LineMid(), string.Empty + this.GetClearedRound(), "G002", description, string.Empty, 0, this.Get_EnergyDifference(), 0, this.Get_Energy(), ServerAPIController.MakeGrowthyTimeNow());
			ServerAPIController.GrowthySendProfile(true);
		}
		else if (flag4 && flag5)
		{
			reason = string.Empty;
			// When energy points are spent and energy is gained, the report is an energy point
			// record followed by an energy record.
			ServerAPIController.GrowthyMoney("3", this.Get_LineMid(), string.Empty + this.GetClearedRound(), "U003", description, string.Empty, 0, this.Get_EnergyPointDifference(), 0, this.Get_EnergyPoint(), ServerAPIController.MakeGrowthyTimeNow());
			ServerAPIController.GrowthyMoney("4", this.Get_LineMid(), string.Empty + this.GetClearedRound(), "G004", description, string.Empty, 0, this.Get_EnergyDifference(), 0, this.Get_Energy(), ServerAPIController.MakeGrowthyTimeNow());
			ServerAPIController.GrowthySendProfile(true);
		}
		else if (flag4 && flag6)
		{
			reason = string.Empty;
			ServerAPIController.GrowthyMoney("3", this.Get_LineMid(), string.Empty + this.GetClearedRound(), "U003", description, string.Empty, 0, this.Get_EnergyPointDifference(), 0, this.Get_EnergyPoint(), ServerAPIController.MakeGrowthyTimeNow());
			ServerAPIController.GrowthyMoney("4", this.Get_LineMid(), string.Empty + this.GetClearedRound(), "G004", description, string.Empty, 0, this.Get_EnergyDifference(), 0, this.Get_Energy(), ServerAPIController.MakeGrowthyTimeNow());
			ServerAPIController.GrowthySendProfile(true);
		}
		else
		{
			// Each of these checks stands alone, so a single call can send up to four records,
			// each followed by GrowthySendProfile. A ranking energy difference on its own sends
			// nothing from this block.
			if (this.Get_CrystalPayDifference() != 0 || this.Get_CrystalNoPayDifference() != 0)
			{
				ServerAPIController.GrowthyMoney("1", this.Get_LineMid(), string.Empty + this.GetClearedRound(), reason, description, string.Empty, this.Get_CrystalPayDifference(), this.Get_CrystalNoPayDifference(), this.Get_CrystalPay(), this.Get_CrystalNoPay(), ServerAPIController.MakeGrowthyTimeNow());
				ServerAPIController.GrowthySendProfile(true);
			}
			if (this.Get_MedalPayDifference() != 0 || this.Get_MedalNoPayDifference() != 0)
			{
				ServerAPIController.GrowthyMoney("2", this.Get_LineMid(), string.Empty + this.GetClearedRound(), reason, description, string.Empty, this.Get_MedalPayDifference(), this.Get_MedalNoPayDifference(), this.Get_MedalPay(), this.Get_MedalNoPay(), ServerAPIController.MakeGrowthyTimeNow());
				ServerAPIController.GrowthySendProfile(true);
			}
			if (this.Get_EnergyPointDifference() != 0)
			{
				ServerAPIController.GrowthyMoney("3", this.Get_LineMid(), string.Empty + this.GetClearedRound(), reason, description, string.Empty, 0, this.Get_EnergyPointDifference(), 0, this.Get_EnergyPoint(), ServerAPIController.MakeGrowthyTimeNow());
				ServerAPIController.GrowthySendProfile(true);
			}
			if (this.Get_EnergyDifference() != 0)
			{
				ServerAPIController.GrowthyMoney("4", this.Get_LineMid(), string.Empty + this.GetClearedRound(), reason, description, string.Empty, 0, this.Get_EnergyDifference(), 0, this.Get_Energy(), ServerAPIController.MakeGrowthyTimeNow());
				ServerAPIController.GrowthySendProfile(true);
			}
		}
		// Zeroing every difference, the ranking one included, means the next Prepare/Regist or
		// CoinBalanceRegist cycle starts from a clean delta.
		this.Set_CrystalPayDifference(0);
		this.Set_CrystalNoPayDifference(0);
		this.Set_MedalPayDifference(0);
		this.Set_MedalNoPayDifference(0);
		this.Set_EnergyPointDifference(0);
		this.Set_EnergyDifference(0);
		this.Set_EnergyRankingDifference(0);
		// These two item records are sent only when the caller's reason is one of these three
		// codes and the fallback branch kept it. They use the cleared round from
		// Preferences.InfoPlayer rather than from this instance.
		if (reason == "U006" || reason == "U008" || reason == "U009")
		{
			ServerAPIController.GrowthyItem("1", this.Get_LineMid(), string.Empty + Preferences.InfoPlayer.GetClearedRound(), description, "1", 1, string.Empty, ServerAPIController.MakeGrowthyTimeNow());
			ServerAPIController.GrowthyItem("1", this.Get_LineMid(), string.Empty + Preferences.InfoPlayer.GetClearedRound(), description, "1", -1, string.Empty, ServerAPIController.MakeGrowthyTimeNow());
		}
	}

    /// <summary>
    /// Returns the number of paddle definitions in the config, whether or not the player owns them.
    /// </summary>
    public int GetOpenedPaddleKindCountAll()
	{
		return CommonController.PaddleDefine.Count;
	}

    /// <summary>
    /// Counts owned paddle numbers by checking PaddleHave from index 0 through index
    /// PaddleDefine.Count.
    /// </summary>
    public int GetOpenedPaddleKindCountHave()
	{
		int num = 0;
		for (int i = 0; i <= this.GetOpenedPaddleKindCountAll(); i++)
		{
			if (this.Get_PaddleHave(i) > 0)
			{
				num++;
			}
		}
		return num;
	}

    /// <summary>
    /// Advances the energy recovery timer by deltaTime and grants one energy per elapsed
    /// EnergyRecoverTime, up to the first entry of the energy cap table (EnergyMax[0]). Purchases
    /// through AddEnergy are capped only at the higher second entry (EnergyMax[1]), so energy can
    /// sit above the recovery cap, and in that case no recovery runs.
    /// </summary>
    public void CheckRecoverEnergy(float deltaTime)
	{
		// While at or above the cap, the timer is held at 0 so that recovery starts with a full
		// interval once energy drops.
		if (this.Get_Energy() >= CommonController.EnergyMax[0])
		{
			this.Set_EnergyRecoveryRest(0f);
		}
		else
		{
			// A timer value of 0 is the idle marker, so the first call below the cap starts a full
			// interval.
			if (this.Get_EnergyRecoveryRest() == 0f)
			{
				this.Set_EnergyRecoveryRest(CommonController.EnergyRecoverTime);
			}
			this.Set_EnergyRecoveryRest(this.Get_EnergyRecoveryRest() - deltaTime);
			// The loop lets one large deltaTime grant several units. For example, with a recovery
			// time of 300, a timer of 10 and a deltaTime of 620, the timer goes to -610 and then
			// to -310, -10 and 290, which grants 3 energy unless the cap is reached first.
			while (this.Get_Energy() < CommonController.EnergyMax[0] && this.Get_EnergyRecoveryRest() <= 0f)
			{
				this.EnergyBalancePrepare();
				this.Set_Energy(this.Get_Energy() + 1);
				this.EnergyBalanceRegist();
				this.OutputGrowthyMoney("G019", string.Empty);
				// The interval is added to the remaining time rather than reset, so any overshoot
				// carries into the next unit.
				this.Set_EnergyRecoveryRest(this.Get_EnergyRecoveryRest() + CommonController.EnergyRecoverTime);
				if (this.Get_Energy() >= CommonController.EnergyMax[0])
				{
					this.Set_EnergyRecoveryRest(0f);
				}
			}
		}
	}

    /// <summary>
    /// Runs the same timer logic as CheckRecoverEnergy, but for ranking energy, its own cap table
    /// and its own recovery time. Each unit is still reported through OutputGrowthyMoney with the
    /// same reason code.
    /// </summary>
    public void CheckRecoverEnergyRanking(float deltaTime)
	{
		if (this.Get_EnergyRanking() >= CommonController.EnergyRankingMax[0])
		{
			this.Set_EnergyRankingRecoveryRest(0f);
		}
		else
		{
			if (this.Get_EnergyRankingRecoveryRest() == 0f)
			{
				this.Set_EnergyRankingRecoveryRest(CommonController.EnergyRankingRecoverTime);
			}
			this.Set_EnergyRankingRecoveryRest(this.Get_EnergyRankingRecoveryRest() - deltaTime);
			while (this.Get_EnergyRanking() < CommonController.EnergyRankingMax[0] && this.Get_EnergyRankingRecoveryRest() <= 0f)
			{
				this.EnergyBalancePrepare();
				this.Set_EnergyRanking(this.Get_EnergyRanking() + 1);
				this.EnergyBalanceRegist();
				this.OutputGrowthyMoney("G019", string.Empty);
				this.Set_EnergyRankingRecoveryRest(this.Get_EnergyRankingRecoveryRest() + CommonController.EnergyRankingRecoverTime);
				if (this.Get_EnergyRanking() >= CommonController.EnergyRankingMax[0])
				{
					this.Set_EnergyRankingRecoveryRest(0f);
				}
			}
		}
	}

    /// <summary>
    /// Changes the free crystal balance held by ServerAPIController and takes the displayed total
    /// back from it.
    /// </summary>
    public void AddCrystal(int add)
	{
		// The change is clamped so that the total stays between 0 and CrystalMax. For example, at
		// 9990 crystals an add of 50 becomes 9, and at 5 crystals an add of -20 becomes -5.
		int num = -this.Get_Crystal();
		int num2 = CrystalMax - this.Get_Crystal();
		if (add < num)
		{
			add = num;
		}
		if (add > num2)
		{
			add = num2;
		}
		// Only the free balance moves, and the server total is then recomputed as paid plus free
		// before this instance copies it.
		ServerAPIController.Set_LineCrystalFree(ServerAPIController.Get_LineCrystalFree() + add);
		ServerAPIController.Set_LineCrystal(ServerAPIController.Get_LineCrystalPaid() + ServerAPIController.Get_LineCrystalFree());
		this.Set_Crystal(ServerAPIController.Get_LineCrystal());
	}

    /// <summary>
    /// Works the same way as AddCrystal, using medal balances and MedalMax as the upper bound.
    /// </summary>
    public void AddMedal(int add)
	{
		int num = -this.Get_Medal();
		int num2 = MedalMax - this.Get_Medal();
		if (add < num)
		{
			add = num;
		}
		if (add > num2)
		{
			add = num2;
		}
		ServerAPIController.Set_LineMedalFree(ServerAPIController.Get_LineMedalFree() + add);
		ServerAPIController.Set_LineMedal(ServerAPIController.Get_LineMedalPaid() + ServerAPIController.Get_LineMedalFree());
		this.Set_Medal(ServerAPIController.Get_LineMedal());
	}

    /// <summary>
    /// Adds and then clamps energy to the range 0 through EnergyMax[1]. This is the higher cap, not
    /// the recovery cap that CheckRecoverEnergy uses.
    /// </summary>
    public void AddEnergy(int add)
	{
		this.Set_Energy(this.Get_Energy() + add);
		if (this.Get_Energy() < 0)
		{
			this.Set_Energy(0);
		}
		if (this.Get_Energy() > CommonController.EnergyMax[1])
		{
			this.Set_Energy(CommonController.EnergyMax[1]);
		}
	}

    /// <summary>
    /// Works the same way as AddEnergy, using ranking energy and EnergyRankingMax[1].
    /// </summary>
    public void AddEnergyRanking(int add)
	{
		this.Set_EnergyRanking(this.Get_EnergyRanking() + add);
		if (this.Get_EnergyRanking() < 0)
		{
			this.Set_EnergyRanking(0);
		}
		if (this.Get_EnergyRanking() > CommonController.EnergyRankingMax[1])
		{
			this.Set_EnergyRanking(CommonController.EnergyRankingMax[1]);
		}
	}

    /// <summary>
    /// Adds and then clamps energy points to the range 0 through EnergyPointMax (990).
    /// </summary>
    public void AddEp(int add)
	{
		this.Set_EnergyPoint(this.Get_EnergyPoint() + add);
		if (this.Get_EnergyPoint() < 0)
		{
			this.Set_EnergyPoint(0);
		}
		if (this.Get_EnergyPoint() > EnergyPointMax)
		{
			this.Set_EnergyPoint(EnergyPointMax);
		}
	}

    /// <summary>
    /// Returns the experience needed to finish the current level, taken from ConfigPlayer.Exp
    /// indexed by level.
    /// </summary>
    public int GetPlayerFullExp()
	{
		return ConfigPlayer.Exp[this.Get_Level()];
	}

    /// <summary>
    /// Returns the fill ratio of the current level. At LevelMax it returns 1, since AddPlayerExp
    /// keeps experience at 0 there.
    /// </summary>
    public float GetPlayerExpScale()
	{
		if (this.Get_Level() == ConfigPlayer.LevelMax)
		{
			return 1f;
		}
		return (float)this.Get_Exp() / (float)ConfigPlayer.Exp[this.Get_Level()];
	}

    /// <summary>
    /// Adds experience and levels up while the threshold for the current level is met, then returns
    /// how many levels were gained.
    /// </summary>
    public int AddPlayerExp(int add)
	{
		int num = this.Get_Level();
		this.Set_Exp(this.Get_Exp() + add);
		// Each pass removes the current level's threshold before the level goes up. For example,
		// at level 2 with 80 experience, Exp[2]=100 and Exp[3]=150, adding 200 gives 280, then 180
		// at level 3, then 30 at level 4, and the method returns 2.
		while (this.Get_Level() < ConfigPlayer.LevelMax && this.Get_Exp() >= ConfigPlayer.Exp[this.Get_Level()])
		{
			this.Set_Exp(this.Get_Exp() - ConfigPlayer.Exp[this.Get_Level()]);
			this.Set_Level(this.Get_Level() + 1);
		}
		// Experience is discarded once LevelMax is reached, which keeps GetPlayerExpScale at a
		// steady 1.
		if (this.Get_Level() == ConfigPlayer.LevelMax)
		{
			this.Set_Exp(0);
		}
		return this.Get_Level() - num;
	}

    /// <summary>
    /// Runs the same level-up loop on local copies and returns the level that AddPlayerExp would
    /// reach, without changing any state.
    /// </summary>
    public int GetPlayerExpectingLevel(int add)
	{
		int i = this.Get_Level();
		int num = this.Get_Exp() + add;
		while (i < ConfigPlayer.LevelMax && num >= ConfigPlayer.Exp[i])
		{
			num -= ConfigPlayer.Exp[i];
			i++;
		}
		return i;
	}

    /// <summary>
    /// Caps the key count at 3. There is no lower bound, so a negative add can take it below zero.
    /// </summary>
    public void AddKey(int add)
	{
		this.Set_AreaKey(this.Get_AreaKey() + add);
		if (this.Get_AreaKey() > 3)
		{
			this.Set_AreaKey(3);
		}
	}

    /// <summary>
    /// Grants one more copy of the paddle and raises its level by one when the new ceiling allows
    /// it.
    /// </summary>
    public void AddPaddle(int number)
	{
		ConfigPaddle configPaddle = CommonController.PaddleDefine[number];
		// Copies beyond LevelCapCount are not counted, which keeps the GetPaddleLevelMax index
		// within LevelMax.
		if (this.Get_PaddleHave(number) < configPaddle.LevelCapCount)
		{
			this.Set_PaddleHave(number, this.Get_PaddleHave(number) + 1);
		}
		// The check runs after the count is raised, so a newly higher ceiling can allow the
		// level-up. Experience is reset to 0 when that happens.
		if (this.Get_PaddleLevel(number) < this.GetPaddleLevelMax(number))
		{
			this.Set_PaddleExp(number, 0);
			this.Set_PaddleLevel(number, this.Get_PaddleLevel(number) + 1);
		}
	}

    public int GetPaddleLevel()
	{
		return this.GetPaddleLevel(this.Get_PaddleEquipped());
	}

    public int GetPaddleLevel(int number)
	{
		return this.Get_PaddleLevel(number);
	}

    public int GetPaddleLevelMax()
	{
		return this.GetPaddleLevelMax(this.Get_PaddleEquipped());
	}

    /// <summary>
    /// Returns the highest level the paddle may reach, which grows with the number of copies owned.
    /// For example, with 3 copies and a cap of 2, the count is clamped to 2 and LevelMax[1] is
    /// returned; with 0 copies the method returns 0.
    /// </summary>
    public int GetPaddleLevelMax(int number)
	{
		ConfigPaddle configPaddle = CommonController.PaddleDefine[number];
		int num = this.Get_PaddleHave(number);
		if (num > configPaddle.LevelCapCount)
		{
			num = configPaddle.LevelCapCount;
		}
		if (num == 0)
		{
			return 0;
		}
		// The count is 1-based while the table is 0-based, hence the num - 1.
		return configPaddle.LevelMax[num - 1];
	}

    public int GetPaddleExp()
	{
		return this.GetPaddleExp(this.Get_PaddleEquipped());
	}

    public int GetPaddleExp(int number)
	{
		return this.Get_PaddleExp(number);
	}

    public int GetPaddleFullExp()
	{
		return this.GetPaddleFullExp(this.Get_PaddleEquipped());
	}

    /// <summary>
    /// Returns the experience threshold for the paddle's current level, taken from that paddle's
    /// own Exp table.
    /// </summary>
    public int GetPaddleFullExp(int number)
	{
		ConfigPaddle configPaddle = CommonController.PaddleDefine[number];
		return configPaddle.Exp[this.Get_PaddleLevel(number)];
	}

    public float GetPaddleExpScale()
	{
		return this.GetPaddleExpScale(this.Get_PaddleEquipped());
	}

    /// <summary>
    /// Returns 0 for a paddle that is not owned, 1 at the level ceiling, and otherwise current
    /// experience divided by the threshold for the current level.
    /// </summary>
    public float GetPaddleExpScale(int number)
	{
		if (this.Get_PaddleHave(number) == 0)
		{
			return 0f;
		}
		ConfigPaddle configPaddle = CommonController.PaddleDefine[number];
		if (this.GetPaddleLevel(number) == this.GetPaddleLevelMax(number))
		{
			return 1f;
		}
		return (float)this.Get_PaddleExp(number) / (float)configPaddle.Exp[this.Get_PaddleLevel(number)];
	}

    public int AddPaddleExp(int add)
	{
		return this.AddPaddleExp(this.Get_PaddleEquipped(), add);
	}

    /// <summary>
    /// Adds experience to one paddle and returns the number of levels gained. A paddle that is not
    /// owned is left unchanged and the method returns 0.
    /// </summary>
    public int AddPaddleExp(int number, int add)
	{
		if (this.Get_PaddleHave(number) == 0)
		{
			return 0;
		}
		ConfigPaddle configPaddle = CommonController.PaddleDefine[number];
		int num = this.Get_PaddleLevel(number);
		this.Set_PaddleExp(number, this.Get_PaddleExp(number) + add);
		// The ceiling is rechecked on every pass because GetPaddleLevelMax depends on the owned
		// count. The same carry-over applies here as in AddPlayerExp.
		while (this.Get_PaddleLevel(number) < this.GetPaddleLevelMax(number) && this.Get_PaddleExp(number) >= configPaddle.Exp[this.Get_PaddleLevel(number)])
		{
			this.Set_PaddleExp(number, this.Get_PaddleExp(number) - configPaddle.Exp[this.Get_PaddleLevel(number)]);
			this.Set_PaddleLevel(number, this.Get_PaddleLevel(number) + 1);
		}
		// At the ceiling, extra experience is dropped, so the scale reads a flat 1.
		if (this.Get_PaddleLevel(number) == this.GetPaddleLevelMax(number))
		{
			this.Set_PaddleExp(number, 0);
		}
		return this.Get_PaddleLevel(number) - num;
	}

    /// <summary>
    /// Returns the rank of the equipped paddle's definition from CommonController.PaddleDefine.
    /// </summary>
    public int GetPaddleRank()
	{
		ConfigPaddle configPaddle = CommonController.PaddleDefine[this.Get_PaddleEquipped()];
		return configPaddle.Rank;
	}

    public string GetPaddleName()
	{
		ConfigPaddle configPaddle = CommonController.PaddleDefine[this.Get_PaddleEquipped()];
		return configPaddle.Name;
	}

    /// <summary>
    /// Adds to one kind's stock and caps it at 99. There is no lower bound.
    /// </summary>
    public void AddBoostItem(int kind, int add)
	{
		this.Set_BoostItemSurplus(kind, this.Get_BoostItemSurplus(kind) + add);
		if (this.Get_BoostItemSurplus(kind) > BoostItemSurplusMax)
		{
			this.Set_BoostItemSurplus(kind, BoostItemSurplusMax);
		}
	}

    public int GetUpgradeLevel(int upgradeType)
	{
		return this.Get_UpgradeLevel(upgradeType);
	}

    /// <summary>
    /// Returns the maximum level for one upgrade type, taken from its UpgradeDefine entry.
    /// </summary>
    public int GetUpgradeLevelMax(int upgradeType)
	{
		ConfigUpgrade configUpgrade = CommonController.UpgradeDefine[upgradeType];
		return configUpgrade.LevelMax;
	}

    /// <summary>
    /// Returns the price of the next step, which is Price indexed by the current level of that
    /// upgrade type.
    /// </summary>
    public int GetUpgradePrice(int upgradeType)
	{
		ConfigUpgrade configUpgrade = CommonController.UpgradeDefine[upgradeType];
		return configUpgrade.Price[this.Get_UpgradeLevel(upgradeType)];
	}

    /// <summary>
    /// Returns the count stored by the last CalculateClearedRound call.
    /// </summary>
    public int GetClearedRound()
	{
		return CommonController.DecodeValue(this.ClearedRound);
	}

    /// <summary>
    /// Counts leading cleared entries starting from index 0. For example, RoundCleared of 1,1,1,0
    /// gives 3. Because the load methods force index 0 to 1, a loaded profile yields at least 1.
    /// </summary>
    public void CalculateClearedRound()
	{
		int num = 0;
		while (this.Get_RoundCleared(num) != 0)
		{
			num++;
			// When every entry is cleared, the count stops at the last index, 999, rather than
			// reaching the array length.
			if (num == this.RoundCleared.Length)
			{
				num--;
				break;
			}
			// The count also stops at the number of rounds RoundMap has available, even if later
			// entries are marked cleared.
			if (num == RoundMap.AvailableRoundCountOnMap)
			{
				break;
			}
		}
		this.ClearedRound = CommonController.EncodeValue(num);
	}

    /// <summary>
    /// Sums stars for rounds 1 through RoundMap.AvailableRoundCountOnMap inclusive. Index 0 is not
    /// counted.
    /// </summary>
    public int GetAllGetStar()
	{
		int num = 0;
		for (int i = 1; i <= RoundMap.AvailableRoundCountOnMap; i++)
		{
			num += this.Get_RoundGetStar(i);
		}
		return num;
	}

    /// <summary>
    /// Any nonzero stored entry counts as played.
    /// </summary>
    public bool CheckTutorialPlayed(int number)
	{
		return this.Get_TutorialPlayed(number) != 0;
	}

    /// <summary>
    /// Marks a tutorial as played by storing 1, which CheckTutorialPlayed then reports as true.
    /// </summary>
    public void SetTutorialPlayed(int number)
	{
		this.Set_TutorialPlayed(number, 1);
	}
}
