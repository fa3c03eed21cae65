/*
 * Runs the pre-round setup screen. It shows the equipped paddle's character, rank, name, level,
 * experience bar and skills, plus six boost item slots taken from the current round's
 * configuration, and lets the player toggle those boosts before starting. Awake builds every parts
 * group and charges up front for boosts that were left equipped. Update then drives an integer
 * Mode state machine through opening, main input, out-of-energy, medal and crystal dialogs, shops,
 * closing and server saves. Medal, crystal and stock changes apply the moment a boost is toggled.
 * RestorePreservedMedalAndCrystal undoes them on every exit except Start, which instead spends one
 * energy and sends the purchases to the server.
 */
using System.Collections.Generic;

using UnityEngine;

// セットアップ画面
public class SetUp : UserInterface
{
	// オフセット
	private const float machineOffset = 0.4f;

	// オフセット
	public static Vector2 OffsetBoostIcon = new Vector2(0.0f, 0.0f);

	// クリスタルのショップ
	private CrystalShop crystalShop;

	// メダルのショップ
	private MedalShop medalShop;

	// エナジーのショップ
	private EnergyShop energyShop;

	// エナジー不足ダイアログ
	private OutOfEnergy outOfEnergy;

	// メダル不足ダイアログ
	private OutOfMedal outOfMedal;

	// クリスタル不足ダイアログ
	private OutOfCrystal outOfCrystal;

	// エナジーの順番待ちの回避オファーのダイアログ
	private EnergyOffer energyOffer;

	// ダイアログ
	private SimpleDialogue simpleDialogue;

	// 部品群
	private TextureMapPartsGroup black;

	// 部品群
	private TextureMapPartsGroup headLine;

	// 部品群
	private TextureMapPartsGroup windowMain;

	// 「最大」の経験値バー
	private Vector2 expBarPositionDefault;

	// 部品群
	private TextureMapPartsGroup machine0;

	// 部品群
	private TextureMapPartsGroup machine1;

	// キャラクター
	private Character character;

	// パドルのランクのアイコン
	private PaddleRankIcon paddleRankIcon;

	// 文字群
	private FontLetterSet characterName;

	// 文字群
	private FontLetterSet characterLevel;

	// 文字群
	private FontLetterSet characterLevelMax;

	// 文字列部品群
	private FontLetterSet[] characterSkillName = new FontLetterSet[2];

	// 文字群
	private FontLetterSet selectItemMessage;

	// 部品群
	private TextureMapPartsGroup buttonClose;

	// 部品群
	private TextureMapPartsGroup buttonCharacterChange;

	// 部品群
	private TextureMapPartsGroup buttonItemInstruction;

	// 部品群
	private TextureMapPartsGroup buttonStart;

	// 部品群のリスト
	private TextureMapPartsGroup[] buttonBoostItem = new TextureMapPartsGroup[6];

	// 数字群
	private FigureSet2[] boostSurplusCount = new FigureSet2[6];

	// 部品群
	private TextureMapPartsGroup buttonFriendHelp;

	// 機体の種類
	private int paddleKind;

	// 機体の設定
	private ConfigPaddle configPaddle;

	// 機体のレベル
	private int paddleLevel;

	// 機体の所持数
	private int paddleHave;

	// 機体の最大レベル
	private int paddleLevelMax;

	// 機体のEXP
	private int paddleExp;

	// メダル補正のアイテムの価格のリスト
	private int[] priceMedal = new int[6];

	// クリスタル補正のアイテムの価格のリスト
	private int[] priceCrystal = new int[6];

	// 事前に持っていた補正のアイテムの残数のリスト
	private int[] boostItemSurplusTrue = new int[6];

	// 保存
	private int modeSave;

	// 画面を表示しているかどうか
	private bool layerActive;

	// 画面を表示しているかどうか
	private bool layerActiveOld;

	//【アプリ確認】商品IDのリスト
	private string[] productId = new string[] { "avsi_timeplus", "avsi_revival", "avsi_ball_attackup", "avsi_expand", "avsi_scoreup", "avsi_expup" };

	//【アプリ確認】商品個数のリスト
	private int[] productNumber = new int[] { 1, 2, 3, 4, 5, 6 };

	// 画面インスタンス
	public static SetUp setUp;

	// 初期化
	private void Awake()
	{
		// Base setup and the Q3 map are loaded before any of the lookups by part name below.
		this.Initialize(false);
		InitializeMap("Q3");

		// These locals describe the paddle currently equipped; they feed only the character, rank,
		// name and level displays built below.
		int paddleKind = Preferences.InfoPlayer.Get_PaddleEquipped();
		ConfigPaddle configPaddle = CommonController.PaddleDefine[paddleKind];
		int paddleLevel = Preferences.InfoPlayer.GetPaddleLevel(paddleKind);
		int paddleLevelMax = Preferences.InfoPlayer.GetPaddleLevelMax(paddleKind);

		int paddleExp = Preferences.InfoPlayer.GetPaddleExp(paddleKind);

		this.black = this.MakePartsGroup("bg_black", "bg_black");
		this.headLine = this.MakePartsGroup("title_base", "title_base", "title_setup");
		// The headline's own close button is dropped here, and a separate buttonClose group is
		// built further down.
		this.RemovePartsGroup(this.headLine, "btn_close");
		this.windowMain = this.MakePartsGroup("windowQ3", "windowQ3", "window_line02");
		this.AddPartsGroup(this.windowMain, "charaname_line");
		this.AddPartsGroup(this.windowMain, "lv_text");
		this.AddPartsGroup(this.windowMain, "maskon_expbar02_bg", "skill_bg");
		this.AddPartsGroup(this.windowMain, "skill_bg", 1);
		this.AddPartsGroup(this.windowMain, "itemselect_bg");

		// Stored relative to the window origin so the bar can be shifted away from its full-length
		// place.
		this.expBarPositionDefault = this.GetPosition("expbar02") - this.GetPosition("windowQ3");
		// The bar is slid left by the missing share of its length: with an exp scale of 0.25 and a
		// full length of 2.0, the offset is -(1 - 0.25) * 2.0 = -1.5.
		this.SetPosition("expbar02", this.expBarPositionDefault + new Vector2(-(1.0f - Preferences.InfoPlayer.GetPaddleExpScale()) * GetExpBarLengthFull("expbar02"), 0.0f));

		this.machine0 = this.MakePartsGroup("mecha_back_left", "mecha_back_left");
		this.AddPartsGroup(this.machine0, "mecha_front_left");
		this.machine1 = this.MakePartsGroup("mecha_back_right", "mecha_back_right");
		this.AddPartsGroup(this.machine1, "mecha_front_right");

		// Drawn one sorting order below the rank icon so the icon stays on top of the character.
		this.character = this.AddCharacter(this.windowMain, paddleKind, 0, new Vector2(-1.49f, 1.68f), Character.ScaleSetUp, this.GetSortingOrder("character_rank") - 1);
		this.paddleRankIcon = this.AddPaddleRankIcon(this.windowMain, configPaddle.Rank, this.GetPosition("character_rank"), new Vector2(1.0f, 1.0f), this.UserInterfaceSortingOrderParts);
		this.characterName = this.AddFontLetterSet(this.windowMain, configPaddle.Name, new Vector2(1.08f, 2.69f), new Vector2(1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(0.0f, 0.0f), 0.44f, true, true, this.UserInterfaceSortingOrderParts);
		this.characterLevel = this.AddFontLetterSet(this.windowMain, "" + paddleLevel, new Vector2(0.39f, 2.2f), new Vector2(1.1f, 1.1f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(0.0f, 0.0f), 0.44f, true, true, this.UserInterfaceSortingOrderParts);
		this.characterLevelMax = this.AddFontLetterSet(this.windowMain, "/ " + paddleLevelMax, new Vector2(0.84f, 2.19f), new Vector2(0.9f, 0.9f), new Color(0.7f, 0.7f, 1.0f, 1.0f), new Vector2(0.0f, 0.0f), 0.44f, true, true, this.UserInterfaceSortingOrderParts);

		// There are up to two skill rows. A skill ID of 0 means an empty slot and leaves that
		// array entry null. The second row sits 0.39 lower (y 0.99, then 0.60).
		for (int skillInfo = 0; skillInfo < 2; ++skillInfo)
		{
			if (configPaddle.Skill[skillInfo] != 0)
			{
				ConfigSkill skillDefine = CommonController.SkillDefine[configPaddle.Skill[skillInfo]];
				this.characterSkillName[skillInfo] = this.AddFontLetterSet(this.windowMain, skillDefine.Name, new Vector2(1.18f, 0.99f - 0.39f * skillInfo), new Vector2(0.8f, 0.8f), new Color(1.0f, 1.0f, 1.0f, 1.0f), default(Vector2), 0.44f, true, true, this.UserInterfaceSortingOrderParts);
			}
		}

		this.selectItemMessage = this.AddFontLetterSet(this.windowMain, "アイテムを選択して下さい", new Vector2(0.0f, -0.66f), new Vector2(0.7f, 0.7f), new Color(1.0f, 1.0f, 1.0f, 1.0f), default(Vector2), 0.44f, true, true, this.UserInterfaceSortingOrderParts);

		this.buttonClose = this.MakePartsGroup("btn_close", "btn_close");
		this.buttonCharacterChange = this.MakePartsGroup("btn_charachange", "btn_charachange");
		this.buttonItemInstruction = this.MakePartsGroup("btn_question", "btn_question");
		this.buttonStart = this.MakePartsGroup("btn_start_off", "btn_start_off");
		// Only slot 0 is built from the map; slots 1 to 5 are copies laid out on a grid measured
		// from the item_stan spacing.
		this.buttonBoostItem[0] = this.MakePartsGroup("item_on", "item_on", "icon_item_free");
		Vector2 iconPitchX = this.GetDistance("item_stan", 0, "item_stan", 1);
		Vector2 iconPitchY = this.GetDistance("item_stan", 0, "item_stan", 4);

		for (int buttonBoost = 1; buttonBoost < 6; ++buttonBoost)
		{
			this.buttonBoostItem[buttonBoost] = this.DuplicatePartsGroup(this.buttonBoostItem[0]);

			// Column is index % 4 and row is index / 4. So index 3 lands three column pitches
			// right of item_stan 0 on row 0, and index 5 one column pitch and one row pitch away.
			this.buttonBoostItem[buttonBoost].Position = this.GetPosition("item_stan", 0) + iconPitchX * (buttonBoost % 4) + iconPitchY * (buttonBoost / 4);
		}

		// A Boost value of 0 means the slot has no item; other values are used as boostNumber - 1
		// to index the player's per-item stock and equip flags.
		ConfigRound configRound = CommonController.RoundDefine[Preferences.InfoPlayer.Get_Round()];

		for (int equipISO = 0; equipISO < 6; ++equipISO)
		{
			int boostNumber = configRound.Boost[equipISO];

			// This is the stock held before the screen opened. The snapshot decides, for the whole
			// life of the screen, whether a slot is paid from stock or with currency, even after
			// the live stock changes.
			this.boostItemSurplusTrue[equipISO] = Preferences.InfoPlayer.Get_BoostItemSurplus(boostNumber - 1);

			// Prices stay 0 unless the slot must be paid with currency, so the charge and refund
			// code can add or subtract both arrays unconditionally.
			this.priceMedal[equipISO] = 0;
			this.priceCrystal[equipISO] = 0;
			// Prices are looked up by slot position through productNumber, not by boostNumber.
			// When both prices are set, the medal branch below wins because it is tested first.
			ConfigItemList paymentInfo = CommonController.ItemListDefine[this.productNumber[equipISO]];
			int medalPrice = paymentInfo.ItemPrice2;
			int crystalPrice = paymentInfo.ItemPrice1;

			// All nine parts are hidden so each branch below turns on only the parts its state
			// needs.
			for (int partsIndex = 0; partsIndex < 9; ++partsIndex)
			{
				this.buttonBoostItem[equipISO].PartsList[partsIndex].SetRendererEnabledParts(false);
			}

			// Boosts not yet unlocked, or an empty slot, show only part 3.
			if (Preferences.InfoPlayer.Get_BoostItemOpened() == 0 || boostNumber == 0)
			{
				this.buttonBoostItem[equipISO].PartsList[3].SetRendererEnabledParts(true);
			}
			else
			{
				// Part 2 gets the item's icon and part 7 the currency mark, frame 0 for medals and
				// 1 for crystals.
				this.buttonBoostItem[equipISO].PartsList[2].SetRendererEnabledParts(true);
				this.buttonBoostItem[equipISO].PartsList[7].SetRendererEnabledParts(true);
				this.buttonBoostItem[equipISO].ChangePartsSprite(2, "TextureParts/icon_boost", boostNumber - 1);

				if (medalPrice != 0)
				{
					this.buttonBoostItem[equipISO].ChangePartsSprite(7, "TextureParts/icon_S", 0);

					// With stock on hand the slot costs no currency and part 8 is shown. If the
					// item was left equipped, one unit is taken from stock right away, the same
					// cost toggling it on would take.
					if (boostItemSurplusTrue[equipISO] > 0)
					{
						this.buttonBoostItem[equipISO].PartsList[8].SetRendererEnabledParts(true);

						if (Preferences.InfoPlayer.Get_BoostItemEquipped(boostNumber - 1) != 0)
						{
							Preferences.InfoPlayer.Set_BoostItemSurplus(boostNumber - 1, Preferences.InfoPlayer.Get_BoostItemSurplus(boostNumber - 1) - 1);
						}
					}
					else
					{
						// Without stock, the medal price is kept and drawn under the icon. An item
						// left equipped is charged now if affordable; otherwise its equip flag is
						// cleared so it is not carried into the screen unpaid.
						this.priceMedal[equipISO] = medalPrice;
						this.AddFigureSet2(this.buttonBoostItem[equipISO], priceMedal[equipISO], priceMedal[equipISO], priceMedal[equipISO], 18, "{0:#,0}", false, this.buttonBoostItem[equipISO].Position + new Vector2(0.46f, -0.45f), this.UserInterfaceSortingOrderParts);

						if (Preferences.InfoPlayer.Get_BoostItemEquipped(boostNumber - 1) != 0)
						{
							if (Preferences.InfoPlayer.Get_Medal() >= this.priceMedal[equipISO])
							{
								Preferences.InfoPlayer.AddMedal(-this.priceMedal[equipISO]);
							}
							else
							{
								Preferences.InfoPlayer.Set_BoostItemEquipped(boostNumber - 1, 0);
							}
						}
					}
				}
				else if (crystalPrice != 0)
				{
					this.buttonBoostItem[equipISO].ChangePartsSprite(7, "TextureParts/icon_S", 1);

					// Same rules as the medal branch, paid in crystals.
					if (Preferences.InfoPlayer.Get_BoostItemSurplus(boostNumber - 1) > 0)
					{
						this.buttonBoostItem[equipISO].PartsList[8].SetRendererEnabledParts(true);

						if (Preferences.InfoPlayer.Get_BoostItemEquipped(boostNumber - 1) != 0)
						{
							Preferences.InfoPlayer.Set_BoostItemSurplus(boostNumber - 1, Preferences.InfoPlayer.Get_BoostItemSurplus(boostNumber - 1) - 1);
						}
					}
					else
					{
						this.priceCrystal[equipISO] = crystalPrice;
						this.AddFigureSet2(this.buttonBoostItem[equipISO], priceCrystal[equipISO], priceCrystal[equipISO], priceCrystal[equipISO], 18, "{0:#,0}", false, this.buttonBoostItem[equipISO].Position + new Vector2(0.46f, -0.45f), this.UserInterfaceSortingOrderParts);

						if (Preferences.InfoPlayer.Get_BoostItemEquipped(boostNumber - 1) != 0)
						{
							if (Preferences.InfoPlayer.Get_Crystal() >= this.priceCrystal[equipISO])
							{
								Preferences.InfoPlayer.AddCrystal(- this.priceCrystal[equipISO]);
							}
							else
							{
								Preferences.InfoPlayer.Set_BoostItemEquipped(boostNumber - 1, 0);
							}
						}
					}
				}

				// The stock badge (part 5 and a count figure) appears only for slots that had
				// stock on entry. boostSurplusCount stays null for other slots, and only
				// stock-paid slots call Set on it later.
				if (boostItemSurplusTrue[equipISO] > 0)
				{
					this.buttonBoostItem[equipISO].PartsList[5].SetRendererEnabledParts(true);
					// The count shows the live stock, which is already reduced by any
					// pre-consumption above.
					this.boostSurplusCount[equipISO] = this.AddFigureSet2(this.buttonBoostItem[equipISO], Preferences.InfoPlayer.Get_BoostItemSurplus(boostNumber - 1), 99, 1, 19, "{0:#,0}", true, this.buttonBoostItem[equipISO].Position + new Vector2(machineOffset, 0.47f), this.UserInterfaceSortingOrderParts);
				}

				// The pressed state starts from the saved equip flag, read with the slot index.
				this.buttonBoostItem[equipISO].Pushed = (Preferences.InfoPlayer.Get_BoostItemEquipped(equipISO) != 0);
			}

			// This runs for every slot, locked ones included, so the lamp matches Pushed from the
			// first frame.
			this.SetBoostButtonLamp(equipISO);
		}

		this.buttonFriendHelp = this.MakePartsGroup("friendhelp_cs", "friendhelp_cs");

		this.CleanUp();

		// Exposes this instance through SetUp.setUp once construction has finished.
		SetUp.setUp = this;
	}

	// 開始時に1回処理が実行される
	private void Start()
	{
	}

	// 毎フレーム処理が実行される
	private void Update()
	{
		// Edge detection: when this screen becomes the active layer again, pushability is
		// recomputed, because medals or crystals may have changed while another layer was active.
		this.layerActiveOld = this.layerActive;
		this.layerActive = UserInterfaceController.CheckActiveLayer(this);

		if (!this.layerActiveOld && this.layerActive)
		{
			for (int checkPushable = 0; checkPushable < 6; ++checkPushable)
			{
				this.CheckPushableRestricted(checkPushable);
			}
		}

		// When the base pre-process reports the frame as handled, both the mode switch and
		// ModePostProcess are skipped.
		if (this.ModePreProcess())
		{
			return;
		}

		ConfigRound configRound = CommonController.RoundDefine[Preferences.InfoPlayer.Get_Round()];

		// Each case's ModeTimer == 0 block acts as that mode's entry step. Dialog and shop modes
		// spawn a prefab there, then wait until its component becomes null before reading which
		// button closed it.
		switch (this.Mode)
		{
			case 0:
				// Shows every group and queues the opening animations; the main mode starts once
				// the window's tasks finish.
				if (this.ModeTimer == 0.0f)
				{
					this.SetEnabled(true);
					this.Open();
				}

				if (this.windowMain.CheckTaskCompleted())
				{
					++this.Mode;
				}

				break;

			case 1:
				// Entry of the main mode, which is also reached whenever a dialog or shop returns
				// with Mode = 1. Pending presses are cleared and all six slots are re-evaluated
				// against the current currency.
				if (this.ModeTimer == 0.0f)
				{
					UserInterface.ResetPushed();
					this.SetEnabled(true);

					for (int checkPushable = 0; checkPushable < 6; ++checkPushable)
					{
						this.CheckPushableRestricted(checkPushable);
					}
				}

				// Close, character change and item instruction all leave the screen. Each first
				// refunds every boost charged so far, so only Start keeps the charges.
				if (UserInterface.CheckPushed(2410))
				{
					this.RestorePreservedMedalAndCrystal();
					this.Mode= 999;
				}

				if (UserInterface.CheckPushed(2420))
				{
					this.RestorePreservedMedalAndCrystal();
					this.Mode = 999;
				}

				if (UserInterface.CheckPushed(2460))
				{
					this.RestorePreservedMedalAndCrystal();
					this.Mode = 999;
				}

				// Start uses the ranking energy pool in ranking rounds and the normal pool
				// otherwise. With less than 1 energy, the out-of-energy dialog opens and the boost
				// charges stay in place.
				if (UserInterface.CheckPushed(2430))
				{
					int remainingEnergy;
					if (!CommonController.IsRankingRound)
					{
						remainingEnergy = Preferences.InfoPlayer.Get_Energy();
					}
					else
					{
						remainingEnergy = Preferences.InfoPlayer.Get_EnergyRanking();
					}

					if (remainingEnergy < 1)
					{
						// エナジー不足
						this.Mode = 200;
					}
					else
					{
						if (!CommonController.IsRankingRound)
						{
							// The single energy spent is bracketed by EnergyBalancePrepare and
							// EnergyBalanceRegist; the money log call is made only for normal
							// rounds.
							Preferences.InfoPlayer.EnergyBalancePrepare();
							Preferences.InfoPlayer.AddEnergy(-1);
							Preferences.InfoPlayer.EnergyBalanceRegist();
							Preferences.InfoPlayer.OutputGrowthyMoney("U004", string.Empty);
						}
						else
						{
							Preferences.InfoPlayer.EnergyBalancePrepare();
							Preferences.InfoPlayer.AddEnergyRanking(-1);
							Preferences.InfoPlayer.EnergyBalanceRegist();
						}

						SoundController.Snc.PlayVoice(1);
						// The Start press is not reset here, because mode 999 checks it again to
						// choose the server save path.
						this.Mode = 999;
					}
				}

				// Boost button IDs are 2440 + slot. For Pushable 1, the branch treats Pushed true
				// as just equipped and false as just removed.
				for (int boostPushed = 0; boostPushed < 6; ++boostPushed)
				{
					int boostNumber = configRound.Boost[boostPushed];

					if (UserInterface.CheckPushed(2440 + boostPushed))
					{
						if (this.buttonBoostItem[boostPushed].Pushable == 1)
						{
							if (this.buttonBoostItem[boostPushed].Pushed)
							{
								// Equipping takes one stock unit for a slot that had stock, or the
								// recorded price otherwise. Both arrays are subtracted because the
								// unused one is 0: priceMedal 300 with priceCrystal 0 takes 300
								// medals and no crystals.
								if (boostItemSurplusTrue[boostPushed] > 0)
								{
									Preferences.InfoPlayer.Set_BoostItemSurplus(boostNumber - 1, Preferences.InfoPlayer.Get_BoostItemSurplus(boostNumber - 1) - 1);
									this.boostSurplusCount[boostPushed].Set(Preferences.InfoPlayer.Get_BoostItemSurplus(boostNumber - 1));
								}

								Preferences.InfoPlayer.AddMedal(-this.priceMedal[boostPushed]);
								Preferences.InfoPlayer.AddCrystal(-this.priceCrystal[boostPushed]);

								ConfigBoost configBoost = CommonController.BoostDefine[configRound.Boost[boostPushed]];
								// The item's instruction text replaces the prompt, with every "//"
								// removed.
								this.selectItemMessage.Change(configBoost.Instruction.Replace("//", string.Empty));
							}
							else
							{
								// Unequipping is the exact inverse: stock or currency is returned
								// and the default prompt is restored.
								if (boostItemSurplusTrue[boostPushed] > 0)
								{
									Preferences.InfoPlayer.Set_BoostItemSurplus(boostNumber - 1, Preferences.InfoPlayer.Get_BoostItemSurplus(boostNumber - 1) + 1);
									this.boostSurplusCount[boostPushed].Set(Preferences.InfoPlayer.Get_BoostItemSurplus(boostNumber - 1));
								}

								Preferences.InfoPlayer.AddMedal(this.priceMedal[boostPushed]);
								Preferences.InfoPlayer.AddCrystal(this.priceCrystal[boostPushed]);

								this.selectItemMessage.Change("アイテムを選択して下さい");
							}

							// Other slots are rechecked because the currency just changed. The
							// pressed slot is skipped, and CheckPushableRestricted leaves pressed
							// slots' Pushable unchanged anyway.
							for (int checkPushable = 0; checkPushable < 6; ++checkPushable)
							{
								if (boostPushed != checkPushable)
								{
									this.CheckPushableRestricted(checkPushable);
								}
							}

							this.SetBoostButtonLamp(boostPushed);
						}
						else if (this.buttonBoostItem[boostPushed].Pushable == 23)
						{
							if (Preferences.InfoPlayer.Get_Medal() < this.priceMedal[boostPushed])
							{
								// メダル不足
								this.Mode = 300;
							}
							else if (Preferences.InfoPlayer.Get_Crystal() < this.priceCrystal[boostPushed])
							{
								// クリスタル不足
								this.Mode = 400;
							}
						}

						// Clears the press so it is handled once and not seen again on the next
						// frame.
						UserInterface.ResetPushed();
					}
				}

				// Friend help also refunds the charges and closes the screen.
				if (UserInterface.CheckPushed(2450))
				{
					this.RestorePreservedMedalAndCrystal();
					this.Mode = 999;
				}

				break;

			// In the out-of-energy dialog, 3610 returns to the main mode, 3620 opens the energy
			// shop (820) and 3630 opens the energy offer (250).
			case 200:
				if (this.ModeTimer == 0.0f)
				{
					GameObject prefabObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/OutOfEnergyPrefab"));
					this.outOfEnergy = prefabObj.GetComponent<OutOfEnergy>();
				}

				if (this.outOfEnergy == null)
				{
					if (UserInterface.CheckPushed(3610))
					{
						this.Mode = 1;
					}

					if (UserInterface.CheckPushed(3620))
					{
						this.Mode = 820;
					}

					if (UserInterface.CheckPushed(3630))
					{
						this.Mode = 250;
					}
				}

				break;

			case 250:
				if (this.ModeTimer == 0.0f)
				{
					GameObject prefabObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/EnergyOfferPrefab"));
					this.energyOffer = prefabObj.GetComponent<EnergyOffer>();
				}

				if (this.energyOffer == null)
				{
					if (UserInterface.CheckPushed(40010))
					{
						this.Mode = 1;
					}
				}

				break;

			// In the out-of-medal dialog, 3510 returns to the main mode and 3520 opens the medal
			// shop.
			case 300:
				if (this.ModeTimer == 0.0f)
				{
					GameObject prefabObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/OutOfMedalPrefab"));
					this.outOfMedal = prefabObj.GetComponent<OutOfMedal>();
				}

				if (this.outOfMedal == null)
				{
					if (UserInterface.CheckPushed(3510))
					{
						this.Mode = 1;
					}

					if (UserInterface.CheckPushed(3520))
					{
						this.Mode = 810;
					}
				}

				break;

			// In the out-of-crystal dialog, 3410 returns to the main mode and 3420 opens the
			// crystal shop.
			case 400:
				if (this.ModeTimer == 0.0f)
				{
					GameObject prefabObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/OutOfCrystalPrefab"));
					this.outOfCrystal = prefabObj.GetComponent<OutOfCrystal>();
				}

				if (this.outOfCrystal == null)
				{
					if (UserInterface.CheckPushed(3410))
					{
						this.Mode = 1;
					}

					if (UserInterface.CheckPushed(3420))
					{
						this.Mode = 800;
					}
				}

				break;

			case 800:
				if (this.ModeTimer == 0.0f)
				{
					GameObject prefabObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/CrystalShopPrefab"));
					this.crystalShop = prefabObj.GetComponent<CrystalShop>();
				}

				if (this.crystalShop == null)
				{
					if (UserInterface.CheckPushed(3710))
					{
						this.Mode = 1;
					}

					if (UserInterface.CheckPushed(3810))
					{
						this.Mode = 1;
					}
				}

				break;

			// From the medal shop, 3420 moves to 811 for a crystal shop. Closing that shop steps
			// Mode back to 810, whose entry step spawns the medal shop again.
			case 810:
				if (this.ModeTimer == 0.0f)
				{
					GameObject prefabObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/MedalShopPrefab"));
					this.medalShop = prefabObj.GetComponent<MedalShop>();
				}

				if (this.medalShop == null)
				{
					if (UserInterface.CheckPushed(3910))
					{
						this.Mode = 1;
					}

					if (UserInterface.CheckPushed(4110))
					{
						this.Mode = 1;
					}

					if (UserInterface.CheckPushed(3420))
					{
						++this.Mode;
					}
				}

				break;

			case 811:
				if (this.ModeTimer == 0.0f)
				{
					GameObject prefabObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/CrystalShopPrefab"));
					this.crystalShop = prefabObj.GetComponent<CrystalShop>();
				}

				if (this.crystalShop == null)
				{
					if (UserInterface.CheckPushed(3710))
					{
						--this.Mode;
					}

					if (UserInterface.CheckPushed(3810))
					{
						--this.Mode;
					}
				}

				break;

			// The energy shop follows the same pattern, with 821 as its nested crystal shop.
			case 820:
				if (this.ModeTimer == 0.0f)
				{
					GameObject prefabObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/EnergyShopPrefab"));
					this.energyShop = prefabObj.GetComponent<EnergyShop>();
				}

				if (this.energyShop == null)
				{
					if (UserInterface.CheckPushed(4210))
					{
						this.Mode = 1;
					}

					if (UserInterface.CheckPushed(4310))
					{
						this.Mode = 1;
					}

					if (UserInterface.CheckPushed(3420))
					{
						++this.Mode;
					}
				}

				break;

			case 821:
				if (this.ModeTimer == 0.0f)
				{
					GameObject prefabObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/CrystalShopPrefab"));
					this.crystalShop = prefabObj.GetComponent<CrystalShop>();
				}

				if (this.crystalShop == null)
				{
					if (UserInterface.CheckPushed(3710))
					{
						--this.Mode;
					}

					if (UserInterface.CheckPushed(3810))
					{
						--this.Mode;
					}
				}

				break;

			// Close saves the equip flags and queues the closing animations. Once they finish, a
			// Start press that is still registered leads to the server steps at 1000; any other
			// exit just finishes the screen.
			case 999:
				if (this.ModeTimer == 0.0f)
				{
					this.Close();
				}

				if (this.windowMain.CheckTaskCompleted())
				{
					if (UserInterface.CheckPushed(2430))
					{
						++this.Mode;
					}
					else
					{
						this.FinishAll();
					}
				}

				break;

			// Saves user data with the loading overlay forced on and energy display updates held
			// off. Success skips two modes to 1002. An error or timeout goes to 1001, whose dialog
			// returns here so the entry step retries.
			case 1000:
				if (this.ModeTimer == 0.0f)
				{
					Loading.ForceOn();
					GlobalMenu.UpdateEnergyDisplay = false;
					ServerAPIController.UserSetData();
				}

				if (ServerAPIController.Completed)
				{
					ServerAPIController.PostUserSetData();
					this.Mode += 2;
				}

				if (ServerAPIController.Error || ServerAPIController.TimeOut)
				{
					++this.Mode;
				}

				break;

			// Waits until the error dialog is gone, then steps back to retry mode 1000.
			case 1001:
				if (this.ModeTimer == 0.0f)
				{
					this.simpleDialogue = SimpleDialogue.RequestErrorDialogue();
				}

				if (this.simpleDialogue == null)
				{
					--this.Mode;
				}

				break;

			case 1002:
				if (this.ModeTimer == 0.0f)
				{
					Loading.ForceOn();

					// Only equipped slots that had no stock on entry were paid with currency, so
					// only their product IDs are sent; slots paid from stock are left out.
					List<string> itemList = new List<string>();

					for (int client = 0; client < 6; ++client)
					{
						int boostNumber = configRound.Boost[client];

						if (Preferences.InfoPlayer.Get_BoostItemEquipped(boostNumber - 1) != 0 && this.boostItemSurplusTrue[client] == 0)
						{
							itemList.Add(this.productId[boostNumber - 1]);
						}
					}

					// With nothing to buy, Mode jumps to 1004 and the method returns at once,
					// skipping ModePostProcess for this frame.
					if (itemList.Count == 0)
					{
						this.Mode += 2;

						return;
					}

					// Success goes on to 1004 and finishing; failure goes to 1003, which returns
					// here for a retry.
					ServerAPIController.CoinBuyItem(Preferences.InfoPlayer.Get_LineMid(), 0, itemList);
				}

				if (ServerAPIController.Completed)
				{
					ServerAPIController.PostCoinBuyItem();
					this.Mode += 2;
				}

				if (ServerAPIController.Error || ServerAPIController.TimeOut)
				{
					++this.Mode;
				}

				break;

			case 1003:
				if (this.ModeTimer == 0.0f)
				{
					this.simpleDialogue = SimpleDialogue.RequestErrorDialogue();
				}

				if (this.simpleDialogue == null)
				{
					--this.Mode;
				}

				break;

			case 1004:
				this.FinishAll();

				break;
		}

		this.ModePostProcess();
	}

	// 画面を有効化する
	private void SetEnabled(bool enabled)
	{
		// Toggles all top-level groups together. The character, texts and figures were added under
		// windowMain or a button group rather than being listed here.
		this.black.Enabled = enabled;
		this.headLine.Enabled = enabled;
		this.windowMain.Enabled = enabled;
		this.machine0.Enabled = enabled;
		this.machine1.Enabled = enabled;
		this.buttonClose.Enabled = enabled;
		this.buttonCharacterChange.Enabled = enabled;
		this.buttonItemInstruction.Enabled = enabled;
		this.buttonStart.Enabled = enabled;

		for (int set = 0; set < 6; ++set)
		{
			this.buttonBoostItem[set].Enabled = enabled;
		}

		this.buttonFriendHelp.Enabled = enabled;
	}

	// 状態をチェックして、ボタンをタッチ可能にするかどうかを決める
	private void CheckPushableRestricted(int number)
	{
		ConfigRound configRound = CommonController.RoundDefine[Preferences.InfoPlayer.Get_Round()];

		// Sets Pushable for one slot: 0 for a locked or empty slot, 23 when an unpressed slot's
		// medal or crystal price exceeds the balance, and 1 otherwise. For example, priceMedal 300
		// with 250 medals gives 23, while a stock-paid slot has both prices at 0 and gets 1. A
		// pressed slot keeps its current value.
		if (Preferences.InfoPlayer.Get_BoostItemOpened() == 0 || configRound.Boost[number] == 0)
		{
			this.buttonBoostItem[number].Pushable = 0;
		}
		else if (!this.buttonBoostItem[number].Pushed)
		{
			if (Preferences.InfoPlayer.Get_Medal() < this.priceMedal[number] || Preferences.InfoPlayer.Get_Crystal() < this.priceCrystal[number])
			{
				this.buttonBoostItem[number].Pushable = 23;
			}
			else
			{
				this.buttonBoostItem[number].Pushable = 1;
			}
		}
	}

	// 様子に応じて点灯するランプを変える
	private void SetBoostButtonLamp(int number)
	{
		// Part 0 is the lit lamp for a pressed slot and part 1 the unlit one; exactly one of the
		// two is shown.
		if (this.buttonBoostItem[number].Pushed)
		{
			this.buttonBoostItem[number].PartsList[0].SetRendererEnabledParts(true);
			this.buttonBoostItem[number].PartsList[1].SetRendererEnabledParts(false);
		}
		else
		{
			this.buttonBoostItem[number].PartsList[0].SetRendererEnabledParts(false);
			this.buttonBoostItem[number].PartsList[1].SetRendererEnabledParts(true);
		}
	}

	// 補正のアイテムの購入を取り消す
	private void RestorePreservedMedalAndCrystal()
	{
		// Refunds every pressed slot: stock returns to slots that had stock on entry, and both
		// recorded prices go back to the wallet. Because Awake already charged the boosts left
		// equipped, those are refunded too.
		ConfigRound configRound = CommonController.RoundDefine[Preferences.InfoPlayer.Get_Round()];

		for (int equip = 0; equip < 6; ++equip)
		{
			if (this.buttonBoostItem[equip].Pushed)
			{
				if (boostItemSurplusTrue[equip] > 0)
				{
					int boostNumber = configRound.Boost[equip];
					Preferences.InfoPlayer.Set_BoostItemSurplus(boostNumber - 1, Preferences.InfoPlayer.Get_BoostItemSurplus(boostNumber - 1) + 1);
				}

				Preferences.InfoPlayer.AddMedal(priceMedal[equip]);
				Preferences.InfoPlayer.AddCrystal(priceCrystal[equip]);
			}
		}
	}

	/// <summary>
	/// Re-applies the charge for every pressed slot, mirroring RestorePreservedMedalAndCrystal.
	/// Running it twice without a refund in between charges twice.
	/// </summary>
	public void AdjustBoostItemCost()
	{
		ConfigRound configRound = CommonController.RoundDefine[Preferences.InfoPlayer.Get_Round()];

		for (int boostPushed = 0; boostPushed < 6; ++boostPushed)
		{
			int boostNumber = configRound.Boost[boostPushed];

			if (this.buttonBoostItem[boostPushed].Pushed)
			{
				if (boostItemSurplusTrue[boostPushed] > 0)
				{
					Preferences.InfoPlayer.Set_BoostItemSurplus(boostNumber - 1, Preferences.InfoPlayer.Get_BoostItemSurplus(boostNumber - 1) - 1);
				}

				Preferences.InfoPlayer.AddMedal(-this.priceMedal[boostPushed]);
				Preferences.InfoPlayer.AddCrystal(-this.priceCrystal[boostPushed]);
			}
		}
	}

	// 開く
	private void Open()
	{
		// The two machine halves start moving before the window tasks are queued.
		this.OpenMachine();

		this.AddTaskSetOpenFade(this.black);
		this.AddTaskSetOpenUpperWindow(this.headLine);
		this.AddTaskSetOpenCenterWindow(this.windowMain);
		this.AddTaskSetOpenRightCancelButton(this.buttonClose, 2410, 1, 1, 0);

		int characterHold = 1;

		// Before 3 cleared rounds, the character change button is greyed and gets 0 in place of
		// characterHold.
		if (Preferences.InfoPlayer.GetClearedRound() < 3)
		{
			characterHold = 0;
			this.buttonCharacterChange.PartsList[0].SetColor(new Color(0.5f, 0.5f, 0.5f, 1.0f));
		}

		this.AddTaskSetOpenCenterDecideButtonBubble(this.buttonCharacterChange, 2420, 1, characterHold, 0);
		this.AddTaskSetOpenCenterDecideButton(this.buttonItemInstruction, 2460, 1, 1, 0);
		this.AddTaskSetOpenLowerDecideButtonBubble(this.buttonStart, 2430, 1, 1, 0);

		ConfigRound configRound = CommonController.RoundDefine[Preferences.InfoPlayer.Get_Round()];

		for (int set = 0; set < 6; ++set)
		{
			int boostNumber = configRound.Boost[set];
			// Each boost button opens with ID 2440 + slot, and its saved equip flag is passed as
			// the last argument.
			this.AddTaskSetOpenCenterDecideButton(this.buttonBoostItem[set], 2440 + set, 2, 1, Preferences.InfoPlayer.Get_BoostItemEquipped(boostNumber - 1));
		}

		// Friend help gets 0 where most other buttons get 1 in the fourth argument.
		this.AddTaskSetOpenCenterDecideButton(this.buttonFriendHelp, 2450, 1, 0, 0);
	}

	// 閉じる
	private void Close()
	{
		// Buttons without a close task of their own are attached to windowMain before the window's
		// close task is queued; buttonClose and buttonStart get dedicated tasks below.
		this.buttonCharacterChange.ChangeParent(this.windowMain);
		this.buttonItemInstruction.ChangeParent(this.windowMain);

		ConfigRound configRound = CommonController.RoundDefine[Preferences.InfoPlayer.Get_Round()];

		for (int set = 0; set < 6; ++set)
		{
			int boostNumber = configRound.Boost[set];
			// The pressed state is saved on every exit. After a refund the items stay flagged as
			// equipped, so Awake charges them again the next time the screen opens.
			Preferences.InfoPlayer.Set_BoostItemEquipped(boostNumber - 1, this.buttonBoostItem[set].Pushed ? 1 : 0);
			this.buttonBoostItem[set].ChangeParent(this.windowMain);
		}

		this.buttonFriendHelp.ChangeParent(this.windowMain);

		this.CloseMachine();

		this.AddTaskSetCloseFade(this.black);
		this.AddTaskSetCloseUpperWindow(this.headLine);
		this.AddTaskSetCloseCenterWindow(this.windowMain);
		this.AddTaskSetCloseRightCancelButton(this.buttonClose);
		this.AddTaskSetCloseLowerDecideButton(this.buttonStart);
	}

	// 機械を開ける
	private void OpenMachine()
	{
		// Each half gets a task whose x values mirror the other half's (-4.4 to -machineOffset on
		// the left, 4.4 to machineOffset on the right), followed by an identical second task.
		this.machine0.AddTask(new float[] { 20.0f, 0.0f, 30.0f, 4.0f, -4.4f, 0.0f, -machineOffset, 0.0f });
		this.machine1.AddTask(new float[] { 20.0f, 0.0f, 30.0f, 4.0f, 4.4f, 0.0f,  machineOffset, 0.0f });
		this.machine0.AddTask(new float[] { 60.0f, -18.0f, 18.0f, 0.0f, 0.15f });
		this.machine1.AddTask(new float[] { 60.0f, -18.0f, 18.0f, 0.0f, 0.15f });
	}

	// 機械を閉じる
	private void CloseMachine()
	{
		// Same task layout with the start and end points swapped, so the halves move back out to
		// ±4.4.
		this.machine0.AddTask(new float[] { 20.0f, 0.0f, 10.0f, 2.0f, -machineOffset, 0.0f, -4.4f, 0.0f });
		this.machine1.AddTask(new float[] { 20.0f, 0.0f, 10.0f, 2.0f,  machineOffset, 0.0f, 4.4f, 0.0f });
	}

	// 終了
	private void FinishAll()
	{
		// Slots 1 to 5 were made with DuplicatePartsGroup and are finished with their parts here;
		// slot 0, built from the map like the other groups, is not finished in this loop.
		for (int finish = 1; finish < 6; ++finish)
		{
			this.buttonBoostItem[finish].FinishWithParts();
		}

		this.Finish();
	}
}
