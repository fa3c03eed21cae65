// Stand-in for the game server's master data: the config XML, coin list, item list,
// new user balances, asset list and the LINE friends who already play (Data/ and friends.json beside the server).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml;

namespace GameServer
{
	public class GameData
	{
		public string Dir;
		public string ConfigXml;
		public Dictionary<string, string> Setting = new Dictionary<string, string>();
		public List<Dictionary<string, object>> CoinList;
		public List<Dictionary<string, object>> ItemList;
		public Dictionary<string, object> NewUser;
		public string AssetList;
		public List<Dictionary<string, object>> Friends = new List<Dictionary<string, object>>();

		// parts of the config the server acts on
		public Dictionary<int, int[]> PaddleLevelMax = new Dictionary<int, int[]>();
		public Dictionary<int, int> PaddleRank = new Dictionary<int, int>();
		public List<int> LoginBonusKind = new List<int>();
		public List<int> LoginBonusCount = new List<int>();
		public List<int[]> Invite = new List<int[]>();				// count, crystal, medal, energypoint, paddle
		public List<int[]> RankingReward = new List<int[]>();		// startrank, endrank, crystal, medal
		public List<int[]> RankingRewardFriend = new List<int[]>();	// rank, crystal, medal
		public Dictionary<int, int[]> UpgradePrice = new Dictionary<int, int[]>();	// price by level, as the client reads it
		public Dictionary<int, int> UpgradeLevelMax = new Dictionary<int, int>();
		public Dictionary<int, int> RoundCrystal = new Dictionary<int, int>();

		public GameData(string dir)
		{
			Dir = dir;
			ConfigXml = File.ReadAllText(Path.Combine(dir, "Data", "config.xml"));
			CoinList = ReadList(Path.Combine(dir, "Data", "coinlist.json"));
			ItemList = ReadList(Path.Combine(dir, "Data", "itemlist.json"));
			NewUser = (Dictionary<string, object>)ToObject(JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, "Data", "newuser.json"))).RootElement);
			AssetList = File.ReadAllText(Path.Combine(dir, "Data", "assetlist.txt")).Replace("\r", "");
			string friends = Path.Combine(dir, "friends.json");
			if (File.Exists(friends)) {
				Friends = ReadList(friends);
			}
			ReadConfig();
		}

		void ReadConfig()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(ConfigXml);
			foreach (XmlAttribute attr in doc.SelectSingleNode("/config/setting/value").Attributes) {
				Setting[attr.Name] = attr.Value;
			}
			foreach (XmlNode node in doc.SelectNodes("/config/paddle/element")) {
				int id = Int(node, "id");
				PaddleLevelMax[id] = Ints(Attr(node, "levelmax"));
				PaddleRank[id] = "CBAS".IndexOf(Attr(node, "rank"));
			}
			XmlNode bonus = doc.SelectSingleNode("/config/loginbonus/element[@id='101']");
			LoginBonusKind.AddRange(Ints(Attr(bonus, "kind")));
			LoginBonusCount.AddRange(Ints(Attr(bonus, "count")));
			foreach (XmlNode node in doc.SelectNodes("/config/invite/element")) {
				Invite.Add(new int[] { Int(node, "count"), Int(node, "crystal"), Int(node, "medal"), Int(node, "energypoint"), Int(node, "paddle") });
			}
			foreach (XmlNode node in doc.SelectNodes("/config/rankingreward/element")) {
				RankingReward.Add(new int[] { Int(node, "startrank"), Int(node, "endrank"), Int(node, "crystal"), Int(node, "medal") });
			}
			foreach (XmlNode node in doc.SelectNodes("/config/rankingrewardfriend/element")) {
				RankingRewardFriend.Add(new int[] { Int(node, "rank"), Int(node, "crystal"), Int(node, "medal") });
			}
			string[] upgradeTypes = { "Charge", "Decrease", "Item" };
			foreach (XmlNode node in doc.SelectNodes("/config/upgrade/element")) {
				int type = Array.IndexOf(upgradeTypes, Attr(node, "type"));
				UpgradePrice[type] = new int[] { 0 }.Concat(Ints(Attr(node, "price"))).ToArray();
				UpgradeLevelMax[type] = Int(node, "levelmax");
			}
			foreach (XmlNode node in doc.SelectNodes("/config/round/element")) {
				RoundCrystal[Int(node, "id")] = Int(node, "crystal");
			}
		}

		public int SettingInt(string name)
		{
			return int.Parse(Setting[name], CultureInfo.InvariantCulture);
		}

		public int[] SettingInts(string name)
		{
			return Ints(Setting[name]);
		}

		public Dictionary<string, object> Item(string itemCode)
		{
			return ItemList.FirstOrDefault(item => (string)item["ItemCode"] == itemCode);
		}

		public Dictionary<string, object> ItemById(long id)
		{
			return ItemList.FirstOrDefault(item => (long)item["Id"] == id);
		}

		public IEnumerable<string> BundleNames()
		{
			return AssetList.Split('\n').Where(line => line != string.Empty).Select(line => line.Split(',')[0]);
		}

		static string Attr(XmlNode node, string name)
		{
			return node.Attributes[name].Value;
		}

		static int Int(XmlNode node, string name)
		{
			return int.Parse(Attr(node, name), CultureInfo.InvariantCulture);
		}

		public static int[] Ints(string csv)
		{
			return csv.Split(',').Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray();
		}

		static List<Dictionary<string, object>> ReadList(string path)
		{
			return ((List<object>)ToObject(JsonDocument.Parse(File.ReadAllText(path)).RootElement)).Cast<Dictionary<string, object>>().ToList();
		}

		// JSON to plain values: Dictionary<string, object>, List<object>, long, double, string, bool
		public static object ToObject(JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				return e.EnumerateObject().ToDictionary(p => p.Name, p => ToObject(p.Value));
			case JsonValueKind.Array:
				return e.EnumerateArray().Select(ToObject).ToList();
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				long l;
				if (e.TryGetInt64(out l)) {
					return l;
				}
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			}
			return null;
		}
	}
}
