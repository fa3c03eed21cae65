// Stand-in for the game server's logic: users (created at first login), coins, item purchases,
// mail, invites, EP lists, ranking and gacha, all kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
	public class ApiError : Exception
	{
		public int Code;

		public ApiError(int code, string reason) : base(reason)
		{
			Code = code;
		}
	}

	public class Request
	{
		public string Path;
		public Dictionary<string, string> Query = new Dictionary<string, string>();
		public Dictionary<string, object> Body = new Dictionary<string, object>();
		public string MemberNo;
		public string MemberMid;
		public string Session;
	}

	public class User
	{
		public int Id;
		public string Mid;
		public string RankingName;
		public string Session;
		public Dictionary<string, object> Rec = new Dictionary<string, object>();
		public long CrystalPay, CrystalFree, MedalPay, MedalFree;
		public long Saved;
		public int TimeLinePosts;
		public List<string> Invited = new List<string>();
		public HashSet<int> CheckPoints = new HashSet<int>();
	}

	public class Mail
	{
		public int Id, To, From, SendKind;
		public string GetKind, Count;
		public long Regist;
		public bool Open;
	}

	public class Game
	{
		public const int ErrorSession = 10009;
		public const int ErrorRequest = 10010;
		public const int ErrorCoinShort = 40001;
		public const int ErrorGachaMastered = 50001;
		public const int ErrorInvite = 70002;

		const long CrystalMax = 9999, MedalMax = 999999, EnergyPointMax = 990;
		const long Week = 7 * 24 * 3600;
		const long MailKeep = 30 * 24 * 3600;
		static readonly long RankingEpoch = new DateTimeOffset(2015, 1, 5, 0, 0, 0, TimeSpan.FromHours(9)).ToUnixTimeSeconds();	// a Monday, Japan time

		static readonly Dictionary<string, int> arrays = new Dictionary<string, int> {
			{ "PaddleHave", 200 }, { "PaddleLevel", 200 }, { "PaddleExp", 200 }, { "UpgradeLevel", 3 },
			{ "RoundCleared", 1000 }, { "RoundGetStar", 1000 }, { "RoundHighScore", 1000 }, { "Achievement", 100 },
			{ "BoostItemSurplus", 30 }, { "BoostItemFree", 30 }, { "BoostItemEquipped", 30 }, { "TutorialPlayed", 64 },
		};
		static readonly string[] scalars = {
			"Energy", "EnergyRanking", "EnergyPoint", "Level", "Exp", "PaddleEquipped", "Area", "AreaKey", "Round",
			"RankingFiltered", "RankingHighScoreTotal", "FriendCount", "NormalGachaCount", "PremiumGachaCount",
			"RankingStagePlayCount", "TotalBlockVanishCount", "TotalInvaderVanishCount", "ContinueCount", "TutorialLevel",
			"RankingStageOpened", "BoostItemOpened", "EnergyRecoveryRest", "EnergyRankingRecoveryRest",
			"LoginNewDay", "LoginDayCount", "LoginDate",
		};
		static readonly string[] serverOwned = { "LoginNewDay", "LoginDayCount", "LoginDate", "EnergyRecoveryRest", "EnergyRankingRecoveryRest" };

		const int FriendRankingMax = 501;	// the player and up to 500 friends

		public GameData Data;
		public string CdnUrl = string.Empty;
		public Dictionary<int, User> Users = new Dictionary<int, User>();
		public List<Mail> Mails = new List<Mail>();
		public Dictionary<string, User> Reservations = new Dictionary<string, User>();
		Dictionary<string, long> lastSent = new Dictionary<string, long>();		// "from,to,kind" -> time
		Dictionary<long, Dictionary<int, long>> scores = new Dictionary<long, Dictionary<int, long>>();	// ranking period -> user -> score
		HashSet<string> rewarded = new HashSet<string>();
		Random random = new Random(1);
		int periodShift;
		int friendCount;
		int nextOrder = 1;

		public Game(GameData data)
		{
			Data = data;
			int k = 0;
			foreach (Dictionary<string, object> friend in data.Friends.Where(f => f.ContainsKey("game") && (bool)f["game"])) {
				AddPlayingFriend((string)friend["mid"], (string)friend["displayName"], k++);
			}
			friendCount = k;
		}

		public static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		////////////////////////////////////////////////////////////////
		// called by the tests

		// closes the running ranking period; the next one starts
		public void EndRankingPeriod()
		{
			lock (this) {
				periodShift++;
			}
		}

		////////////////////////////////////////////////////////////////

		public List<object> Handle(Request r, out string session)
		{
			session = null;
			switch (r.Path) {
			case "/user/login":
				User player = Login(r);
				session = player.Session;
				return List(Record(player, true));
			case "/user/verifytoken":
				if (!Users.Values.Any(x => x.Mid == Str(r, "Mid")) || Str(r, "TokenV") == string.Empty) {
					throw new ApiError(ErrorRequest, "token not verified");
				}
				return List();
			case "/config/getgametime":
				return List(Dict("ServerTime", Now()));
			}

			User u;
			if (!Users.TryGetValue(ParseInt(r.MemberNo), out u) || u.Session == null || u.Session != r.Session) {
				throw new ApiError(ErrorSession, "session expired");
			}
			session = u.Session;
			RecoverEnergy(u, Now());
			switch (r.Path) {
			case "/user/getdata":
				return List(Record(Member((int)Long(r, "MemberNo"))));
			case "/user/getmultidata":
				return Csv(r.Body, "MemberNo").Select(ParseInt).Where(Users.ContainsKey).Select(id => (object)Record(Users[id])).ToList();
			case "/user/getmultidata2":
				return Csv(r.Body, "Mid").Select(mid => {
					User f = Users.Values.FirstOrDefault(x => x.Mid == mid);
					return f != null ? (object)Record(f) : Dict("LineMid", mid);
				}).ToList();
			case "/user/setdata":
				foreach (KeyValuePair<string, object> kv in r.Body) {
					if (u.Rec.ContainsKey(kv.Key) && !serverOwned.Contains(kv.Key)) {
						u.Rec[kv.Key] = kv.Value is string ? kv.Value : Convert.ToInt64(kv.Value);
					}
				}
				u.Saved = Now();
				return List(Record(u));
			case "/user/stageend":
				return StageEnd(u, r);
			case "/coin/balance":
				OwnMid(u, r);
				return List(Coin(u));
			case "/coin/reserve":
				return Reserve(u, r);
			case "/coin/buyitem":
				OwnMid(u, r);
				return BuyItem(u, Csv(r.Body, "ItemCode"));
			case "/coin/buyupgradeitem":
				OwnMid(u, r);
				return BuyUpgrade(u, Csv(r.Body, "ItemId"));
			case "/invite/getdata":
				return u.Invited.Count == 0 ? List() : List(Dict("InviteList", string.Join(",", u.Invited)));
			case "/invite/setdata":
				return Invite(u, Str(r, "Mid"));
			case "/list/getsendep":
				return WaitList(u, Csv(r.Body, "MemberNo"), new int[] { 1, 2 }, Data.SettingInt("SendRecoverTime"));
			case "/list/gethelpep":
				return WaitList(u, Csv(r.Body, "MemberNo"), new int[] { 10 }, Data.SettingInt("RequestRecoverTime"));
			case "/list/gethelpkey":
				return WaitList(u, Csv(r.Body, "MemberNo"), new int[] { 11 }, Data.SettingInt("KeyRequestRecoverTime"));
			case "/mail/getdata":
				long now = Now();
				return Mails.Where(m => m.To == u.Id && !m.Open).OrderByDescending(m => m.Id).Select(m => (object)Dict(
					"Id", m.Id, "FromMemberNo", m.From, "MessageNo", 0, "SendKind", m.SendKind, "GetKind", m.GetKind,
					"Count", m.Count, "ElapsedTime", now - m.Regist, "RegistDate", m.Regist, "IsOpen", m.Open ? 1 : 0)).ToList();
			case "/mail/createdata":
				return CreateMail(u, r);
			case "/mail/readdata":
				Mail mail = Mails.FirstOrDefault(m => m.Id == Long(r, "MailId") && m.To == u.Id);
				if (mail == null || Expired(mail)) {
					throw new ApiError(ErrorRequest, "no such mail or kept too long");
				}
				return mail.Open ? List() : List(ReadMail(u, mail));
			case "/mail/readall":
				long last = Long(r, "MailId");
				return Mails.Where(m => m.To == u.Id && !m.Open && m.Id <= last && !Expired(m)).ToList().Select(m => (object)ReadMail(u, m)).ToList();
			case "/ranking/getdata":
				return List(Ranking(u, (int)Long(r, "Type"), null, (int)Long(r, "Offset"), (int)Long(r, "Count")));
			case "/ranking/getfrienddata":
				return List(Ranking(u, (int)Long(r, "Type"), Csv(r.Body, "MemberNo").Select(ParseInt).ToList(), 1, FriendRankingMax));
			case "/ranking/setdata":
				Scores(Period()).TryGetValue(u.Id, out long best);
				Scores(Period())[u.Id] = Math.Max(best, Long(r, "RankingScore"));
				u.RankingName = Str(r, "UserName");
				return List();
			case "/gacha/getdata":
				return Gacha(u, (int)Long(r, "GachaId"));
			case "/config/getgameconfig":
				return List(Dict("setting", Dict("RawData", Data.ConfigXml.Replace("{cdn}", CdnUrl))));
			case "/config/getcoinlist":
				return List(Dict("shopcoin", Data.CoinList));
			case "/config/getitemlist":
				return List(Dict("shopitem", Data.ItemList));
			case "/line/timelinepost":
				if ((string)r.Body["Mid"] != u.Mid) {
					throw new ApiError(ErrorRequest, "not the player's timeline");
				}
				u.TimeLinePosts++;
				return List();
			}
			throw new ApiError(ErrorRequest, "unknown path " + r.Path);
		}

		////////////////////////////////////////////////////////////////
		// users

		User NewUser(string mid)
		{
			User u = new User();
			u.Id = Users.Count + 1;
			u.Mid = mid;
			u.RankingName = string.Empty;
			foreach (string key in scalars) {
				u.Rec[key] = 0L;
			}
			foreach (KeyValuePair<string, int> kv in arrays) {
				u.Rec[kv.Key] = string.Join(",", Enumerable.Repeat("0", kv.Value));
			}
			u.Rec["Area"] = 1L;
			u.Rec["Round"] = 1L;
			foreach (string key in new string[] { "Energy", "EnergyRanking", "EnergyPoint", "Level" }) {
				u.Rec[key] = (long)Data.NewUser[key];
			}
			int paddle = (int)(long)Data.NewUser["Paddle"];
			u.Rec["PaddleEquipped"] = (long)paddle;
			AddPaddle(u, paddle);
			u.CrystalFree = (long)Data.NewUser["Crystal"];
			u.MedalFree = (long)Data.NewUser["Medal"];
			Users[u.Id] = u;
			return u;
		}

		// the friends who play send a new player EP and ask for EP in turn
		void GreetNewPlayer(User u)
		{
			foreach (User friend in Users.Values.Where(f => f.Id <= friendCount)) {
				bool gift = friend.Id % 2 == 1;
				SendMail(u.Id, friend.Id, gift ? 1 : 10, gift ? "3" : "0", gift ? "" + Data.SettingInt("ReceiveEnergyPoint") : "0");
				lastSent[friend.Id + "," + u.Id + "," + (gift ? 1 : 10)] = Now();
			}
		}

		// a LINE friend who already plays: some progress and ranking scores
		void AddPlayingFriend(string mid, string name, int k)
		{
			User u = NewUser(mid);
			u.RankingName = new string(name.Take(2).ToArray()) + "******";
			long[] cleared = Arr(u, "RoundCleared"), star = Arr(u, "RoundGetStar"), high = Arr(u, "RoundHighScore");
			int rounds = Math.Min(12, 2 + 2 * k);
			for (int i = 0; i <= rounds; i++) {
				cleared[i] = 1;
				star[i] = i == 0 ? 0 : 1 + (i + k) % 3;
				high[i] = i == 0 ? 0 : 1000L * i * (2 + (i + k) % 3) + 137 * k;
			}
			SetArr(u, "RoundCleared", cleared);
			SetArr(u, "RoundGetStar", star);
			SetArr(u, "RoundHighScore", high);
			u.Rec["Round"] = (long)rounds + 1;
			u.Rec["Level"] = (long)rounds + 1;
			u.Rec["TutorialLevel"] = 3L;
			int paddle = (3 + 5 * k) % Data.PaddleLevelMax.Count;
			AddPaddle(u, paddle);
			u.Rec["PaddleEquipped"] = (long)paddle;
			u.Rec["LoginDate"] = Now();
			Scores(Period() - 1)[u.Id] = 2500 + 1500L * k;
			if (k % 3 != 2) {
				Scores(Period())[u.Id] = 3000 + 1700L * k;
			}
		}

		User Login(Request r)
		{
			if (string.IsNullOrEmpty(r.MemberMid)) {
				throw new ApiError(ErrorRequest, "no member id");
			}
			User u = Users.Values.FirstOrDefault(x => x.Mid == r.MemberMid);
			if (u == null) {
				u = NewUser(r.MemberMid);
				// a guest (no LINE access token) has no LINE friends to greet it
				if (Str(r, "TokenA") != string.Empty) {
					GreetNewPlayer(u);
				}
			}
			long now = Now();
			if (u.Saved != 0) {
				RecoverEnergy(u, now);
			}
			long last = (long)u.Rec["LoginDate"];
			if (last == 0 || JapanDay(last) != JapanDay(now)) {
				long days = (long)u.Rec["LoginDayCount"] + 1;
				u.Rec["LoginNewDay"] = 1L;
				u.Rec["LoginDayCount"] = days;
				int i = (int)((days - 1) % Data.LoginBonusKind.Count);
				SendMail(u.Id, 0, 105, "" + Data.LoginBonusKind[i], "" + Data.LoginBonusCount[i]);
			} else {
				u.Rec["LoginNewDay"] = 0L;
			}
			u.Rec["LoginDate"] = now;
			u.Saved = now;
			u.Session = Guid.NewGuid().ToString("N");
			return u;
		}

		static DateTime JapanDay(long time)
		{
			return DateTimeOffset.FromUnixTimeSeconds(time).ToOffset(TimeSpan.FromHours(9)).Date;
		}

		// energy comes back with time on the server as on the device, at each request
		void RecoverEnergy(User u, long now)
		{
			Recover(u, "Energy", "EnergyRecoveryRest", Data.SettingInts("EnergyMax")[0], Data.SettingInt("EnergyRecoverTime"), now - u.Saved);
			Recover(u, "EnergyRanking", "EnergyRankingRecoveryRest", Data.SettingInts("EnergyRankingMax")[0], Data.SettingInt("EnergyRankingRecoverTime"), now - u.Saved);
			u.Saved = now;
		}

		// the timer goes on from where it was; it starts when the energy falls below the maximum
		static void Recover(User u, string key, string restKey, int max, int time, long elapsed)
		{
			long energy = (long)u.Rec[key], rest = (long)u.Rec[restKey];
			if (energy < max) {
				rest = (rest == 0 ? time : rest) - elapsed;
				for (; energy < max && rest <= 0; rest += time) {
					energy++;
				}
			}
			u.Rec[key] = energy;
			u.Rec[restKey] = energy >= max ? 0 : rest;
		}

		User Member(int id)
		{
			if (!Users.ContainsKey(id)) {
				throw new ApiError(ErrorRequest, "no such member " + id);
			}
			return Users[id];
		}

		static void OwnMid(User u, Request r)
		{
			if (Str(r, "Mid") != u.Mid) {
				throw new ApiError(ErrorRequest, "not the player's account");
			}
		}

		// the login dates and energy timers go out with the login only
		static Dictionary<string, object> Record(User u, bool login = false)
		{
			Dictionary<string, object> record = new Dictionary<string, object>(u.Rec);
			if (!login) {
				foreach (string key in serverOwned) {
					record.Remove(key);
				}
			}
			record["MemberNo"] = u.Id;
			record["LineMid"] = u.Mid;
			return record;
		}

		static long[] Arr(User u, string key)
		{
			return ((string)u.Rec[key]).Split(',').Select(s => long.Parse(s, CultureInfo.InvariantCulture)).ToArray();
		}

		static void SetArr(User u, string key, long[] values)
		{
			u.Rec[key] = string.Join(",", values);
		}

		void Add(User u, string key, long add, long max)
		{
			u.Rec[key] = Math.Max(0, Math.Min(max, (long)u.Rec[key] + add));
		}

		void AddPaddle(User u, int number)
		{
			int[] levelMax = Data.PaddleLevelMax[number];
			long[] have = Arr(u, "PaddleHave"), level = Arr(u, "PaddleLevel"), exp = Arr(u, "PaddleExp");
			if (have[number] < levelMax.Length) {
				have[number]++;
			}
			if (level[number] < levelMax[have[number] - 1]) {
				exp[number] = 0;
				level[number]++;
			}
			SetArr(u, "PaddleHave", have);
			SetArr(u, "PaddleLevel", level);
			SetArr(u, "PaddleExp", exp);
		}

		// what a reward kind (Mail.GetKind...) gives
		void Give(User u, int kind, long count)
		{
			switch (kind) {
			case 1: u.CrystalFree += Math.Min(count, CrystalMax - u.CrystalPay - u.CrystalFree); break;
			case 2: u.MedalFree += Math.Min(count, MedalMax - u.MedalPay - u.MedalFree); break;
			case 3: Add(u, "EnergyPoint", count, EnergyPointMax); break;
			case 4: Add(u, "Energy", count, Data.SettingInts("EnergyMax")[1]); break;
			case 5: Add(u, "EnergyRanking", count, Data.SettingInts("EnergyRankingMax")[1]); break;
			case 6: Add(u, "AreaKey", count, 3); break;
			case 7: AddPaddle(u, (int)count); break;
			case 8: case 9: case 10: case 11: case 12: case 13:
				long[] boost = Arr(u, "BoostItemSurplus");
				boost[kind - 8] = Math.Min(99, boost[kind - 8] + count);
				SetArr(u, "BoostItemSurplus", boost);
				break;
			}
		}

		////////////////////////////////////////////////////////////////
		// coins

		static Dictionary<string, object> Coin(User u)
		{
			return Dict(
				"Coin1", Dict("total", u.CrystalPay + u.CrystalFree, "pay", u.CrystalPay, "nopay", u.CrystalFree),
				"Coin2", Dict("total", u.MedalPay + u.MedalFree, "pay", u.MedalPay, "nopay", u.MedalFree));
		}

		// free coins are spent first
		static void Pay(ref long pay, ref long free, long price)
		{
			long fromFree = Math.Min(free, price);
			free -= fromFree;
			pay -= price - fromFree;
		}

		void Charge(User u, long crystal, long medal, long ep)
		{
			if (u.CrystalPay + u.CrystalFree < crystal || u.MedalPay + u.MedalFree < medal || (long)u.Rec["EnergyPoint"] < ep) {
				throw new ApiError(ErrorCoinShort, "not enough coins");
			}
			Pay(ref u.CrystalPay, ref u.CrystalFree, crystal);
			Pay(ref u.MedalPay, ref u.MedalFree, medal);
			u.Rec["EnergyPoint"] = (long)u.Rec["EnergyPoint"] - ep;
		}

		List<object> Reserve(User u, Request r)
		{
			OwnMid(u, r);
			Dictionary<string, object> coin = Data.CoinList.FirstOrDefault(c => (string)c["ProductID"] == Str(r, "ProductId"));
			if (coin == null) {
				throw new ApiError(ErrorRequest, "no such product");
			}
			string orderId = string.Format("{0}{1:000000}", u.Id, nextOrder++);
			Reservations[orderId] = u;
			return List(Dict("productId", coin["ProductID"], "cpId", "avsi", "currency", "JPY", "price", coin["ItemPrice"],
				"location", "JP", "orderId", orderId, "reservationStatus", "0"));
		}

		List<object> BuyItem(User u, List<string> codes)
		{
			List<Dictionary<string, object>> items = codes.Select(code => Data.Item(code) ?? throw new ApiError(ErrorRequest, "no such item " + code)).ToList();
			Charge(u, items.Sum(i => (long)i["ItemPrice1"]), items.Sum(i => (long)i["ItemPrice2"]), items.Sum(i => (long)i["ItemPrice3"]));
			List<object> result = new List<object>();
			foreach (Dictionary<string, object> item in items) {
				int use = (int)(long)item["ItemUseType"];
				if (use >= 1 && use <= 5) {
					Give(u, use, (long)item["ItemUseValue1"]);
				}
				result.Add(Dict("ItemCode", item["ItemCode"], "CoinBalance", Coin(u)));
			}
			return List(Dict("User", Record(u), "Result", result));
		}

		List<object> BuyUpgrade(User u, List<string> types)
		{
			List<object> result = new List<object>();
			foreach (string type in types) {
				int t = ParseInt(type);
				long[] level = Arr(u, "UpgradeLevel");
				if (!Data.UpgradeLevelMax.ContainsKey(t) || level[t] >= Data.UpgradeLevelMax[t]) {
					throw new ApiError(ErrorRequest, "no upgrade left");
				}
				Charge(u, 0, Data.UpgradePrice[t][level[t]], 0);
				level[t]++;
				SetArr(u, "UpgradeLevel", level);
				result.Add(Dict("ItemCode", type, "CoinBalance", Coin(u)));
			}
			return List(Dict("User", Record(u), "Result", result));
		}

		List<object> StageEnd(User u, Request r)
		{
			int stage = (int)Long(r, "StageNo");
			Give(u, 2, (long)Math.Round(Long(r, "GetMedal") * double.Parse(Str(r, "GetMedalRatio"), CultureInfo.InvariantCulture)));
			int crystal;
			if (Long(r, "EndReason") == 0) {
				long[] cleared = Arr(u, "RoundCleared");
				cleared[stage] = 1;
				SetArr(u, "RoundCleared", cleared);
			}
			if (Long(r, "EndReason") == 0 && Data.RoundCrystal.TryGetValue(stage, out crystal) && crystal > 0 && u.CheckPoints.Add(stage)) {
				SendMail(u.Id, 0, 109, "1", "" + crystal);
			}
			return List(Dict("User", Record(u), "Result", List(Dict("CoinBalance", Coin(u)))));
		}

		List<object> Gacha(User u, int gachaId)
		{
			string countKey = gachaId == 1 ? "NormalGachaCount" : "PremiumGachaCount";
			int[] ranks = gachaId == 1 ? new int[] { 0, 1 } : new int[] { 1, 2, 3 };
			long[] have = Arr(u, "PaddleHave");
			List<int> pool = Data.PaddleRank.Where(p => ranks.Contains(p.Value) && have[p.Key] < Data.PaddleLevelMax[p.Key].Length).Select(p => p.Key).ToList();
			if (pool.Count == 0) {
				throw new ApiError(ErrorGachaMastered, "every character of this gacha is mastered");
			}
			if ((long)u.Rec[countKey] > 0) {
				Dictionary<string, object> item = Data.ItemById(gachaId == 1 ? 30 : 29);
				Charge(u, (long)item["ItemPrice1"], (long)item["ItemPrice2"], 0);
			}
			int hit = pool[random.Next(pool.Count)];
			AddPaddle(u, hit);
			u.Rec[countKey] = (long)u.Rec[countKey] + 1;
			return List(Dict("HitPaddle", Dict("id", hit), "User", Record(u), "CoinBalance", Coin(u)));
		}

		////////////////////////////////////////////////////////////////
		// invites

		List<object> Invite(User u, string mid)
		{
			if (u.Invited.Contains(mid) || Users.Values.Any(x => x.Mid == mid)) {
				throw new ApiError(ErrorInvite, "already invited or playing");
			}
			u.Invited.Add(mid);
			SendMail(u.Id, 0, 101, "2,3", Data.SettingInt("MedalByInvite") + "," + Data.SettingInt("EnergyPointByInvite"));
			List<int> kind = new List<int>(), count = new List<int>();
			int[] reward = Data.Invite.FirstOrDefault(i => i[0] == u.Invited.Count);
			if (reward != null) {
				int[] kinds = { 1, 2, 3, 7 };
				for (int i = 0; i < 4; i++) {
					if (reward[i + 1] != 0) {
						kind.Add(kinds[i]);
						count.Add(reward[i + 1]);
					}
				}
				SendRewardMails(u, 102, kind, count);
			}
			return List(Dict("InviteList", string.Join(",", u.Invited), "BonusGet", reward != null ? 1 : 0,
				"BonusKind", string.Join(",", kind), "BonusCount", string.Join(",", count)));
		}

		////////////////////////////////////////////////////////////////
		// mail and EP

		void SendMail(int to, int from, int sendKind, string getKind, string count)
		{
			Mails.Add(new Mail { Id = Mails.Count + 1, To = to, From = from, SendKind = sendKind, GetKind = getKind, Count = count, Regist = Now() });
		}

		// a mail carries up to three rewards
		void SendRewardMails(User u, int sendKind, List<int> kind, List<int> count)
		{
			for (int i = 0; i < kind.Count; i += 3) {
				SendMail(u.Id, 0, sendKind, string.Join(",", kind.Skip(i).Take(3)), string.Join(",", count.Skip(i).Take(3)));
			}
		}

		List<object> CreateMail(User u, Request r)
		{
			int to = (int)Long(r, "MemberNo");
			int sendKind = (int)Long(r, "SendKind");
			string getKind = Str(r, "GetKind"), count = Str(r, "Count");
			if (to == 0) {
				// a bonus the player earned (timeline post, friend inform) comes from the management
				if (sendKind < 100) {
					throw new ApiError(ErrorRequest, "no receiver");
				}
				SendMail(u.Id, 0, sendKind, getKind, count);
				return List();
			}
			Member(to);
			SendMail(to, u.Id, sendKind, getKind, count);
			lastSent[u.Id + "," + to + "," + sendKind] = Now();
			if (sendKind == 1 && Data.SettingInt("SendEnergyPoint") > 0) {
				SendMail(u.Id, 0, 100, "3", "" + Data.SettingInt("SendEnergyPoint"));
			}
			return List();
		}

		// a mail is kept 30 days; after that it can't be received
		static bool Expired(Mail mail)
		{
			return Now() - mail.Regist > MailKeep;
		}

		Dictionary<string, object> ReadMail(User u, Mail mail)
		{
			mail.Open = true;
			int[] kind = GameData.Ints(mail.GetKind), count = GameData.Ints(mail.Count);
			for (int i = 0; i < kind.Length && i < 3; i++) {
				Give(u, kind[i], count[i]);
			}
			// EP from a friend taken in time brings a bonus
			bool bonus = (mail.SendKind == 1 || mail.SendKind == 2) && Now() - mail.Regist <= Data.SettingInt("ReceiveBonusTime");
			int bonusEp = bonus ? Data.SettingInt("ReceiveBonusEnergyPoint") : 0, bonusMedal = bonus ? Data.SettingInt("ReceiveBonusMedal") : 0;
			Give(u, 3, bonusEp);
			Give(u, 2, bonusMedal);
			return Dict("Id", mail.Id, "BonusGet", bonus ? 1 : 0, "BonusEnergyPoint", bonusEp, "BonusMedal", bonusMedal);
		}

		List<object> WaitList(User u, List<string> friends, int[] kinds, int wait)
		{
			List<object> result = new List<object>();
			foreach (int to in friends.Select(ParseInt)) {
				long sent = kinds.Select(k => lastSent.TryGetValue(u.Id + "," + to + "," + k, out long t) ? t : 0).Max();
				long left = sent + wait - Now();
				if (sent != 0 && left > 0) {
					result.Add(Dict("ToMemberNo", to, "LeftTime", left));
				}
			}
			return result;
		}

		////////////////////////////////////////////////////////////////
		// ranking: weekly periods from Monday 0:00 Japan time

		long Period()
		{
			return (Now() - RankingEpoch) / Week + periodShift;
		}

		Dictionary<int, long> Scores(long period)
		{
			if (!scores.ContainsKey(period)) {
				scores[period] = new Dictionary<int, long>();
			}
			return scores[period];
		}

		// users in order with their rank (1 = best); among the given members only when members is set
		List<KeyValuePair<int, long>> Order(long period, ICollection<int> members)
		{
			return Scores(period).Where(s => s.Value > 0 && (members == null || members.Contains(s.Key)))
				.OrderByDescending(s => s.Value).ThenBy(s => s.Key).ToList();
		}

		int Rank(long period, int userId, ICollection<int> members)
		{
			return Order(period, members).FindIndex(s => s.Key == userId) + 1;
		}

		int Grade(long period, int userId)
		{
			int rank = Rank(period, userId, null);
			int grade = Data.RankingReward.FindIndex(g => rank >= g[0] && rank <= g[1]);
			return rank == 0 || grade < 0 ? 6 : grade;
		}

		Dictionary<string, object> Ranking(User u, int type, List<int> friends, int offset, int count)
		{
			long period = Period() - (type == 1 ? 1 : 0);
			HashSet<int> members = friends == null ? null : new HashSet<int>(friends.Concat(new int[] { u.Id }));
			List<KeyValuePair<int, long>> order = Order(period, members);
			List<object> list = new List<object>();
			for (int i = offset - 1; i >= 0 && i < order.Count && i < offset - 1 + count; i++) {
				list.Add(RankingEntry(period, Users[order[i].Key], i + 1, order[i].Value, friends != null));
			}
			int rank = order.FindIndex(s => s.Key == u.Id) + 1;
			Dictionary<string, object> player = RankingEntry(period, u, rank, rank == 0 ? 0 : order[rank - 1].Value, friends != null);
			if (type == 1) {
				List<int> kind = new List<int>(), reward = new List<int>();
				string key = period + "," + u.Id + "," + (friends == null ? "whole" : "friend");
				int[] row = null;
				if (rank != 0 && friends == null) {
					row = Data.RankingReward.FirstOrDefault(g => rank >= g[0] && rank <= g[1]);
				} else if (rank != 0 && order.Count > 1) {
					row = Data.RankingRewardFriend.FirstOrDefault(g => g[0] == rank);
				}
				bool get = row != null && rewarded.Add(key);
				if (get) {
					int[] amount = friends == null ? new int[] { row[2], row[3] } : new int[] { row[1], row[2] };
					for (int k = 0; k < 2; k++) {
						if (amount[k] != 0) {
							kind.Add(k + 1);
							reward.Add(amount[k]);
						}
					}
					SendRewardMails(u, friends == null ? 107 : 108, kind, reward);
				}
				player[friends == null ? "GrandBonusGet" : "FriendBonusGet"] = get ? 1 : 0;
				player["BonusKind"] = string.Join(",", kind);
				player["BonusCount"] = string.Join(",", reward);
				player["RankingGrade"] = Grade(period, u.Id);
			}
			long end = RankingEpoch + ((Now() - RankingEpoch) / Week + 1) * Week;
			return Dict("RankingData", list, "PlayerRankingData", player, "EndDate", end);
		}

		Dictionary<string, object> RankingEntry(long period, User u, int rank, long score, bool friend)
		{
			return Dict("MemberNo", u.Id, friend ? "FriendRank" : "Rank", rank, "UserName", u.RankingName, "Score", score,
				"PaddleEquipped", u.Rec["PaddleEquipped"], "LastGrade", Grade(period - 1, u.Id));
		}

		////////////////////////////////////////////////////////////////
		// helpers

		static string Str(Request r, string name)
		{
			if (!r.Query.ContainsKey(name)) {
				throw new ApiError(ErrorRequest, "missing " + name);
			}
			return r.Query[name];
		}

		static long Long(Request r, string name)
		{
			return long.Parse(Str(r, name), CultureInfo.InvariantCulture);
		}

		static int ParseInt(string s)
		{
			int value;
			return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : -1;
		}

		static List<string> Csv(Dictionary<string, object> body, string name)
		{
			if (!body.ContainsKey(name)) {
				throw new ApiError(ErrorRequest, "missing " + name);
			}
			string csv = (string)body[name];
			return csv == string.Empty ? new List<string>() : csv.Split(',').ToList();
		}

		static List<object> List(params object[] items)
		{
			return items.ToList();
		}

		static Dictionary<string, object> Dict(params object[] pairs)
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			for (int i = 0; i < pairs.Length; i += 2) {
				dict[(string)pairs[i]] = pairs[i + 1];
			}
			return dict;
		}
	}
}
