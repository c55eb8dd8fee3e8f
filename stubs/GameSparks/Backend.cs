// Stand-in for the GameSparks hosted backend (its players, events, leaderboards, challenges and
// messages); not the service. All data lives in one JSON file (setting GAME_BACKEND_STORE, default
// <current dir>/backend.json), read at each request and written after each change, so players
// started one after another on one machine share it. Store layout:
//   nextIds   { player, challenge, message }   counters for the ids player-N, challenge-N, message-N
//   devices   { deviceId: playerId }          facebook { fbUser: playerId }
//   players   { playerId: { displayName, externalIds {FB}, playerData {EXP, COINS, ...}, messages [...] } }
//   leaderboards { GLOBAL_LEADERBOARD | TOURNAMENT_LEADERBOARD: { playerId: { EXP, DATE | SCORE, TIME, when } } }
//   challenges { challengeId: { challengeId, shortCode, state ISSUED|RUNNING|COMPLETE|DECLINED, challenger,
//                challenged [ids], accepted [ids], declined [ids], nextPlayer, startDate, endDate, scriptData } }
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace GameSparks.Core
{
    internal static class Backend
    {
        /// <summary>The player signed in on this client (set when the backend handles a sign-in).</summary>
        internal static string SessionPlayer;

        static JsonObject db;
        static bool changed;

        // Leaderboards: fields ranked in order, true = higher is better.
        static readonly Dictionary<string, (string field, bool desc)[]> Boards = new Dictionary<string, (string, bool)[]>
        {
            ["GLOBAL_LEADERBOARD"] = new[] { ("EXP", true) },
            ["TOURNAMENT_LEADERBOARD"] = new[] { ("SCORE", true), ("TIME", false) },
        };

        // SAVE_PLAYER_DATA attribute -> name in LOAD_PLAYER_DATA's playerDataProgression.
        static readonly (string attr, string name)[] SaveNames =
        {
            ("EXP", "playerExp"), ("COINS", "playerCoins"), ("AGILITY", "playerAgility"), ("STRENGTH", "playerStrength"),
            ("VELOCITY", "playerVelocity"), ("FOCUS", "playerFocus"), ("PUNTOSPARAGASTAR", "playerPuntosParaGastar"),
            ("LEVELSDATA", "playerLevelsData"), ("INVENTORY", "playerInventory"),
            ("TROPHY_1", "playerTrophy_1"), ("TROPHY_2", "playerTrophy_2"), ("TROPHY_3", "playerTrophy_3"),
        };

        // ---- the store ----
        static string StorePath()
        {
            string p = Environment.GetEnvironmentVariable("GAME_BACKEND_STORE");
            return Path.GetFullPath(string.IsNullOrEmpty(p) ? Path.Combine(Directory.GetCurrentDirectory(), "backend.json") : p);
        }

        internal static string StoreStamp()
        {
            var f = new FileInfo(StorePath());
            return f.Exists ? f.FullName + "|" + f.LastWriteTimeUtc.Ticks + "|" + f.Length : "";
        }

        static void Load()
        {
            string path = StorePath();
            db = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) as JsonObject : null;
            db ??= new JsonObject();
            foreach (var k in new[] { "devices", "facebook", "players", "leaderboards", "challenges" })
                if (db[k] is not JsonObject) db[k] = new JsonObject();
            changed = false;
        }

        static void Save()
        {
            string path = StorePath();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string tmp = path + "." + Environment.ProcessId + ".tmp";
            File.WriteAllText(tmp, db.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
            File.Move(tmp, path, true);
        }

        // ---- small helpers ----
        static JsonObject Obj(string key) => (JsonObject)db[key];
        static JsonObject P(string id) => id != null ? Obj("players")[id] as JsonObject : null;
        static string S(JsonNode n, string k) => (n as JsonObject)?[k] is JsonValue v && v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : null;
        static double? N(JsonNode n, string k) => GSData.Num((n as JsonObject)?[k]);
        static bool B(JsonNode n, string k) => (n as JsonObject)?[k] is JsonValue v && v.GetValueKind() == JsonValueKind.True;
        static List<string> Strs(JsonNode n, string k) => (n as JsonObject)?[k] is JsonArray a ? a.Select(x => x?.GetValue<string>()).ToList() : new List<string>();
        static JsonArray Arr(IEnumerable<JsonNode> items) => new JsonArray(items.ToArray());
        static string Name(string id) => S(P(id), "displayName");
        static string Fb(string id) => S(P(id)?["externalIds"], "FB");
        static string Now() => DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
        static JsonObject Ok() => new JsonObject();
        static JsonObject Error(string key, string value) => new JsonObject { ["error"] = new JsonObject { [key] = value } };
        static void Log(string s) => Debug.Log("Backend: " + s);

        static string NewId(string prefix)
        {
            if (db["nextIds"] is not JsonObject ids) db["nextIds"] = ids = new JsonObject();
            int n = (int)(N(ids, prefix) ?? 1);
            ids[prefix] = n + 1;
            changed = true;
            return prefix + "-" + n;
        }

        // ---- requests ----
        internal static JsonObject Handle(JsonObject req)
        {
            string type = (S(req, "@class") ?? "").TrimStart('.');
            Load();
            // The signed-in player is one static field for the whole process, not a session bound
            // to a connection as on the hosted service. It counts only while that id is still a
            // player in the store file.
            string me = SessionPlayer != null && P(SessionPlayer) != null ? SessionPlayer : null;
            JsonObject res;
            if (type == "DeviceAuthenticationRequest") res = DeviceAuth(req);
            else if (type == "FacebookConnectRequest") res = FacebookConnect(req);
            else if (me == null) res = Error("authentication", "NOTAUTHORIZED");
            else switch (type)
            {
                case "EndSessionRequest": SessionPlayer = null; res = Ok(); break;
                case "LogEventRequest": res = LogEvent(req, me); break;
                case "LogChallengeEventRequest": res = LogChallengeEvent(req, me); break;
                case "GetPropertyRequest":
                    // On the service the property's value is set for the game on the server. Here
                    // tappx_android comes only from the GAME_TAPPX environment variable, and it is
                    // true when that variable reads true in any letter case.
                    res = S(req, "propertyShortCode") != "USE_TAPPX" ? Error("propertyShortCode", "INVALID")
                        : new JsonObject { ["property"] = new JsonObject { ["tappx_android"] =
                            string.Equals(Environment.GetEnvironmentVariable("GAME_TAPPX"), "true", StringComparison.OrdinalIgnoreCase) } };
                    Log("property USE_TAPPX " + res["property"].ToJsonString());
                    break;
                case "LeaderboardDataRequest":
                case "AroundMeLeaderboardRequest":
                case "SocialLeaderboardDataRequest": res = LeaderboardData(type, req, me); break;
                case "GetLeaderboardEntriesRequest":
                case "LeaderboardsEntriesRequest":
                    res = Ok();
                    foreach (var code in Strs(req, "leaderboards"))
                    {
                        var e = Ranked(code).FirstOrDefault(x => S(x, "userId") == (S(req, "player") ?? me));
                        if (type == "LeaderboardsEntriesRequest") res[code] = e != null ? new JsonArray(e) : new JsonArray();
                        else if (e != null) res[code] = e;
                    }
                    break;
                case "CreateChallengeRequest": res = CreateChallenge(req, me); break;
                case "AcceptChallengeRequest":
                case "DeclineChallengeRequest": res = AnswerChallenge(type == "AcceptChallengeRequest", req, me); break;
                case "ListChallengeRequest": res = ListChallenges(req, me); break;
                default: res = Error("@class", "UNKNOWN"); break;
            }
            if (changed) Save();
            bool auth = type == "DeviceAuthenticationRequest" || type == "FacebookConnectRequest";
            res["@class"] = "." + (auth ? "AuthenticationResponse" : type.EndsWith("Request") ? type[..^7] + "Response" : type);
            return res;
        }

        // ---- players ----
        static string NewPlayer(string name)
        {
            string id = NewId("player");
            Obj("players")[id] = new JsonObject { ["displayName"] = name, ["externalIds"] = new JsonObject(), ["messages"] = new JsonArray() };
            return id;
        }

        static JsonObject SignIn(string id, bool isNew)
        {
            SessionPlayer = id;
            // Ids are counter strings such as player-1, and the auth token is just token- plus the
            // id. The service generates its own ids and tokens, and nothing here checks the token
            // on later requests.
            return new JsonObject { ["authToken"] = "token-" + id, ["displayName"] = Name(id), ["newPlayer"] = isNew, ["userId"] = id };
        }

        static JsonObject DeviceAuth(JsonObject req)
        {
            string dev = S(req, "deviceId");
            if (string.IsNullOrEmpty(dev)) return Error("deviceId", "REQUIRED");
            string id = S(Obj("devices"), dev);
            bool isNew = P(id) == null;
            if (isNew)
            {
                id = NewPlayer(S(req, "displayName") ?? "Guest");
                Obj("devices")[dev] = id;
            }
            Log("device sign-in " + dev + " -> " + Name(id) + " (" + id + ")" + (isNew ? ", new player" : ""));
            return SignIn(id, isNew);
        }

        /// <summary>The Facebook stand-in's token is "token:" + user. A user already known signs in as
        /// its player; otherwise it is linked to the signed-in player (unless asked not to, or that
        /// player has another Facebook user: ACCOUNT_ALREADY_LINKED) or gets a new player.</summary>
        static JsonObject FacebookConnect(JsonObject req)
        {
            string token = S(req, "accessToken");
            // The token is not checked with Facebook as the service does. Any string of the form
            // token:<user> with a non-empty user is accepted, and the user is read from it.
            if (token == null || !token.StartsWith("token:") || token.Length == 6) return Error("accessToken", "NOTVALID");
            string user = token.Substring(6), id = S(Obj("facebook"), user), cur = P(SessionPlayer) != null ? SessionPlayer : null;
            bool isNew = false;
            if (P(id) == null)
            {
                bool link = !B(req, "doNotLinkToCurrentPlayer") && cur != null;
                if (link && Fb(cur) != null) return Error("accessToken", "ACCOUNT_ALREADY_LINKED");
                if (link) id = cur; else { id = NewPlayer(user); isNew = true; }
                ((JsonObject)P(id)["externalIds"])["FB"] = user;
                Obj("facebook")[user] = id;
                changed = true;
            }
            if (B(req, "syncDisplayName") && Name(id) != user) { P(id)["displayName"] = user; changed = true; }
            Log("Facebook connect " + user + " -> " + Name(id) + " (" + id + ")" + (isNew ? ", new player" : ""));
            return SignIn(id, isNew);
        }

        /// <summary>The other players with a Facebook user, for a player who has one.</summary>
        static List<string> Friends(string me) =>
            Fb(me) == null ? new List<string>() : Obj("players").Select(p => p.Key).Where(k => k != me && Fb(k) != null).ToList();

        static void Message(string to, string cls, JsonObject c, JsonObject fields)
        {
            var p = P(to);
            if (p == null) return;
            if (p["messages"] is not JsonArray box) p["messages"] = box = new JsonArray();
            fields["@class"] = "." + cls;
            // Messages are only stored in the recipient's box here, not pushed over a live
            // connection. A client sees them once TakeMessages is called for that player, and each
            // message gets a new message-N id.
            fields["messageId"] = NewId("message");
            fields["challenge"] = ChallengeJson(c);
            box.Add(fields);
        }

        /// <summary>Removes and returns a player's pending messages.</summary>
        internal static List<GSData> TakeMessages(string id)
        {
            Load();
            if (P(id)?["messages"] is not JsonArray box || box.Count == 0) return new List<GSData>();
            var list = box.Select(m => new GSData((JsonObject)m.DeepClone())).ToList();
            box.Clear();
            Save();
            foreach (var m in list) Log(m.GetString("@class").TrimStart('.') + " delivered to " + Name(id));
            return list;
        }

        // ---- events ----
        static JsonObject LogEvent(JsonObject req, string me)
        {
            string key = S(req, "eventKey");
            // These event keys are the game's own server events, and this stub answers them in
            // fixed code. A save needs every attribute listed in SaveNames and replaces the whole
            // playerData, and a load maps those attributes to the playerDataProgression names.
            switch (key)
            {
                case "SAVE_PLAYER_DATA":
                    var data = new JsonObject();
                    foreach (var (attr, _) in SaveNames)
                    {
                        if (req[attr] == null) return Error(attr, "REQUIRED");
                        data[attr] = req[attr].DeepClone();
                    }
                    P(me)["playerData"] = data;
                    changed = true;
                    Log("SAVE_PLAYER_DATA by " + Name(me) + " EXP=" + N(data, "EXP") + " COINS=" + N(data, "COINS"));
                    return Ok();
                case "LOAD_PLAYER_DATA":
                    var script = new JsonObject();
                    var saved = P(me)["playerData"] as JsonObject;
                    if (saved != null)
                    {
                        var prog = new JsonObject { ["playerID"] = me };
                        foreach (var (attr, name) in SaveNames) prog[name] = saved[attr]?.DeepClone();
                        script["playerDataProgression"] = prog;
                    }
                    Log("LOAD_PLAYER_DATA by " + Name(me) + (saved != null ? " EXP=" + N(saved, "EXP") : ": none saved"));
                    return new JsonObject { ["scriptData"] = script };
                case "DELETE_PLAYER_DATA":
                    P(me).Remove("playerData");
                    changed = true;
                    Log("DELETE_PLAYER_DATA by " + Name(me));
                    return Ok();
                case "SUBMIT_SCORE_GLOBAL": return Post(key, "GLOBAL_LEADERBOARD", req, me);
                case "SUBMIT_SCORE_TOURNAMENT": return Post(key, "TOURNAMENT_LEADERBOARD", req, me);
                case "SetScoreOnChallenge":
                    var c = Obj("challenges")[S(req, "challengeInstanceId") ?? ""] as JsonObject;
                    if (c == null || S(c, "challenger") != me || S(c, "state") != "ISSUED") return Error("challengeInstanceId", "INVALID");
                    if (req["score"] == null) return Error("score", "REQUIRED");
                    c["scriptData"]["player1Score"] = req["score"].DeepClone();
                    c["nextPlayer"] = Strs(c, "challenged").FirstOrDefault();
                    changed = true;
                    Log("challenge " + S(c, "challengeId") + " player1Score=" + N(req, "score") + " by " + Name(me));
                    return Ok();
            }
            return Error("eventKey", "INVALID");
        }

        static JsonObject LogChallengeEvent(JsonObject req, string me)
        {
            // On the service the game's own event script works out the outcome; here it is fixed.
            // The higher score wins, equal scores draw, a missing player1Score counts as 0, and
            // both players get one won, lost or drawn message.
            if (S(req, "eventKey") != "SetScoreAndCalculateOutcome") return Error("eventKey", "INVALID");
            var c = Obj("challenges")[S(req, "challengeInstanceId") ?? ""] as JsonObject;
            if (c == null || S(c, "state") != "RUNNING" || S(c, "challenger") == me || !Strs(c, "accepted").Contains(me))
                return Error("challengeInstanceId", "INVALID");
            if (req["score"] == null) return Error("score", "REQUIRED");
            var sd = (JsonObject)c["scriptData"];
            sd["player2Score"] = req["score"].DeepClone();
            c["state"] = "COMPLETE";
            c.Remove("nextPlayer");
            changed = true;
            string p1 = S(c, "challenger");
            double s1 = N(sd, "player1Score") ?? 0, s2 = N(sd, "player2Score") ?? 0;
            string winner = s1 > s2 ? p1 : s2 > s1 ? me : null;
            if (winner == null)
                foreach (var p in new[] { p1, me }) Message(p, "ChallengeDrawnMessage", c, new JsonObject { ["summary"] = "The challenge was drawn" });
            else
                foreach (var p in new[] { p1, me })
                    Message(p, p == winner ? "ChallengeWonMessage" : "ChallengeLostMessage", c,
                        new JsonObject { ["winnerName"] = Name(winner), ["summary"] = Name(winner) + " won the challenge" });
            Log("challenge " + S(c, "challengeId") + " complete: " + Name(p1) + " " + s1 + " - " + Name(me) + " " + s2
                + (winner == null ? ", drawn" : ", winner " + Name(winner)));
            return Ok();
        }

        // ---- leaderboards ----
        static JsonObject Post(string key, string code, JsonObject req, string me)
        {
            var e = new JsonObject();
            foreach (var (f, _) in Boards[code])
            {
                if (req[f] == null) return Error(f, "REQUIRED");
                e[f] = req[f].DeepClone();
            }
            if (req["DATE"] != null) e["DATE"] = req["DATE"].DeepClone();
            e["when"] = Now();
            if (Obj("leaderboards")[code] is not JsonObject board) Obj("leaderboards")[code] = board = new JsonObject();
            bool best = board[me] is not JsonObject old || Compare(code, e, old) < 0;
            if (best) { board[me] = e; changed = true; }
            Log(key + " by " + Name(me) + " " + string.Join(" ", Boards[code].Select(b => b.field + "=" + N(e, b.field)))
                + (best ? "" : " (not above the best entry)"));
            return Ok();
        }

        static int Compare(string code, JsonObject a, JsonObject b)
        {
            foreach (var (f, desc) in Boards[code])
            {
                double x = N(a, f) ?? 0, y = N(b, f) ?? 0;
                if (x != y) return (x > y) == desc ? -1 : 1;
            }
            return 0;
        }

        /// <summary>A board's entries best first, ranked 1.., limited to some players if given.</summary>
        static List<JsonObject> Ranked(string code, ICollection<string> only = null)
        {
            if (!Boards.ContainsKey(code) || Obj("leaderboards")[code] is not JsonObject board) return new List<JsonObject>();
            var rows = board.Where(p => P(p.Key) != null && (only == null || only.Contains(p.Key)))
                .Select(p => (id: p.Key, e: (JsonObject)p.Value)).ToList();
            rows.Sort((a, b) =>
            {
                int r = Compare(code, a.e, b.e);
                return r != 0 ? r : string.CompareOrdinal(S(a.e, "when") + a.id, S(b.e, "when") + b.id);
            });
            return rows.Select((r, i) =>
            {
                var o = (JsonObject)r.e.DeepClone();
                o["userId"] = r.id; o["userName"] = Name(r.id); o["rank"] = i + 1;
                o["externalIds"] = P(r.id)["externalIds"]?.DeepClone();
                return o;
            }).ToList();
        }

        static JsonObject LeaderboardData(string type, JsonObject req, string me)
        {
            string code = S(req, "leaderboardShortCode");
            if (code == null || !Boards.ContainsKey(code)) return Error("leaderboardShortCode", "INVALID");
            int n = (int)(N(req, "entryCount") ?? int.MaxValue);
            var res = new JsonObject { ["leaderboardShortCode"] = code };
            List<JsonObject> rows;
            if (type == "AroundMeLeaderboardRequest")
            {
                rows = Ranked(code);
                int i = rows.FindIndex(e => S(e, "userId") == me);
                rows = i < 0 ? new List<JsonObject>() : rows.Skip(Math.Max(0, i - n)).Take(i - Math.Max(0, i - n) + n + 1).ToList();
            }
            else if (type == "SocialLeaderboardDataRequest")
            {
                // Unlike the service, which takes friends from the social network, friends here
                // are all other players linked to a Facebook user. A player without a Facebook
                // link gets NOTSOCIAL.
                var friends = Friends(me);
                if (friends.Count == 0) return Error("currentUser", "NOTSOCIAL");
                rows = Ranked(code, friends.Append(me).ToList()).Take(n).ToList();
                // Per friend, the challenges still open (issued or running) between the two.
                var open = new JsonObject();
                foreach (var f in friends)
                    open[f] = Arr(Obj("challenges").Select(p => p.Value as JsonObject)
                        .Where(c => (S(c, "state") == "ISSUED" || S(c, "state") == "RUNNING") && Players(c).Contains(me) && Players(c).Contains(f))
                        .Select(c => (JsonNode)S(c, "challengeId")));
                res["scriptData"] = new JsonObject { ["challenges"] = open };
            }
            else rows = Ranked(code).Skip((int)(N(req, "offset") ?? 0)).Take(n).ToList();
            res["data"] = Arr(rows);
            return res;
        }

        // ---- challenges ----
        static List<string> Players(JsonObject c) => Strs(c, "challenged").Prepend(S(c, "challenger")).ToList();

        static JsonObject Who(string id) =>
            new JsonObject { ["id"] = id, ["name"] = Name(id), ["externalIds"] = P(id)?["externalIds"]?.DeepClone() ?? new JsonObject() };

        /// <summary>A challenge as the client sees it: players as {id, name, externalIds}.</summary>
        static JsonObject ChallengeJson(JsonObject c)
        {
            var o = (JsonObject)c.DeepClone();
            o["challenger"] = Who(S(c, "challenger"));
            foreach (var k in new[] { "challenged", "accepted", "declined" }) o[k] = Arr(Strs(c, k).Select(i => (JsonNode)Who(i)));
            return o;
        }

        static JsonObject CreateChallenge(JsonObject req, string me)
        {
            var users = Strs(req, "usersToChallenge");
            if (S(req, "challengeShortCode") == null) return Error("challengeShortCode", "REQUIRED");
            if (users.Count == 0 || users.Any(u => P(u) == null || u == me)) return Error("usersToChallenge", "INVALID");
            string id = NewId("challenge");
            var c = new JsonObject
            {
                ["challengeId"] = id, ["shortCode"] = S(req, "challengeShortCode"), ["accessType"] = S(req, "accessType"),
                ["state"] = "ISSUED", ["challenger"] = me, ["challenged"] = Arr(users.Select(u => (JsonNode)u)),
                ["accepted"] = new JsonArray(me), ["declined"] = new JsonArray(), ["nextPlayer"] = me,
                ["startDate"] = Now(), ["endDate"] = S(req, "endTime") ?? DateTime.UtcNow.AddDays(1).ToString("o"),
                ["scriptData"] = new JsonObject(),
            };
            Obj("challenges")[id] = c;
            foreach (var u in users)
                Message(u, "ChallengeIssuedMessage", c, new JsonObject { ["who"] = Name(me), ["summary"] = Name(me) + " has issued you a challenge" });
            Log("challenge " + id + " created by " + Name(me) + " for " + string.Join(", ", users.Select(Name)));
            return new JsonObject { ["challengeInstanceId"] = id };
        }

        static JsonObject AnswerChallenge(bool accept, JsonObject req, string me)
        {
            string id = S(req, "challengeInstanceId") ?? "";
            var c = Obj("challenges")[id] as JsonObject;
            if (c == null || S(c, "state") != "ISSUED" || !Strs(c, "challenged").Contains(me) || Strs(c, "accepted").Contains(me))
                return Error("challengeInstanceId", "INVALID");
            ((JsonArray)c[accept ? "accepted" : "declined"]).Add(me);
            if (!accept) c["state"] = "DECLINED";
            else if (Strs(c, "challenged").All(Strs(c, "accepted").Contains)) c["state"] = "RUNNING";
            changed = true;
            Log("challenge " + id + (accept ? " accepted" : " declined") + " by " + Name(me));
            return new JsonObject { ["challengeInstanceId"] = id };
        }

        /// <summary>RECEIVED: issued to the player, not yet answered; ISSUED: issued by the player and
        /// not yet accepted; other states: the player's challenges in that state. Newest first.</summary>
        static JsonObject ListChallenges(JsonObject req, string me)
        {
            string state = S(req, "state"), code = S(req, "shortCode");
            int n = (int)(N(req, "entryCount") ?? 50), skip = (int)(N(req, "offset") ?? 0);
            var list = Obj("challenges").Select(p => p.Value as JsonObject).Reverse().Where(c =>
            {
                if (code != null && S(c, "shortCode") != code) return false;
                string st = S(c, "state");
                bool mine = S(c, "challenger") == me, received = Strs(c, "challenged").Contains(me);
                return state switch
                {
                    "RECEIVED" => st == "ISSUED" && received && !Strs(c, "accepted").Contains(me),
                    "ISSUED" => st == "ISSUED" && mine,
                    null or "" => mine || received,
                    _ => st == state && (mine || received),
                };
            }).Skip(skip).Take(n);
            return new JsonObject { ["challengeInstances"] = Arr(list.Select(c => (JsonNode)ChallengeJson(c))) };
        }
    }
}
