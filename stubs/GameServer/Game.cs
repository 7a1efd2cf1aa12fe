// A stand-in for the game's server: accounts, players, fighters and fights kept in memory, and the reply to every command.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace GameServer
{
	// A command refused by the rules: the reply carries result false and this message.
	public class Refused : Exception
	{
		public Refused(string message) : base(message) { }
	}

	public class Account
	{
		public string Login;
		public string Password;
		public PlayerData Player;
		public DateTime ClaimedOn;
		public int LastDay;
	}

	public class Session
	{
		public string Zone;
		public Account Account;
	}

	public class Game
	{
		public const string GameZone = "MMA";
		public const string SignUpZone = "MMA_Signup";
		public const string SignUpCmd = "$SignUp.Submit";

		private readonly JsonElement config;
		private readonly GameData gameData;
		private readonly ArrayList items;
		private readonly ArrayList combos;
		private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		private readonly Dictionary<int, PlayerData> players = new Dictionary<int, PlayerData>();
		private readonly Dictionary<int, FighterData> fighters = new Dictionary<int, FighterData>();
		private readonly Dictionary<int, PlayerData> owners = new Dictionary<int, PlayerData>();
		private readonly Dictionary<int, FightData> fights = new Dictionary<int, FightData>();
		private readonly Dictionary<string, DateTime> timers = new Dictionary<string, DateTime>();
		private readonly Dictionary<int, DateTime> regenerated = new Dictionary<int, DateTime>();
		private int lastPlayerId, lastFighterId, lastFightId, lastMessageId, lastBot;
		public int Days;
		private DateTime Today { get { return DateTime.UtcNow.Date.AddDays(Days); } }

		public Game(string dataFile)
		{
			Dictionary<string, object> built = new Dictionary<string, object>();
			Obj.Created = o =>
			{
				if (o is TrainingData t) built["TrainingData:" + t.TrainingId] = o;
				if (o is CoachData c) built["CoachData:" + c.CoachId] = o;
			};
			Obj.Ref = (t, id) => built[t.Name + ":" + id];
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(dataFile), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }))
			{
				config = doc.RootElement.Clone();
			}
			gameData = (GameData)Obj.FromJson(config.GetProperty("gameData"), typeof(GameData));
			// MMA_GAME_VERSION, when set, stands for a server of another game version.
			string version = Environment.GetEnvironmentVariable("MMA_GAME_VERSION");
			if (version != null) Obj.Set(gameData.Global, "gameVersion", float.Parse(version, CultureInfo.InvariantCulture));
			items = (ArrayList)Obj.FromJson(config.GetProperty("items"), typeof(ArrayList));
			foreach (object gym in Data("gyms")) items.Add(Obj.Clone(gym));
			combos = (ArrayList)Obj.FromJson(config.GetProperty("combos"), typeof(ArrayList));
			foreach (JsonElement b in config.GetProperty("bots").EnumerateArray())
			{
				PlayerData bot = AddBot(b.GetProperty("name").GetString(), b.GetProperty("level").GetInt32(), b.GetProperty("avatarId").GetInt32(),
					b.GetProperty("templateId").GetInt32(), b.GetProperty("weightClassId").GetInt32(), b.GetProperty("rankPoints").GetInt32(),
					b.GetProperty("baseAdPrice").GetInt32());
				// a bot with a password is a player's account too (a seasoned player: its tutorial mask as given)
				JsonElement password;
				if (!b.TryGetProperty("password", out password)) continue;
				accounts[Obj.Get(bot, "login") as string] = new Account { Login = Obj.Get(bot, "login") as string, Password = password.GetString(), Player = bot };
				Obj.Set(bot, "tutorial", b.GetProperty("tutorial").GetInt32());
				JsonElement health;
				if (b.TryGetProperty("health", out health)) ((FighterData)bot.Fighters[0]).Health = health.GetInt32();
				JsonElement extra;
				foreach (string cash in new[] { "baseCash", "premiumCash" })
					if (b.TryGetProperty(cash, out extra)) Obj.Set(bot, cash, extra.GetInt32());
				if (b.TryGetProperty("combos", out extra))
					foreach (JsonElement c in extra.EnumerateArray()) bot.CombosCollection.Combos.Add(Obj.Clone(Find(combos, "comboId", c.GetInt32())));
			}
			foreach (JsonElement a in config.GetProperty("accounts").EnumerateArray())
			{
				string login = a.GetProperty("login").GetString();
				accounts[login] = new Account { Login = login, Password = a.GetProperty("password").GetString(), Player = NewPlayer(login) };
			}
		}

		private IList Data(string field) { return Obj.L(gameData, field); }

		private int Cfg(string section, string key) { return config.GetProperty(section).GetProperty(key).GetInt32(); }

		#region login and sign-up

		// null = logged in; else the LOGIN_ERROR message.
		public string Login(Session s, string user, string password, string zone)
		{
			if (zone == SignUpZone)
			{
				s.Zone = zone;
				s.Account = null;
				return null;
			}
			if (zone != GameZone) return "Unknown zone " + zone;
			Account a;
			if (user == null || !accounts.TryGetValue(user, out a) || !PasswordMatches(a.Password, password))
				return "Login and password don't match";
			s.Zone = zone;
			s.Account = a;
			return null;
		}

		private static bool PasswordMatches(string stored, string sent)
		{
			sent = sent ?? "";
			return stored == sent || string.Equals(PasswordUtil.MD5Password(stored), sent, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(stored, PasswordUtil.MD5Password(sent), StringComparison.OrdinalIgnoreCase);
		}

		public void Logout(Session s)
		{
			s.Zone = null;
			s.Account = null;
		}

		private void SignUp(ISFSObject p)
		{
			string login = p.GetUtfString("login");
			if (string.IsNullOrEmpty(login)) throw new Refused("Login is empty");
			if (accounts.ContainsKey(login)) throw new Refused("Login " + login + " is already taken");
			accounts[login] = new Account { Login = login, Password = p.GetUtfString("password") ?? "", Player = NewPlayer(login) };
		}

		#endregion

		#region dispatch

		public ISFSObject Handle(Session s, string cmd, ISFSObject p)
		{
			ISFSObject r = new SFSObject();
			r.PutInt("magicNumber", p.GetInt("magicNumber"));
			r.PutBool("result", true);
			r.PutUtfString("msg", "");
			try
			{
				if (cmd == SignUpCmd)
				{
					if (s.Zone != SignUpZone) throw new Refused("Sign-up needs the sign-up zone");
					SignUp(p);
					return r;
				}
				if (s.Zone != GameZone || s.Account == null) throw new Refused("Not logged in");
				string name = cmd.Substring(cmd.LastIndexOf(':') + 1);
				Run(name, s.Account, p, r);
			}
			catch (Exception e)
			{
				if (!(e is Refused)) Console.Error.WriteLine(e);
				r.PutBool("result", false);
				r.PutUtfString("msg", e is Refused ? e.Message : "Server error: " + e.Message);
			}
			return r;
		}

		private void Run(string name, Account a, ISFSObject p, ISFSObject r)
		{
			PlayerData player = a.Player;
			switch (name)
			{
				case "GetGameData": GetGameData(a, r); break;
				case "AssignAccount": AssignAccount(a, p); break;
				case "CreateNewFighter": r.PutClass("fighterData", CreateNewFighter(player, p)); break;
				case "Idle": r.PutClass("idleData", Idle(player)); break;
				case "ApplyTraining": ApplyTraining(player, p, r); break;
				case "MatchOpponents": r.PutClass("matchOpponentData", MatchOpponents(player, p)); break;
				case "Fight": Fight(player, p, r); break;
				case "GetFight": r.PutClass("fightData", GetFight(p.GetInt("fightId"))); break;
				case "ReadMessages": ReadMessages(player, p.GetIntArray("messageIds")); break;
				case "SetAllowIllegal": Own(player, p.GetInt("fighterId")).AllowIllegal = p.GetBool("allowIllegal") ? 1 : 0; break;
				case "AddFightAd": AddFightAd(player, p, r); break;
				case "CancelFightAd": CancelFightAd(player, p, r); break;
				case "SpendLevelPoints": r.PutClass("fighterData", SpendLevelPoints(player, p)); break;
				case "SetStyleAndTrainers": r.PutClass("fighterData", SetStyleAndTrainers(player, p)); break;
				case "SetFighterMartialArt": SetFighterMartialArt(player, p); break;
				case "SetTutorial": Obj.Set(player, "tutorial", Obj.I(player, "tutorial") | p.GetInt("tutorial")); break;
				case "BuyItem": BuyItem(player, p.GetInt("itemId")); break;
				case "UseItem": UseItem(player, p.GetInt("itemId"), p.GetInt("fighterId")); r.PutClass("playerData", player); break;
				case "AddCash": Pay(player, -p.GetInt("baseCash"), -p.GetInt("premiumCash")); break;
				case "ClaimDailyReward": ClaimDailyReward(a, p.GetInt("dailyStatus")); r.PutClass("inventory", player.Inventory); r.PutClass("playerData", player); break;
				case "RefreshDailyReward": RefreshDailyReward(player, p.GetInt("dailyStatus")); r.PutClass("playerData", player); break;
				case "GetMessages": r.PutClass("messagesCollection", player.MessagesCollection); break;
				case "AddTextMessage": AddTextMessage(p); break;
				case "GenerateBots": GenerateBots(p.GetInt("level")); break;
				case "AddStyleAndTrainers": AddStyleAndTrainers(player); break;
				case "ChangeDailyMessage": ChangeDailyMessage(p); break;
				case "FillWinLostRatio": Rank(); break;
				default: throw new Refused("Unknown command " + name);
			}
		}

		#endregion

		#region players and fighters

		private PlayerData NewPlayer(string login)
		{
			PlayerData p = new PlayerData();
			Obj.Set(p, "playerId", ++lastPlayerId);
			Obj.Set(p, "login", login);
			Obj.Set(p, "baseCash", Cfg("start", "baseCash"));
			Obj.Set(p, "premiumCash", Cfg("start", "premiumCash"));
			Obj.Set(p, "dailyRewardStatus", 1);
			Obj.Set(p, "fighters", new ArrayList());
			Obj.Set(p, "gyms", new ArrayList());
			Obj.Set(p, "combos", new ArrayList());
			TrainingsCollection tc = new TrainingsCollection();
			Obj.Set(tc, "trainings", Activator.CreateInstance(Obj.Get(gameData.Trainings, "trainings").GetType()));
			Obj.Set(p, "trainingsCollection", tc);
			CombosCollection cc = new CombosCollection();
			Obj.Set(cc, "combos", new ArrayList());
			Obj.Set(p, "combosCollection", cc);
			MessagesCollection mc = new MessagesCollection();
			Obj.Set(mc, "messages", new ArrayList());
			Obj.Set(p, "messagesCollection", mc);
			InventoryData inv = new InventoryData();
			ArrayList own = (ArrayList)Obj.Clone(items);
			JsonElement counts = config.GetProperty("start").GetProperty("itemCounts");
			foreach (object item in own)
			{
				JsonElement c;
				if (counts.TryGetProperty(Obj.I(item, "itemId").ToString(), out c)) Obj.Set(item, "count", c.GetInt32());
			}
			Obj.Set(inv, "items", own);
			Obj.Set(p, "inventory", inv);
			players[Obj.I(p, "playerId")] = p;
			return p;
		}

		private static object Find(IEnumerable list, string idField, int id)
		{
			foreach (object o in list)
				if (Obj.I(o, idField) == id) return o;
			return null;
		}

		private FighterData NewFighter(PlayerData player, int avatarId, int templateId, int weightClassId, string name)
		{
			object template = Find(Data("fighterTemplates"), "templateId", templateId) ?? Data("fighterTemplates")[0];
			object weightClass = Find(Data("weightClasses"), "weightClassId", weightClassId) ?? Data("weightClasses")[0];
			FighterData f = new FighterData();
			f.FighterId = ++lastFighterId;
			f.Name = name;
			f.AvatarId = avatarId;
			f.TemplateId = Obj.I(template, "templateId");
			f.WeightClassId = Obj.I(weightClass, "weightClassId");
			f.StyleId = -1;
			f.CoachId = -1;
			f.Attribs = (BaseAttribsHandlerData)Obj.Get(template, "attribs") + (BaseAttribsHandlerData)Obj.Get(weightClass, "attribs");
			foreach (string v in new[] { "Health", "Energy", "Time" })
			{
				Obj.Set(f, "max" + v, Obj.F(template, "max" + v));
				Obj.Set(f, v.ToLower(), Obj.F(template, "max" + v));
			}
			f.Level = 1;
			f.LegalLeagueId = 1;
			f.IllegalLeagueId = 1;
			f.LegalWinLossRecord = new FighterWinLossRecordData();
			f.IllegalWinLossRecord = new FighterWinLossRecordData();
			f.Trainings = new ArrayList();
			// one coach slot, empty (coach id 0), as the client itself keeps an emptied slot
			f.Trainers = new ArrayList { new CoachData() };
			f.trainingsArray = new ArrayList();
			player.Fighters.Add(f);
			fighters[f.FighterId] = f;
			owners[f.FighterId] = player;
			return f;
		}

		private PlayerData AddBot(string name, int level, int avatarId, int templateId, int weightClassId, int rankPoints, int baseAdPrice)
		{
			PlayerData bot = NewPlayer(name);
			FighterData f = NewFighter(bot, avatarId, templateId, weightClassId, name);
			int bonus = (level - 1) * Cfg("rules", "botStatsPerLevel");
			BaseAttribsHandlerData extra = new BaseAttribsHandlerData { Strength = bonus, Dexterity = bonus, Constitution = bonus, Speed = bonus,
				StandUpAttack = bonus, StandUpDefence = bonus, OnTheGroundAttack = bonus, OnTheGroundDefence = bonus, Grappling = bonus };
			f.Attribs = f.Attribs + extra;
			f.Exp = ExpForLevel(level);
			f.Level = level;
			f.LegalRankPoints = rankPoints;
			f.IllegalRankPoints = rankPoints;
			f.LegalLeagueId = League(rankPoints, Data("legalLeagues").Count);
			f.IllegalLeagueId = League(rankPoints, Data("illegalLeagues").Count);
			f.AllowIllegal = 1;
			f.BaseAdPrice = baseAdPrice;
			return bot;
		}

		private FighterData Own(PlayerData player, int fighterId)
		{
			FighterData f;
			if (!fighters.TryGetValue(fighterId, out f) || owners[fighterId] != player) throw new Refused("No such fighter " + fighterId);
			Tick(f);
			return f;
		}

		// Takes cash (negative amounts add it); refuses when the player has not enough.
		private static void Pay(PlayerData player, int baseCash, int premiumCash)
		{
			if (baseCash > 0 && Obj.I(player, "baseCash") < baseCash) throw new Refused("Not enough cash");
			if (premiumCash > 0 && Obj.I(player, "premiumCash") < premiumCash) throw new Refused("Not enough premium cash");
			Obj.Add(player, "baseCash", -baseCash);
			Obj.Add(player, "premiumCash", -premiumCash);
		}

		private int ExpForLevel(int level)
		{
			int exp = 0;
			for (int i = 0; i < level && i < Data("fighterLevels").Count; i++) exp += Convert.ToInt32(Data("fighterLevels")[i]);
			return exp;
		}

		// Level = the number of fighterLevels steps the total exp has passed (the first, level 0's, is 0); 5 level points per new level.
		private void GainExp(FighterData f, int exp)
		{
			f.Exp += exp;
			int level = 1;
			while (level < Data("fighterLevels").Count && f.Exp >= ExpForLevel(level + 1)) level++;
			if (level > f.Level)
			{
				f.LevelPoints += 5 * (level - f.Level);
				f.Level = level;
			}
		}

		// League = 1 + rank points / leaguePoints, at most the last league.
		private int League(int rankPoints, int count)
		{
			return Math.Max(1, Math.Min(count, 1 + rankPoints / Cfg("rules", "leaguePoints")));
		}

		private static int Sum(BaseAttribsHandlerData a)
		{
			return a.Strength + a.Dexterity + a.Constitution + a.Speed + a.StandUpAttack + a.StandUpDefence
				+ a.OnTheGroundAttack + a.OnTheGroundDefence + a.Grappling;
		}

		// Boosters and league items run on timers (seconds); a finished temporary bonus is taken back.
		private void StartTimer(FighterData f, string field, long seconds)
		{
			timers[f.FighterId + ":" + field] = DateTime.UtcNow.AddSeconds(seconds);
			Obj.Set(f, field, seconds);
		}

		private void Tick(FighterData f)
		{
			foreach (string field in new[] { "healthBoosterTimeLeft", "energyBoosterTimeLeft", "timeBoosterTimeLeft", "tempEnergyTimeLeft", "tempTimeTimeLeft" })
			{
				DateTime end;
				if (!timers.TryGetValue(f.FighterId + ":" + field, out end)) continue;
				long left = (long)Math.Ceiling((end - DateTime.UtcNow).TotalSeconds);
				if (left > 0)
				{
					Obj.Set(f, field, left);
					continue;
				}
				timers.Remove(f.FighterId + ":" + field);
				Obj.Set(f, field, 0L);
				if (field == "tempEnergyTimeLeft")
				{
					Obj.Set(f, "maxEnergy", f.MaxEnergy - f.TempEnergy);
					f.Energy = Math.Min(f.Energy, f.MaxEnergy);
					f.TempEnergy = 0;
				}
				if (field == "tempTimeTimeLeft")
				{
					Obj.Set(f, "maxTime", f.MaxTime - f.TempTime);
					f.Time = Math.Min(f.Time, f.MaxTime);
					f.TempTime = 0;
				}
			}
		}

		// Every fighter's win/loss records list the top ten fighters by rank points.
		private void Rank()
		{
			List<FighterData> all = fighters.Values.ToList();
			ArrayList legal = Top(all.OrderByDescending(f => f.LegalRankPoints), f => f.LegalRankPoints);
			ArrayList illegal = Top(all.OrderByDescending(f => f.IllegalRankPoints), f => f.IllegalRankPoints);
			foreach (FighterData f in all)
			{
				f.LegalWinLossRecord.RankedFighterDatas = legal;
				f.IllegalWinLossRecord.RankedFighterDatas = illegal;
			}
		}

		private static ArrayList Top(IEnumerable<FighterData> ordered, Func<FighterData, int> points)
		{
			ArrayList list = new ArrayList();
			foreach (FighterData f in ordered.Take(10))
				list.Add(new RankedFighterData { FighterId = f.FighterId, Name = f.Name, RankPoints = points(f), Rank = list.Count + 1 });
			return list;
		}

		private void AddMessage(PlayerData player, object message)
		{
			Obj.Set(message, "messageId", ++lastMessageId);
			Obj.Set(message, "playerId", Obj.I(player, "playerId"));
			Obj.Set(message, "dateTimeStamp", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
			Obj.L(player.MessagesCollection, "messages").Add(message);
		}

		#endregion

		#region commands

		private void GetGameData(Account a, ISFSObject r)
		{
			PlayerData player = a.Player;
			// A day after a claim the next day is offered; later the streak is broken at the last day claimed (status -day),
			// but a finished week (day 7) has no next day to restore and starts again at day 1.
			if (Obj.I(player, "dailyRewardStatus") == 0 && a.ClaimedOn < Today)
				Obj.Set(player, "dailyRewardStatus", a.ClaimedOn < Today.AddDays(-1) && a.LastDay < 7 ? -a.LastDay : a.LastDay % 7 + 1);
			foreach (FighterData f in player.Fighters) Tick(f);
			Rank();
			r.PutClass("gameData", gameData);
			r.PutClass("playerData", player);
		}

		private void AssignAccount(Account a, ISFSObject p)
		{
			string newLogin = p.GetUtfString("newLogin");
			if (p.GetUtfString("currentLogin") != a.Login || !PasswordMatches(a.Password, p.GetUtfString("currentPasswordMd5")))
				throw new Refused("Login and password don't match");
			if (string.IsNullOrEmpty(newLogin)) throw new Refused("Login is empty");
			if (newLogin != a.Login && accounts.ContainsKey(newLogin)) throw new Refused("Login " + newLogin + " is already taken");
			accounts.Remove(a.Login);
			a.Login = newLogin;
			a.Password = p.GetUtfString("newPassword") ?? "";
			Obj.Set(a.Player, "login", newLogin);
			accounts[newLogin] = a;
		}

		private FighterData CreateNewFighter(PlayerData player, ISFSObject p)
		{
			int slots = 0;
			foreach (object item in Obj.L(player.Inventory, "items"))
				if (item is FighterSlotData) slots += Obj.I(item, "count");
			if (player.Fighters.Count >= slots) throw new Refused("No free fighter slot");
			string name = p.GetUtfString("fighterName");
			FighterData f = NewFighter(player, p.GetInt("avatarId"), p.GetInt("fighterTemplateId"), p.GetInt("weightClassId"), string.IsNullOrEmpty(name) ? "Unnamed" : name);
			Rank();
			return f;
		}

		// Energy and time come back by rules.regenPerSecond for every second since the fighter's last refresh, up to the max.
		private void Regenerate(FighterData f)
		{
			DateTime now = DateTime.UtcNow, last;
			if (!regenerated.TryGetValue(f.FighterId, out last)) last = now;
			int seconds = (int)(now - last).TotalSeconds;
			regenerated[f.FighterId] = last.AddSeconds(seconds);
			int points = seconds * Cfg("rules", "regenPerSecond");
			if (f.Energy < f.MaxEnergy) f.Energy = Math.Min(f.MaxEnergy, f.Energy + points);
			if (f.Time < f.MaxTime) f.Time = Math.Min(f.MaxTime, f.Time + points);
		}

		private object Idle(PlayerData player)
		{
			ArrayList list = new ArrayList();
			Rank();
			foreach (FighterData f in player.Fighters)
			{
				Tick(f);
				Regenerate(f);
				list.Add(new IdleFighterData
				{
					FighterId = f.FighterId, Energy = f.Energy, Time = f.Time, Health = f.Health, Exp = f.Exp, AdPrice = f.BaseAdPrice,
					LegalLeagueId = f.LegalLeagueId, IllegalLeagueId = f.IllegalLeagueId, LegalRankPoints = f.LegalRankPoints,
					IllegalRankPoints = f.IllegalRankPoints, LegalWinLossRecord = f.LegalWinLossRecord, IllegalWinLossRecord = f.IllegalWinLossRecord,
					HealthBoosterTimeLeft = f.HealthBoosterTimeLeft, EnergyBoosterTimeLeft = f.EnergyBoosterTimeLeft, TimeBoosterTimeLeft = f.TimeBoosterTimeLeft,
					TempEnergyTimeLeft = f.TempEnergyTimeLeft, TempTimeTimeLeft = f.TempTimeTimeLeft
				});
			}
			object idle = Obj.New("IdleData");
			Obj.Set(idle, "idleFightersData", list);
			Obj.Set(idle, "messagesCollection", player.MessagesCollection);
			Obj.Set(idle, "baseCash", Obj.I(player, "baseCash"));
			Obj.Set(idle, "premiumCash", Obj.I(player, "premiumCash"));
			return idle;
		}

		// Each slot adds its training's attributes (capped by the weight class) and spends time*(1-i) and energy*(1+i),
		// i = 0 / 0.2 / 0.5 for intensification 0 / 1 / 2; exp += the time spent. Slots matching a combo add the combo too
		// (returned as "combo" the first time only).
		private void ApplyTraining(PlayerData player, ISFSObject p, ISFSObject r)
		{
			FighterData f = Own(player, p.GetInt("fighterId"));
			SlotsCollection slots = (SlotsCollection)p.GetClass("slots");
			List<SlotData> used = new List<SlotData>();
			for (int i = 0; i < slots.SlotsCount; i++)
				if (slots.GetSlotByIdx(i).TrainingId > 0 && slots.GetSlotByIdx(i).Intensification >= 0) used.Add(slots.GetSlotByIdx(i));
			used.Sort((x, y) => x.SlotIdx.CompareTo(y.SlotIdx));
			if (used.Count == 0) throw new Refused("No training chosen");
			BaseAttribsHandlerData gain = new BaseAttribsHandlerData();
			float time = 0, energy = 0;
			foreach (SlotData s in used)
			{
				TrainingData t = (TrainingData)Obj.Ref(typeof(TrainingData), s.TrainingId);
				float i = s.Intensification == 1 ? 0.2f : s.Intensification == 2 ? 0.5f : 0f;
				gain = gain + t.Attribs;
				time += (int)(t.TimeCost * (1 - i));
				energy += (int)(t.EnergyCost * (1 + i));
			}
			if (f.Time < time) throw new Refused("Not enough time");
			if (f.Energy < energy) throw new Refused("Not enough energy");
			ComboData combo = null;
			foreach (ComboData c in combos)
			{
				SlotsCollection cs = c.SlotsCollection;
				if (cs.SlotsCount != used.Count) continue;
				bool same = true;
				for (int i = 0; i < used.Count; i++) same &= cs.GetSlotByIdx(i).TrainingId == used[i].TrainingId;
				if (same) combo = c;
			}
			bool learned = false;
			if (combo != null)
			{
				gain = gain + combo.Attribs;
				CombosCollection known = player.CombosCollection;
				learned = Find(known.Combos, "comboId", combo.ComboId) == null;
				if (learned) known.Combos.Add(combo);
			}
			BaseAttribsHandlerData max = (BaseAttribsHandlerData)Obj.Get(Find(Data("weightClasses"), "weightClassId", f.WeightClassId), "maxAttribs");
			BaseAttribsHandlerData a = new BaseAttribsHandlerData(f.Attribs + gain);
			foreach (string field in new[] { "strength", "dexterity", "constitution", "standUpAttack", "standUpDefence", "onTheGroundAttack", "onTheGroundDefence", "grappling", "speed" })
				if (max != null && Obj.I(max, field) > 0) Obj.Set(a, field, Math.Min(Obj.I(a, field), Obj.I(max, field)));
			f.Attribs = a;
			f.Time -= time;
			f.Energy -= energy;
			GainExp(f, (int)time);
			r.PutClass("fighterData", f);
			if (learned) r.PutClass("combo", combo);
		}

		// Legal: other players' fighters in the same legal league; illegal: those that allow illegal fights in the same
		// illegal league; duel: those with a fight ad posted.
		private object MatchOpponents(PlayerData player, ISFSObject p)
		{
			int legalLeague = p.GetInt("legalLeagueId"), illegalLeague = p.GetInt("illegalLeagueId");
			List<FighterData> others = fighters.Values.Where(f => owners[f.FighterId] != player).ToList();
			ArrayList legal = Opponents(others.Where(f => f.LegalLeagueId == legalLeague));
			ArrayList illegal = Opponents(others.Where(f => f.AllowIllegal == 1 && f.IllegalLeagueId == illegalLeague));
			ArrayList duel = Opponents(others.Where(f => f.BaseAdPrice > 0 || f.PremiumAdPrice > 0));
			ArrayList opponentPlayers = new ArrayList();
			foreach (FighterData f in others)
			{
				PlayerData o = owners[f.FighterId];
				if (Find(opponentPlayers, "playerId", Obj.I(o, "playerId")) == null)
					opponentPlayers.Add(new OpponentPlayerData { PlayerId = Obj.I(o, "playerId"), Name = Obj.Get(o, "login") as string });
			}
			object m = Obj.New("MatchOpponentData");
			Obj.Set(m, "legalFighters", legal);
			Obj.Set(m, "illegalFighters", illegal);
			Obj.Set(m, "duelFighters", duel);
			Obj.Set(m, "players", opponentPlayers);
			return m;
		}

		private ArrayList Opponents(IEnumerable<FighterData> list)
		{
			ArrayList result = new ArrayList();
			foreach (FighterData f in list.OrderBy(x => x.Level).Take(10))
			{
				BaseAttribsHandlerData a = f.Attribs;
				result.Add(new OpponentFighterData
				{
					FighterId = f.FighterId, PlayerId = Obj.I(owners[f.FighterId], "playerId"), Name = f.Name, Level = f.Level, AvatarId = f.AvatarId,
					LegalRankPoints = f.LegalRankPoints, IllegalRankPoints = f.IllegalRankPoints, BaseAdPrice = f.BaseAdPrice, PremiumAdPrice = f.PremiumAdPrice,
					AverageStandUp = (a.StandUpAttack + a.StandUpDefence) / 2, AverageOnTheGround = (a.OnTheGroundAttack + a.OnTheGroundDefence) / 2, StyleId = f.StyleId
				});
			}
			return result;
		}

		private void Fight(PlayerData player, ISFSObject p, ISFSObject r)
		{
			if (p.ContainsKey("fakeFight"))
			{
				FakeFightData fake = (FakeFightData)p.GetClass("fakeFight");
				FighterData me = Own(player, fake.AttackerId);
				me.Health = Math.Max(0, me.Health - fake.DmgReceived);
				int level = me.Level;
				GainExp(me, fake.ExpGained);
				me.LegalRankPoints = Math.Max(0, me.LegalRankPoints + fake.RankGained);
				Pay(player, -fake.CashGained, 0);
				// a level-up leaves its message, as a real fight's does (a client-made fight has no fight data)
				if (me.Level != level) AddMessage(player, new LevelUpMessageData());
				r.PutClass("fighterData", me);
				return;
			}
			FighterData a = Own(player, p.GetInt("fighterAId"));
			FighterData b;
			if (!fighters.TryGetValue(p.GetInt("fighterBId"), out b) || b == a) throw new Refused("No such opponent");
			FightData fight = Fight(a, b, p.GetInt("league"));
			r.PutClass("fightData", fight);
			r.PutClass("fighterData", a);
		}

		// The fighter with the higher attribute sum wins (equal sums: draw). Three rounds of one hit each way,
		// damage 10 * own sum / both sums; the winner's hit ends the fight with a KO.
		private FightData Fight(FighterData a, FighterData b, int league)
		{
			PlayerData pa = owners[a.FighterId], pb = owners[b.FighterId];
			int baseTime = gameData.Global.FightTimeCost;
			int timeCost = Math.Max(baseTime, baseTime + a.Level + (b.Level - a.Level) * baseTime);
			if (a.Health < 50) throw new Refused("Not enough health");
			if (a.Time < timeCost) throw new Refused("Not enough time");
			bool duel = league == (int)FightData.FightLeague.DUEL;
			int price = duel ? (b.BaseAdPrice > 0 ? b.BaseAdPrice : b.PremiumAdPrice) : 0;
			bool baseCash = !duel || b.BaseAdPrice > 0;
			if (baseCash) Pay(pa, price, 0); else Pay(pa, 0, price);
			a.Time -= timeCost;

			FightData fd = new FightData();
			fd.FightId = ++lastFightId;
			fd.League = league;
			fd.BaseCashFight = baseCash;
			fd.BeginHealthA = a.Health; fd.BeginRankPointsA = RankPoints(a, league); fd.BeginExpA = a.Exp; fd.BeginLevelA = a.Level; fd.BeginLeagueIdA = LeagueId(a, league); fd.BeginAdPriceA = a.BaseAdPrice;
			fd.BeginHealthB = b.Health; fd.BeginRankPointsB = RankPoints(b, league); fd.BeginExpB = b.Exp; fd.BeginLevelB = b.Level; fd.BeginLeagueIdB = LeagueId(b, league); fd.BeginAdPriceB = b.BaseAdPrice;
			int sumA = Sum(a.Attribs), sumB = Sum(b.Attribs);
			int winnerId = sumA > sumB ? a.FighterId : sumB > sumA ? b.FighterId : 0;
			fd.WinnerId = winnerId;
			fd.Result = winnerId != 0 ? (int)FightData.FightResult.KO : (int)FightData.FightResult.DRAW;
			ArrayList rounds = new ArrayList();
			for (int i = 0; i < 3; i++)
			{
				RoundData round = new RoundData();
				round.Index = i;
				ArrayList hits = new ArrayList();
				foreach (FighterData attacker in i == 2 && winnerId == a.FighterId ? new[] { b, a } : new[] { a, b })
				{
					FighterData defender = attacker == a ? b : a;
					HitData hit = new HitData();
					hit.AttackerId = attacker.FighterId;
					hit.Attack = Sum(attacker.Attribs);
					hit.Defence = Sum(defender.Attribs);
					hit.Damage = 10f * hit.Attack / Math.Max(1, sumA + sumB);
					hit.OnTheGround = i == 1;
					if (i == 2 && attacker.FighterId == winnerId) hit.Specials = HitData.HIT_KO;
					defender.Health = Math.Max(0, defender.Health - hit.Damage);
					hits.Add(hit);
				}
				Obj.Set(round, "hits", hits);
				rounds.Add(round);
			}
			Obj.Set(fd, "rounds", rounds);
			fd.WinnerCashPrize = duel ? 2 * price : Cfg("rules", "winnerCashPrize");
			fd.LoserCashPrize = duel ? 0 : Cfg("rules", "loserCashPrize");
			foreach (FighterData f in new[] { a, b })
			{
				bool won = f.FighterId == winnerId, draw = winnerId == 0;
				GainExp(f, won ? Cfg("rules", "winnerExp") : Cfg("rules", "loserExp"));
				int prize = won ? fd.WinnerCashPrize : fd.LoserCashPrize;
				if (fd.BaseCashFight) Pay(owners[f.FighterId], -prize, 0); else Pay(owners[f.FighterId], 0, -prize);
				int rank = won ? Cfg("rules", "winnerRankPoints") : draw ? 0 : -Cfg("rules", "loserRankPoints");
				FighterWinLossRecordData rec = league == (int)FightData.FightLeague.UNDERGROUND ? f.IllegalWinLossRecord : f.LegalWinLossRecord;
				rec.TotalFights++;
				if (won) { rec.Wins++; rec.WinsByKO++; }
				else if (draw) rec.Draws++;
				else { rec.Losses++; rec.LossesByKO++; }
				if (league == (int)FightData.FightLeague.UNDERGROUND)
				{
					f.IllegalRankPoints = Math.Max(0, f.IllegalRankPoints + rank);
					f.IllegalLeagueId = League(f.IllegalRankPoints, Data("illegalLeagues").Count);
				}
				else if (league == (int)FightData.FightLeague.LEGAL)
				{
					f.LegalRankPoints = Math.Max(0, f.LegalRankPoints + rank);
					f.LegalLeagueId = League(f.LegalRankPoints, Data("legalLeagues").Count);
				}
			}
			fd.EndRankPointsA = RankPoints(a, league); fd.EndExpA = a.Exp; fd.EndLevelA = a.Level; fd.EndLeagueIdA = LeagueId(a, league);
			fd.EndRankPointsB = RankPoints(b, league); fd.EndExpB = b.Exp; fd.EndLevelB = b.Level; fd.EndLeagueIdB = LeagueId(b, league);
			Rank();
			fd.FighterA = (FighterData)Obj.Clone(a);
			fd.FighterB = (FighterData)Obj.Clone(b);
			fights[fd.FightId] = fd;
			foreach (PlayerData owner in new[] { pa, pb }.Distinct())
			{
				AddMessage(owner, new FightMessageData { FightData = fd });
				if (owner == pa && fd.EndLevelA != fd.BeginLevelA) AddMessage(owner, new LevelUpMessageData { FightData = fd });
				if (owner == pa && fd.EndLeagueIdA != fd.BeginLeagueIdA) AddMessage(owner, new LeaguePromotionMessageData { FightData = fd });
			}
			return fd;
		}

		private static int RankPoints(FighterData f, int league) { return league == (int)FightData.FightLeague.UNDERGROUND ? f.IllegalRankPoints : f.LegalRankPoints; }
		private static int LeagueId(FighterData f, int league) { return league == (int)FightData.FightLeague.UNDERGROUND ? f.IllegalLeagueId : f.LegalLeagueId; }

		private FightData GetFight(int fightId)
		{
			FightData fd;
			if (!fights.TryGetValue(fightId, out fd)) throw new Refused("No such fight " + fightId);
			return fd;
		}

		private void ReadMessages(PlayerData player, int[] ids)
		{
			IList messages = Obj.L(player.MessagesCollection, "messages");
			foreach (int id in ids ?? new int[0])
			{
				object m = Find(messages, "messageId", id);
				if (m != null) messages.Remove(m);
			}
		}

		private void AddFightAd(PlayerData player, ISFSObject p, ISFSObject r)
		{
			FighterData f = Own(player, p.GetInt("fighterId"));
			int baseMoney = p.GetInt("baseMoney"), premiumMoney = p.GetInt("premiumMoney");
			if (f.BaseAdPrice > 0 || f.PremiumAdPrice > 0) throw new Refused("A fight ad is already posted");
			Pay(player, baseMoney, premiumMoney);
			f.BaseAdPrice = baseMoney;
			f.PremiumAdPrice = premiumMoney;
			r.PutInt("baseAdPrice", baseMoney);
			r.PutInt("premiumAdPrice", premiumMoney);
		}

		private void CancelFightAd(PlayerData player, ISFSObject p, ISFSObject r)
		{
			FighterData f = Own(player, p.GetInt("fighterId"));
			r.PutInt("adPrice", f.BaseAdPrice);
			r.PutInt("premiumAdPrice", f.PremiumAdPrice);
			Pay(player, -f.BaseAdPrice, -f.PremiumAdPrice);
			f.BaseAdPrice = 0;
			f.PremiumAdPrice = 0;
		}

		// pointsUpgrade = [health, energy, time]: each point adds one to the maximum and to the current value.
		private FighterData SpendLevelPoints(PlayerData player, ISFSObject p)
		{
			FighterData f = Own(player, p.GetInt("fighterId"));
			int[] points = p.GetIntArray("pointsUpgrade") ?? new int[3];
			if (points.Length < 3 || points.Any(x => x < 0) || points.Sum() > f.LevelPoints) throw new Refused("Not enough level points");
			Obj.Set(f, "maxHealth", f.MaxHealth + points[0]);
			Obj.Set(f, "maxEnergy", f.MaxEnergy + points[1]);
			Obj.Set(f, "maxTime", f.MaxTime + points[2]);
			f.Health += points[0];
			f.Energy += points[1];
			f.Time += points[2];
			f.LevelPoints -= points.Sum();
			return f;
		}

		// Costs StylesData's change costs for what changes (styleId -1 / empty lists = unchanged); lists replace the old ones.
		private FighterData SetStyleAndTrainers(PlayerData player, ISFSObject p)
		{
			FighterData f = Own(player, p.GetInt("fighterId"));
			int styleId = p.GetInt("styleId");
			int[] trainerIds = p.GetIntArray("trainerIds") ?? new int[0], trainingIds = p.GetIntArray("trainingIds") ?? new int[0];
			StylesData styles = gameData.Styles;
			int cost = (styleId != -1 ? styles.StyleChangeCost : 0) + (trainerIds.Length > 0 ? styles.TrainerChangeCost : 0) + (trainingIds.Length > 0 ? styles.TrainingsChangeCost : 0);
			Pay(player, cost, 0);
			if (styleId != -1) f.StyleId = styleId;
			if (trainerIds.Length > 0)
			{
				f.Trainers = new ArrayList();
				foreach (int id in trainerIds) f.Trainers.Add(id == 0 ? new CoachData() : Obj.Clone(Obj.Ref(typeof(CoachData), id)));
			}
			if (trainingIds.Length > 0) f.Trainings = new ArrayList(trainingIds);
			return f;
		}

		private void SetFighterMartialArt(PlayerData player, ISFSObject p)
		{
			FighterData f = Own(player, p.GetInt("fighterId"));
			f.CoachId = p.GetInt("coachId");
			f.StyleId = p.GetInt("styleId");
		}

		private object Item(PlayerData player, int itemId)
		{
			object item = Find(Obj.L(player.Inventory, "items"), "itemId", itemId);
			if (item == null) throw new Refused("No such item " + itemId);
			return item;
		}

		private void BuyItem(PlayerData player, int itemId)
		{
			object item = Item(player, itemId);
			Pay(player, Obj.I(item, "price"), Obj.I(item, "premiumPrice"));
			Obj.Add(item, "count", 1);
		}

		// Supplements add health/energy/time (up to the maximum); boosters add their strength and start their timer;
		// league items raise max energy/time for their time.
		private void UseItem(PlayerData player, int itemId, int fighterId)
		{
			FighterData f = Own(player, fighterId);
			object item = Item(player, itemId);
			if (Obj.I(item, "count") <= 0) throw new Refused("No such item left");
			if (item is SuplementInventoryItemData s)
			{
				f.Health = Math.Min(f.MaxHealth, f.Health + s.Health);
				f.Energy = Math.Min(f.MaxEnergy, f.Energy + s.Energy);
				f.Time = Math.Min(f.MaxTime, f.Time + s.Time);
			}
			else if (item is BoosterInventoryItemData b)
			{
				f.Health = Math.Min(f.MaxHealth, f.Health + b.HealthBoostStrength);
				f.Energy = Math.Min(f.MaxEnergy, f.Energy + b.EnergyBoostStrength);
				f.Time = Math.Min(f.MaxTime, f.Time + b.TimeBoostStrength);
				if (b.HealthBoostStrength > 0) StartTimer(f, "healthBoosterTimeLeft", b.TimeLeft);
				if (b.EnergyBoostStrength > 0) StartTimer(f, "energyBoosterTimeLeft", b.TimeLeft);
				if (b.TimeBoostStrength > 0) StartTimer(f, "timeBoosterTimeLeft", b.TimeLeft);
			}
			else if (item is LeagueItemInventoryItemData l)
			{
				if (l.TempEnergy > 0 && f.TempEnergy == 0)
				{
					f.TempEnergy = l.TempEnergy;
					Obj.Set(f, "maxEnergy", f.MaxEnergy + l.TempEnergy);
					f.Energy += l.TempEnergy;
					StartTimer(f, "tempEnergyTimeLeft", l.Time);
				}
				if (l.TempTime > 0 && f.TempTime == 0)
				{
					f.TempTime = l.TempTime;
					Obj.Set(f, "maxTime", f.MaxTime + l.TempTime);
					f.Time += l.TempTime;
					StartTimer(f, "tempTimeTimeLeft", l.Time);
				}
			}
			else throw new Refused("This item can not be used");
			Obj.Add(item, "count", -1);
		}

		// Day n (1..7) gives daily reward n's cash and one of its item; the next day offers n+1.
		private void ClaimDailyReward(Account a, int day)
		{
			PlayerData player = a.Player;
			int status = Obj.I(player, "dailyRewardStatus");
			// a broken streak (status -n) may be restarted at day 1 (the client's reset) instead of restored
			if (day <= 0 || (day != status && !(day == 1 && status < 0))) throw new Refused("No daily reward to claim");
			object reward = Find(Data("dailyRewards"), "id", day);
			if (reward == null) throw new Refused("No daily reward " + day);
			Pay(player, -Obj.I(reward, "baseCash"), -Obj.I(reward, "premiumCash"));
			object item = Find(Obj.L(player.Inventory, "items"), "itemId", Obj.I(reward, "itemId"));
			if (item != null) Obj.Add(item, "count", 1);
			Obj.Set(player, "dailyRewardStatus", 0);
			a.LastDay = day;
			a.ClaimedOn = Today;
		}

		// Pays daily reward n's cost (premium cash) to offer day n again.
		private void RefreshDailyReward(PlayerData player, int day)
		{
			object reward = Find(Data("dailyRewards"), "id", day);
			if (reward == null) throw new Refused("No daily reward " + day);
			Pay(player, 0, Obj.I(reward, "cost"));
			Obj.Set(player, "dailyRewardStatus", day);
		}

		private void AddTextMessage(ISFSObject p)
		{
			PlayerData to;
			if (!players.TryGetValue(p.GetInt("playerId"), out to)) throw new Refused("No such player");
			AddMessage(to, new TextMessageData { TextMessage = p.GetUtfString("message"), Title = p.GetUtfString("title") });
		}

		private void GenerateBots(int level)
		{
			int templates = Data("fighterTemplates").Count, classes = Data("weightClasses").Count, avatars = Data("avatars").Count;
			for (int i = 0; i < 3; i++)
			{
				lastBot++;
				AddBot("Bot " + lastBot, Math.Max(1, level), ((AvatarData)Data("avatars")[lastBot % avatars]).AvatarId,
					1 + lastBot % templates, 1 + lastBot % classes, 0, 0);
			}
		}

		// Every fighter of the player gets every training.
		private void AddStyleAndTrainers(PlayerData player)
		{
			foreach (FighterData f in player.Fighters)
			{
				f.Trainings = new ArrayList();
				foreach (TrainingData t in (IEnumerable)Obj.Get(gameData.Trainings, "trainings")) f.Trainings.Add(t.TrainingId);
			}
		}

		private void ChangeDailyMessage(ISFSObject p)
		{
			Hashtable messages = (Hashtable)Obj.Get(gameData, "dailyMessages");
			messages["LCD"] = p.GetUtfString("lcd") ?? "";
			messages["POPUP"] = p.GetUtfString("message") ?? "";
			messages["TITLE"] = p.GetUtfString("title") ?? "";
		}

		#endregion
	}
}
