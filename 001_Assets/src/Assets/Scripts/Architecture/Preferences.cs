using UnityEngine;
using System;

/// <summary>
/// プレイヤー設定クラス.
/// </summary>
public static class Preferences
{
	/// <summary>
	/// 認可キー.
	/// </summary>
	public const string CorrectKey = "05.01.1";

	/// <summary>
	/// フレンド登録可能数.
	/// </summary>
	public const int FriendCountMax = 100;

	/// <summary>
	/// ガチャの商品番号.
	/// </summary>
	public enum ItemListType { PremiumGacha1 = 29, NormalGacha1 = 30 }

	/// <summary>
	/// ボイス番号.
	/// </summary>
	public enum VoiceType { Select = 3 }

	/// <summary>
	/// 認可キー.
	/// </summary>
	public static string Key;

	/// <summary>
	/// BGM音量.
	/// </summary>
	public static float BgmVolume;

	/// <summary>
	/// 効果音音量.
	/// </summary>
	public static float SoundVolume;

	/// <summary>
	/// イベントオフ.
	/// </summary>
	public static int EventOff;

	/// <summary>
	/// イベントオフ時間.
	/// </summary>
	public static string EventOffTime;

	/// <summary>
	/// タイトルメニューカーソル位置.
	/// </summary>
	public static int MenuCursor;

	/// <summary>
	/// 分岐先モード：周回プレイ／固定プレイ.
	/// </summary>
	public static int EntryMode;

	/// <summary>
	/// 選択方モード：自由／指定.
	/// </summary>
	public static int RoundSelect;

	/// <summary>
	/// インフォメーションモード.
	/// </summary>
	public static int Inform;

	/// <summary>
	/// 無限ライフ.
	/// </summary>
	public static int InfiniteLife;

	/// <summary>
	/// オートプレイ.
	/// </summary>
	public static int AutoPlay;

	/// <summary>
	/// チュートリアルプレイ.
	/// </summary>
	public static int TutorialPlay;

	/// <summary>
	/// データ管理情報.
	/// </summary>
	public static int RoundData;
	public static int PlayerData;
	public static int CacheData;

	/// <summary>
	/// プレイヤー情報.
	/// </summary>
	public static InfoUser InfoPlayer = new InfoUser();

	/// <summary>
	/// イニシャライズ.
	/// </summary>
	public static void Initialize()
	{
		Key = CorrectKey;
		BgmVolume = 1f;
		SoundVolume = 1f;
		Inform = 1;
		EventOff = 0;
		EventOffTime = "0";
		MenuCursor = 0;
		EntryMode = 1;
		RoundSelect = 1;
		InfiniteLife = 0;
		AutoPlay = 0;
		TutorialPlay = 0;

		RoundData = 0;
		PlayerData = 0;
		CacheData = 0;
	}

	/// <summary>
	/// デリート.
	/// </summary>
	public static void DeleteSetting()
	{
		PlayerPrefs.DeleteKey("Key");
	}

	/// <summary>
	/// セーブデータの読み込み.
	/// </summary>
	public static void LoadSetting()
	{
		Key = PlayerPrefs.GetString("Key");

		if (Key != CorrectKey)
		{
			Initialize();
			SaveSetting();
		}
		else
		{
			BgmVolume = PlayerPrefs.GetFloat("BgmVolume");
			SoundVolume = PlayerPrefs.GetFloat("SoundVolume");
			Inform = PlayerPrefs.GetInt("Inform");
			EventOff = PlayerPrefs.GetInt("EventOff");
			EventOffTime = PlayerPrefs.GetString("EventOffTime");
			MenuCursor = PlayerPrefs.GetInt("MenuCursor");
			EntryMode = PlayerPrefs.GetInt("EntryMode");
			RoundSelect = PlayerPrefs.GetInt("RoundSelect");
			InfiniteLife = PlayerPrefs.GetInt("InfiniteLife");
			AutoPlay = PlayerPrefs.GetInt("AutoPlay");
			TutorialPlay = PlayerPrefs.GetInt("TutorialPlay");
		
			RoundData = PlayerPrefs.GetInt("RoundData");
			PlayerData = PlayerPrefs.GetInt("PlayerData");
			CacheData = PlayerPrefs.GetInt("CacheData");
		}
	}

	/// <summary>
	/// セーブデータの書き込み.
	/// </summary>
	public static void SaveSetting()
	{
		PlayerPrefs.SetString("Key", Key);
		PlayerPrefs.SetFloat("BgmVolume", BgmVolume);
		PlayerPrefs.SetFloat("SoundVolume", SoundVolume);
		PlayerPrefs.SetInt("Inform", Inform);
		PlayerPrefs.SetInt("EventOff", EventOff);
		PlayerPrefs.SetString("EventOffTime", EventOffTime);
		PlayerPrefs.SetInt("MenuCursor", MenuCursor);
		PlayerPrefs.SetInt("EntryMode", EntryMode);
		PlayerPrefs.SetInt("RoundSelect", RoundSelect);
		PlayerPrefs.SetInt("InfiniteLife", InfiniteLife);
		PlayerPrefs.SetInt("AutoPlay", AutoPlay);
		PlayerPrefs.SetInt("TutorialPlay", TutorialPlay);
		
		PlayerPrefs.SetInt("RoundData", RoundData);
		PlayerPrefs.SetInt("PlayerData", PlayerData);
		PlayerPrefs.SetInt("CacheData", CacheData);
	}

	/// <summary>
	/// BGMオン.
	/// </summary>
	public static void BgmOn()
	{
		BgmVolume = 1f;
	}

	/// <summary>
	/// BGMオフ.
	/// </summary>
	public static void BgmOff()
	{
		BgmVolume = 0f;
	}

	/// <summary>
	/// BGMオンか.
	/// </summary>
	public static bool CheckBgmOn()
	{
		return (BgmVolume == 1f);
	}

	/// <summary>
	/// SEオン.
	/// </summary>
	public static void SoundOn()
	{
		SoundVolume = 1f;
	}
	
	/// <summary>
	/// SEオフ.
	/// </summary>
	public static void SoundOff()
	{
		SoundVolume = 0f;
	}
	
	/// <summary>
	/// SEオンか.
	/// </summary>
	public static bool CheckSoundOn()
	{
		return (SoundVolume == 1f);
	}

	/// <summary>
	/// インフォメーションオン.
	/// </summary>
	public static void InformOn()
	{
		Inform = 1;
	}

	/// <summary>
	/// インフォメーションオフ.
	/// </summary>
	public static void InformOff()
	{
		Inform = 0;
	}

	/// <summary>
	/// インフォメーションオンか.
	/// </summary>
	public static bool CheckInformOn()
	{
		return (Inform == 1);
	}	

	/// <summary>
	/// イベント解除.
	/// </summary>
	public static void ResetEventOff()
	{
		EventOff = 0;
		EventOffTime = "0";
		SaveSetting();
	}

	/// <summary>
	/// イベントオフの登録.
	/// </summary>
	public static void SetEventOff()
	{
		EventOff = 1;
		EventOffTime = "" + CommonController.DateTimeToUnixTime(DateTime.Now);
		SaveSetting();
	}

	/// <summary>
	/// イベントオフのチェック.
	/// </summary>
	public static bool CheckEventOff()
	{
		return (EventOff != 0) ? true : false;
	}
	
	/// <summary>
	/// イベントオフ時間のチェック.
	/// 登録日が今日の場合true.
	/// </summary>
	public static bool CheckEventOffTime()
	{
		DateTime tempUnixTime = CommonController.UnixTimeToDateTime(long.Parse(EventOffTime)).ToLocalTime();;
		Debug.Log(tempUnixTime.Date + " " + DateTime.Now.Date);

		return (tempUnixTime.Date == DateTime.Now.Date) ? true : false;
	}

	/// <summary>
	/// イベントオフ更新.
	/// </summary>
	public static void UpdateEventOff()
	{
		if (CheckEventOff() == true && CheckEventOffTime() == false) ResetEventOff();
	}

	/// <summary>
	/// ユーザー情報の更新.
	/// </summary>
	public static void RenewInfoPlayer()
	{
		InfoUser temp = new InfoUser();
		temp.Copy(InfoPlayer);

		InfoPlayer.Clear();
		InfoPlayer = temp;
	}	
}
