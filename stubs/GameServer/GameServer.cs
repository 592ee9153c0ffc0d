// Stand-in for the game's own server, which can't be had here: the cloud save (SaveDataUser.php),
// the PvP server (PVPMode.php), the flag images (Flags/<CODE>.png) and the geo look-up service
// (/check). A plain HTTP server on 127.0.0.1 that keeps its state in memory and answers the
// requests the game's scripts send, in the forms they parse. Each request is matched by the last
// part of its path, so any host or path prefix the code names reaches it through SERVER_URL.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Xml;

namespace StandIn
{
    /// <summary>A PvP player: one record for both modes; Rank[m] is 0 while not in mode m (0 = 1 vs 1, 1 = 2 vs 2).</summary>
    public sealed class PvPPlayer
    {
        public string UserID, UserName = "", Country = "", TimeZone = "", Flag = "";
        public string ItemData = "", RuneData = "", SkillData = "", PvPData = "";
        public int[] Rank = new int[2];
        public int Energy = GameServer.MaxEnergy;
        public DateTime EnergyDay = GameServer.Today;
        public DateTime[] RewardClaimed = { DateTime.MinValue, DateTime.MinValue };
        public List<string>[] Competitors = { null, null };
    }

    /// <summary>One side of a recorded battle, as it stood when the battle was fought.</summary>
    public sealed class BattleSide
    {
        public string UserID, UserName, Country, SkillData, PvPData;
        public int Rank;
    }

    public sealed class Battle
    {
        public int Id, Mode, Victory;
        public BattleSide Attacker, Defender;
    }

    /// <summary>The server stand-in. Starts listening when built; Stop (or Dispose) ends it.</summary>
    public sealed class GameServer : IDisposable
    {
        public const int MaxEnergy = 5;
        const int TopCount = 50;
        static readonly int[] CompetitorCount = { 5, 3 };
        static readonly string[] IntFields = { "Diamond", "Gold", "tutIndex", "LevelGamePlay", "Vip", "NextLevel", "isBlock" };
        static readonly string[] UserGetDataFields = { "id", "userID", "userName", "platform", "version", "Diamond", "Gold",
            "HeroInfo", "ItemBags", "SaveMission", "RuneData", "StarGamePlay", "SaveSignReward", "SaveGiftMap", "UnlockHero",
            "CounterPart", "SaveSweep", "SaveFreeGift", "TurnOffPackage", "tutIndex", "LevelGamePlay", "Vip", "itemSlots",
            "NextLevel", "CounterPartDay", "SaveSign", "SaveSelectHero", "isBlock" };
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>Saved users by userID: the form fields as sent (names matched without case, as the form and UserGetData differ only in case).</summary>
        public readonly Dictionary<string, Dictionary<string, string>> Users = new Dictionary<string, Dictionary<string, string>>();
        public readonly Dictionary<string, PvPPlayer> Players = new Dictionary<string, PvPPlayer>();
        public readonly List<Battle> Battles = new List<Battle>();
        /// <summary>Each request and reply is written here when set.</summary>
        public TextWriter Log;

        /// <summary>The day that rewards and energy go by (one period a day, UTC).</summary>
        public static DateTime Today => DateTime.UtcNow.Date;

        readonly HttpListener listener = new HttpListener();
        readonly Thread thread;

        public int Port { get; }
        public string Url => "http://127.0.0.1:" + Port;

        /// <summary>Starts on the given port of 127.0.0.1, or on a free one when port is 0.</summary>
        public GameServer(int port = 0)
        {
            Port = port != 0 ? port : FreePort();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
            thread.Start();
        }

        public void Stop()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
            thread.Join();
        }

        public void Dispose() => Stop();

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                HttpListenerResponse response = context.Response;
                try
                {
                    HttpListenerRequest request = context.Request;
                    Dictionary<string, string> args = Parse(request.Url.Query.TrimStart('?'));
                    string posted = "";
                    if (request.HasEntityBody)
                        using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                            foreach (KeyValuePair<string, string> field in Parse(reader.ReadToEnd()))
                            {
                                if (posted == "") posted = " " + field.Key;
                                args[field.Key] = field.Value;
                            }
                    string path = request.Url.AbsolutePath;
                    byte[] body;
                    string text = null;
                    if (path.EndsWith(".png") && path.Contains("/Flags/"))
                    {
                        // Every code gets this same blank 32 by 20 image, where a flag server
                        // gives each country its own picture.
                        body = BlankPng(32, 20);
                        response.ContentType = "image/png";
                    }
                    else
                    {
                        string origin = request.Url.GetLeftPart(UriPartial.Authority) + path.Substring(0, path.LastIndexOf('/') + 1);
                        lock (this) text = Answer(path.Substring(path.LastIndexOf('/') + 1), args, origin);
                        if (text == null) response.StatusCode = 404;
                        body = Encoding.UTF8.GetBytes(text ?? "not found");
                        response.ContentType = "text/plain; charset=utf-8";
                    }
                    Log?.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + posted + " -> " + (text ?? body.Length + " bytes"));
                    response.OutputStream.Write(body, 0, body.Length);
                }
                catch (Exception e)
                {
                    Log?.WriteLine(e);
                    response.StatusCode = 500;
                }
                finally { response.Close(); }
            }
        }

        /// <summary>Query strings and WWWForm bodies (application/x-www-form-urlencoded); a key without '=' has the value "".</summary>
        static Dictionary<string, string> Parse(string encoded)
        {
            Dictionary<string, string> args = new Dictionary<string, string>();
            foreach (string pair in encoded.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                args[Decode(key)] = eq < 0 ? "" : Decode(pair.Substring(eq + 1));
            }
            return args;
        }

        static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

        string Answer(string file, Dictionary<string, string> args, string origin)
        {
            switch (file)
            {
                case "SaveDataUser.php": return SaveData(args);
                case "PVPMode.php": return PvP(args);
                case "check": return Geo(origin);
                default: return null;
            }
        }

        // ---- SaveDataUser.php ----

        string SaveData(Dictionary<string, string> args)
        {
            string userID = args.GetValueOrDefault("userID", "");
            Users.TryGetValue(userID, out Dictionary<string, string> user);
            if (args.ContainsKey("GetUserData"))
            {
                if (userID == "") return "error at GetUserData: no userID";
                return user == null ? "0" : UserGetData(user);
            }
            if (args.ContainsKey("RegisterNewUser"))
            {
                if (userID == "") return "error at RegisterNewUser: no userID";
                if (user != null) return "error at RegisterNewUser: userID " + userID + " exists";
                user = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { ["id"] = (Users.Count + 1).ToString() };
                Users[userID] = user;
                Store(user, args, "RegisterNewUser");
                return "1";
            }
            if (args.ContainsKey("SetUserData"))
            {
                if (user == null) return "0";
                Store(user, args, "SetUserData");
                return "1";
            }
            return "0";
        }

        static void Store(Dictionary<string, string> user, Dictionary<string, string> args, string action)
        {
            foreach (KeyValuePair<string, string> field in args)
                if (field.Key != action && field.Key != "id") user[field.Key] = field.Value;
        }

        static string UserGetData(Dictionary<string, string> user)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            foreach (string name in UserGetDataFields)
            {
                string value = user.GetValueOrDefault(name, "");
                data[name] = IntFields.Contains(name) ? Number(value) : value;
            }
            return JsonSerializer.Serialize(data, Json);
        }

        static int Number(string value) => int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : 0;

        // ---- PVPMode.php (modes 0 = 1 vs 1, 1 = 2 vs 2, as the requests send them) ----

        string PvP(Dictionary<string, string> args)
        {
            string userID = args.GetValueOrDefault("userID", "");
            Players.TryGetValue(userID, out PvPPlayer player);
            if (player != null && player.EnergyDay != Today)
            {
                player.Energy = MaxEnergy;
                player.EnergyDay = Today;
            }
            if (args.ContainsKey("GetUser"))
            {
                if (userID == "") return "0";
                return player == null ? "-1" : GetUser(player);
            }
            if (args.ContainsKey("InsertNewUserMode1")) return Insert(args, userID, player, 0);
            if (args.ContainsKey("InsertNewUserMode2")) return Insert(args, userID, player, 1);
            if (args.TryGetValue("GetTop", out string top))
            {
                int mode = Mode(top);
                if (mode < 0) return "0";
                var list = InMode(mode).Take(TopCount).Select(p => new { userName = p.UserName, country = p.Country, pvpData = p.PvPData });
                return JsonSerializer.Serialize(new { topRank = list }, Json);
            }
            if (args.TryGetValue("GetCompetitor", out string competitor))
            {
                int mode = Mode(competitor);
                if (mode < 0) return "0";
                if (player == null || player.Rank[mode] == 0) return "2";
                return Competitors(player, mode, args.GetValueOrDefault("isRefresh", "0") == "1");
            }
            if (args.TryGetValue("GetPVPHistory", out string history))
            {
                int mode = Mode(history);
                return mode < 0 ? "0" : History(userID, mode);
            }
            if (player == null) return "0";
            if (args.ContainsKey("DecreaseEnergy"))
            {
                if (player.Energy <= 0) return "0";
                player.Energy--;
                return "1";
            }
            if (args.ContainsKey("ResetEnergy"))
            {
                player.Energy = MaxEnergy;
                return "1";
            }
            if (args.ContainsKey("UpdatePlayerEquipment"))
            {
                player.ItemData = args.GetValueOrDefault("itemData", "");
                player.RuneData = args.GetValueOrDefault("runeData", "");
                player.SkillData = args.GetValueOrDefault("skillData", "");
                return "1";
            }
            if (args.ContainsKey("UpdatePlayerFormation"))
            {
                player.PvPData = args.GetValueOrDefault("pvpData", "");
                return "1";
            }
            if (args.TryGetValue("UserGetReward", out string reward))
            {
                int mode = Mode(reward);
                if (mode < 0 || player.Rank[mode] == 0 || player.RewardClaimed[mode] == Today) return "0";
                player.RewardClaimed[mode] = Today;
                return "1";
            }
            if (args.TryGetValue("ChangeRank", out string change))
            {
                int mode = Mode(change);
                if (mode < 0 || player.Rank[mode] == 0) return "0";
                int rank = Number(args.GetValueOrDefault("comperitRank", ""));
                PvPPlayer other = Players.Values.FirstOrDefault(p => p != player && p.Rank[mode] == rank && rank != 0);
                if (other == null) return "0";
                int victory = Number(args.GetValueOrDefault("victory", "")) == 1 ? 1 : 0;
                Battles.Add(new Battle { Id = Battles.Count + 1, Mode = mode, Victory = victory, Attacker = Side(player, mode), Defender = Side(other, mode) });
                if (victory == 1 && other.Rank[mode] < player.Rank[mode])
                    (player.Rank[mode], other.Rank[mode]) = (other.Rank[mode], player.Rank[mode]);
                return "1";
            }
            return "0";
        }

        static int Mode(string value) => value == "0" ? 0 : value == "1" ? 1 : -1;

        IEnumerable<PvPPlayer> InMode(int mode) => Players.Values.Where(p => p.Rank[mode] != 0).OrderBy(p => p.Rank[mode]);

        string GetUser(PvPPlayer p)
        {
            int isBlock = Users.TryGetValue(p.UserID, out Dictionary<string, string> user) ? Number(user.GetValueOrDefault("isBlock", "")) : 0;
            return JsonSerializer.Serialize(new
            {
                isBlock,
                pvpData = p.PvPData,
                rankMode1 = p.Rank[0],
                rankMode2 = p.Rank[1],
                energy = Math.Min(p.Energy, MaxEnergy),
                rankRewardMode1 = p.Rank[0],
                rankRewardMode2 = p.Rank[1],
                isRewardMode1 = p.Rank[0] != 0 && p.RewardClaimed[0] != Today ? 1 : 0,
                isRewardMode2 = p.Rank[1] != 0 && p.RewardClaimed[1] != Today ? 1 : 0,
                country = p.Country
            }, Json);
        }

        string Insert(Dictionary<string, string> args, string userID, PvPPlayer player, int mode)
        {
            if (userID == "" || player != null && player.Rank[mode] != 0) return "0";
            if (player == null) Players[userID] = player = new PvPPlayer { UserID = userID };
            string name = args.GetValueOrDefault("userName", "");
            if (name != "") player.UserName = name;
            player.Country = args.GetValueOrDefault("country", "");
            player.TimeZone = args.GetValueOrDefault("timeZone", "");
            player.Flag = args.GetValueOrDefault("flag", "");
            player.ItemData = args.GetValueOrDefault("itemData", "");
            player.RuneData = args.GetValueOrDefault("runeData", "");
            player.SkillData = args.GetValueOrDefault("skillData", "");
            player.PvPData = args.GetValueOrDefault("pvpData", "");
            player.Rank[mode] = InMode(mode).Count() + 1;
            return "1";
        }

        /// <summary>The players of the mode nearest the user's rank; the same ones again unless a refresh is asked.</summary>
        string Competitors(PvPPlayer player, int mode, bool refresh)
        {
            List<PvPPlayer> chosen = null;
            List<string> kept = player.Competitors[mode];
            if (!refresh && kept != null && kept.All(id => Players.TryGetValue(id, out PvPPlayer p) && p.Rank[mode] != 0))
                chosen = kept.Select(id => Players[id]).ToList();
            if (chosen == null || chosen.Count == 0)
                chosen = InMode(mode).Where(p => p != player)
                    .OrderBy(p => Math.Abs(p.Rank[mode] - player.Rank[mode])).ThenBy(p => p.Rank[mode])
                    .Take(CompetitorCount[mode]).ToList();
            if (chosen.Count == 0) return "0";
            chosen = chosen.OrderBy(p => p.Rank[mode]).ToList();
            player.Competitors[mode] = chosen.Select(p => p.UserID).ToList();
            var list = chosen.Select(p => new
            {
                userName = p.UserName,
                country = p.Country,
                rankMode1 = p.Rank[0],
                rankMode2 = p.Rank[1],
                itemData = p.ItemData,
                runeData = p.RuneData,
                skillData = p.SkillData,
                pvpData = p.PvPData
            });
            return JsonSerializer.Serialize(new { listCompetitor = list }, Json);
        }

        static BattleSide Side(PvPPlayer p, int mode) => new BattleSide
        {
            UserID = p.UserID, UserName = p.UserName, Country = p.Country, SkillData = p.SkillData, PvPData = p.PvPData, Rank = p.Rank[mode]
        };

        /// <summary>The user's battles in the mode, newest first, as the XML PvPHistory_Mode_1/2 read (victory from the user's side).</summary>
        string History(string userID, int mode)
        {
            StringBuilder xml = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xml, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("history");
                foreach (Battle b in Enumerable.Reverse(Battles))
                {
                    if (b.Mode != mode || b.Attacker.UserID != userID && b.Defender.UserID != userID) continue;
                    bool attack = b.Attacker.UserID == userID;
                    BattleSide me = attack ? b.Attacker : b.Defender, them = attack ? b.Defender : b.Attacker;
                    writer.WriteStartElement("battle");
                    writer.WriteElementString("idBattle", b.Id.ToString());
                    writer.WriteElementString("idComperit", them.UserID);
                    writer.WriteElementString("nameComperit", them.UserName);
                    writer.WriteElementString("rankComperit", them.Rank.ToString());
                    writer.WriteElementString("userRank", me.Rank.ToString());
                    writer.WriteElementString("skillData", me.SkillData);
                    writer.WriteElementString("pvpData", me.PvPData);
                    writer.WriteElementString("comSkillData", them.SkillData);
                    writer.WriteElementString("comPvpData", them.PvPData);
                    writer.WriteElementString("countryComperit", them.Country);
                    writer.WriteElementString("victory", (attack ? b.Victory : 1 - b.Victory).ToString());
                    writer.WriteElementString("isAttack", attack ? "1" : "0");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            return xml.ToString();
        }

        // ---- geo look-up (/check) and flags ----

        /// <summary>This machine's country (its culture's region, "US" when it names none), its flag here and its time zone.</summary>
        static string Geo(string origin)
        {
            string code = "";
            // The caller's address plays no part, so every client gets this machine's region and
            // time zone, where a geo look-up locates the address a request comes from.
            try { code = RegionInfo.CurrentRegion.TwoLetterISORegionName.ToUpperInvariant(); }
            catch (ArgumentException) { }
            if (code.Length != 2 || code == "IV" || !code.All(char.IsAsciiLetterUpper)) code = "US";
            return JsonSerializer.Serialize(new
            {
                country_code = code,
                location = new { country_flag = origin + "Flags/" + code + ".png" },
                time_zone = new { id = TimeZoneInfo.Local.Id }
            }, Json);
        }

        /// <summary>A blank (fully transparent) RGBA PNG.</summary>
        static byte[] BlankPng(int width, int height)
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            byte[] header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;  // bit depth
            header[9] = 6;  // colour type RGBA
            Chunk(png, "IHDR", header);
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
                zlib.Write(new byte[(width * 4 + 1) * height]);  // each row: filter 0, then zero pixels
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            BigEndian(chunk, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            data.CopyTo(chunk, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BigEndian(chunk, data.Length + 8, (int)~crc);
            png.Write(chunk);
        }

        static void BigEndian(byte[] buffer, int at, int value)
        {
            for (int i = 0; i < 4; i++) buffer[at + i] = (byte)(value >> (24 - 8 * i));
        }
    }

    /// <summary>`dotnet run --project stubs/GameServer [-- PORT]`: the port from the argument, else GAME_SERVER_PORT, else 5080.</summary>
    static class Program
    {
        static void Main(string[] args)
        {
            string setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            int port = string.IsNullOrEmpty(setting) ? 5080 : int.Parse(setting, CultureInfo.InvariantCulture);
            using (GameServer server = new GameServer(port) { Log = Console.Out })
            {
                ManualResetEventSlim stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                Console.WriteLine("Game server stand-in on " + server.Url + " (Ctrl+C stops it)");
                stop.Wait();
            }
        }
    }
}
