// Stand-in for the Facebook SDK for Unity (Facebook.Unity): a local Facebook with one user, a few friends, their scores and
// app requests, kept while the engine runs. Sign-in grants what is asked; Graph calls and requests are answered from that
// state on a later frame; app events and purchases are recorded. LocalFacebook shows what it holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Keeps one LocalFacebook.Store, fetched from PluginLoop.State, which FB reads and changes.
    /// The sign-in, Graph, share and request calls queue their work with PluginLoop.Later and give
    /// the callback a Result whose RawResult is the answer serialized to JSON, or a Graph-style
    /// error object built by Result.Fail. Graph splits a query into path and arguments and picks
    /// its answer by node, edge and method, and User builds the fields asked for with Split and
    /// Inside, calling itself for friend lists. Each request the user sends is added through
    /// Store.Send, whose id joins a running number and the recipient.
    /// </summary>
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }
    public enum OGActionType { SEND, ASKFOR }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface IAppRequestResult : IResult { }
    public interface IShareResult : IResult { }

    sealed class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
    {
        public string Error { get; private set; }
        public string RawResult { get; private set; }
        public Texture2D Texture { get; private set; }

        public static Result Of(object answer, Texture2D texture = null) { return new Result { RawResult = JsonSerializer.Serialize(answer), Texture = texture }; }

        public static Result Fail(int code, string message)
        {
            var error = new Dictionary<string, object> { { "message", message }, { "type", "OAuthException" }, { "code", code } };
            return new Result { Error = message, RawResult = JsonSerializer.Serialize(new Dictionary<string, object> { { "error", error } }) };
        }
    }

    public class AccessToken
    {
        internal AccessToken(string userId, IEnumerable<string> permissions) { UserId = userId; Permissions = permissions.ToList(); }

        public static AccessToken CurrentAccessToken { get { return LocalFacebook.State.token; } }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }

    // One app request as Facebook keeps it: sent by a user to one other.
    public sealed class AppRequestRecord
    {
        public string id, fromId, toId, message, data, actionType, objectId;
    }

    // The local Facebook's state: the user, friends who play, friends who could be invited, scores, requests, and what the game logged.
    public static class LocalFacebook
    {
        internal sealed class Store
        {
            public bool initialized;
            public AccessToken token;
            public int nextId = 5001;
            public readonly Dictionary<string, string[]> users = new Dictionary<string, string[]>();
            public readonly List<string> friends = new List<string>(), invitable = new List<string>();
            public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
            public readonly Dictionary<string, string> objects = new Dictionary<string, string>();
            public readonly List<AppRequestRecord> requests = new List<AppRequestRecord>();
            public readonly List<string> appEvents = new List<string>(), purchases = new List<string>();

            public Store()
            {
                users[UserId] = new[] { "Alex", "Morgan" };
                Friend("101", "Anna", "Lee", 1200);
                Friend("102", "Boris", "Petrov", 800);
                Friend("103", "Clara", "Wood", -1);
                foreach (var name in new[] { "Dan Brooks", "Eva Stone" })
                {
                    string id = "inv-" + (invitable.Count + 1);
                    users[id] = name.Split(' ');
                    invitable.Add(id);
                }
                // The game's Open Graph object for a life, by the id its code names.
                objects["YOUR_OG_OBJECT_ID"] = "Life";
                Send("101", UserId, "Here is a life for you", "Life", "send", "YOUR_OG_OBJECT_ID");
                Send("102", UserId, "Could you send me a life?", "Life", "askfor", "YOUR_OG_OBJECT_ID");
                Send("103", UserId, "Come and play with me", null, null, null);
            }

            void Friend(string id, string first, string last, long score)
            {
                users[id] = new[] { first, last };
                friends.Add(id);
                if (score >= 0) scores[id] = score;
            }

            public AppRequestRecord Send(string from, string to, string message, string data, string actionType, string objectId)
            {
                var request = new AppRequestRecord { id = (nextId++) + "_" + to, fromId = from, toId = to, message = message, data = data, actionType = actionType, objectId = objectId };
                requests.Add(request);
                return request;
            }

            public string Name(string id) { return string.Join(" ", users[id]); }
        }

        public const string UserId = "100";

        internal static Store State { get { return PluginLoop.State<Store>(); } }

        // The requests sent and received, oldest first.
        public static IList<AppRequestRecord> Requests { get { return State.requests.AsReadOnly(); } }
        public static IList<string> AppEvents { get { return State.appEvents.AsReadOnly(); } }
        public static IList<string> Purchases { get { return State.purchases.AsReadOnly(); } }
    }

    public static class FB
    {
        static LocalFacebook.Store S { get { return LocalFacebook.State; } }

        public static bool IsInitialized { get { return S.initialized; } }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>
        /// Only sets the initialized flag and ignores onHideUnity and authResponse, whereas the
        /// Facebook SDK's FB.Init reads the app id from its settings and calls onHideUnity when its
        /// dialogs cover the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            S.initialized = true;
            if (onInitComplete != null) PluginLoop.Later(() => onInitComplete());
        }

        /// <summary>
        /// An empty body here; the Facebook SDK's ActivateApp logs an app activation event.
        /// </summary>
        public static void ActivateApp() { }

        // The local user signs in at once and grants every permission asked for.
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var asked = (permissions ?? new string[0]).ToList();
            PluginLoop.Later(() =>
            {
                var granted = (IsLoggedIn ? AccessToken.CurrentAccessToken.Permissions : new string[0]).Union(asked).ToList();
                S.token = new AccessToken(LocalFacebook.UserId, granted);
                Debug.Log("Facebook: " + S.Name(LocalFacebook.UserId) + " signed in with " + string.Join(", ", granted));
                if (callback != null) callback(Result.Of(new Dictionary<string, object> {
                    { "user_id", LocalFacebook.UserId }, { "access_token", "local-" + LocalFacebook.UserId }, { "granted_permissions", granted }, { "declined_permissions", new string[0] } }));
            });
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            PluginLoop.Later(() =>
            {
                var result = Graph(query, method, formData);
                if (callback != null) callback(result);
            });
        }

        /// <summary>
        /// No share dialog opens and every argument but the callback is ignored; the SDK shows a
        /// share dialog the user can cancel.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            PluginLoop.Later(() =>
            {
                var result = IsLoggedIn ? Result.Of(new Dictionary<string, object> { { "postId", LocalFacebook.UserId + "_" + S.nextId++ } }) : NoToken();
                if (callback != null) callback(result);
            });
        }

        // With no recipients named, the request dialog sends to every friend it lists: all friends for an invite, the players for a life.
        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            // filters and title are ignored and no dialog opens, whereas the SDK's request dialog
            // lets the user pick recipients or cancel.
            var chosen = to == null ? null : to.ToList();
            PluginLoop.Later(() =>
            {
                var recipients = chosen ?? S.friends.Concat(S.invitable).Except(excludeIds ?? new string[0]).Take(maxRecipients ?? int.MaxValue).ToList();
                var result = Send(message, recipients, data, null, null);
                if (callback != null) callback(result);
            });
        }

        public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            var chosen = to == null ? null : to.ToList();
            PluginLoop.Later(() =>
            {
                var result = !S.objects.ContainsKey(objectId ?? "")
                    ? Result.Fail(100, "Param object_id must be a valid open graph object ID")
                    : Send(message, chosen ?? S.friends.ToList(), data, actionType.ToString().ToLowerInvariant(), objectId);
                if (callback != null) callback(result);
            });
        }

        /// <summary>
        /// Only records the event name and logs it; parameters are dropped, while the SDK sends
        /// them with the event.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            S.appEvents.Add(logEvent);
            Debug.Log("Facebook: app event " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : ""));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            S.purchases.Add(logPurchase + " " + currency);
            Debug.Log("Facebook: purchase " + logPurchase + " " + currency);
        }

        #region The local Graph

        static Result NoToken() { return Result.Fail(2500, "An active access token must be used to query information about the current user."); }

        static Result Send(string message, List<string> recipients, string data, string actionType, string objectId)
        {
            if (!IsLoggedIn) return NoToken();
            if (recipients.Count == 0 || recipients.Any(id => !S.users.ContainsKey(id))) return Result.Fail(100, "No valid recipients");
            string requestId = null;
            foreach (var to in recipients)
            {
                var request = S.Send(LocalFacebook.UserId, to, message, data, actionType, objectId);
                requestId = request.id.Split('_')[0];
                Debug.Log("Facebook: request " + (actionType ?? "invite") + " " + (data ?? "") + " to " + S.Name(to));
            }
            return Result.Of(new Dictionary<string, object> { { "request", requestId }, { "to", recipients } });
        }

        // Answers "/node[/edge][?fields=...]" from the state: profile and friends, scores, requests, permissions, pictures.
        static Result Graph(string query, HttpMethod method, IDictionary<string, string> form)
        {
            int mark = query.IndexOf('?');
            string[] path = (mark < 0 ? query : query.Substring(0, mark)).Trim('/').Split('/');
            var args = (mark < 0 ? "" : query.Substring(mark + 1)).Split('&').Select(a => a.Split(new[] { '=' }, 2)).Where(a => a.Length == 2).ToDictionary(a => a[0], a => a[1]);
            string edge = path.Length > 1 ? path[1] : null;
            string fields;
            args.TryGetValue("fields", out fields);

            if (edge == "picture")
            {
                string w, h;
                if (!S.users.ContainsKey(path[0])) return Result.Fail(100, "Unsupported get request. Object with ID '" + path[0] + "' does not exist");
                return Result.Of(new Dictionary<string, object>(), new Texture2D(args.TryGetValue("width", out w) ? int.Parse(w) : 50, args.TryGetValue("height", out h) ? int.Parse(h) : 50));
            }
            if (!IsLoggedIn) return NoToken();
            string node = path[0] == "me" ? LocalFacebook.UserId : path[0];
            if (node == "app" && edge == "scores")
                return Data(new[] { LocalFacebook.UserId }.Concat(S.friends).Where(S.scores.ContainsKey).OrderByDescending(id => S.scores[id]).Select(Score));
            if (edge == null && method == HttpMethod.DELETE)
            {
                var request = S.requests.FirstOrDefault(r => r.id == node && (r.toId == LocalFacebook.UserId || r.fromId == LocalFacebook.UserId));
                if (request == null) return Result.Fail(100, "Unsupported delete request. Object with ID '" + node + "' does not exist");
                S.requests.Remove(request);
                return Result.Of(new Dictionary<string, object> { { "success", true } });
            }
            if (!S.users.ContainsKey(node)) return Result.Fail(100, "Unsupported get request. Object with ID '" + node + "' does not exist");
            switch (edge)
            {
                case null:
                    return Result.Of(User(node, fields ?? "id,name"));
                case "scores":
                    if (method != HttpMethod.POST) return Data(S.scores.ContainsKey(node) ? new[] { Score(node) } : new object[0]);
                    if (node != LocalFacebook.UserId || !AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
                        return Result.Fail(200, "Requires extended permission: publish_actions");
                    string score;
                    long value;
                    if (form == null || !form.TryGetValue("score", out score) || !long.TryParse(score, out value)) return Result.Fail(100, "(#100) score must be an integer");
                    S.scores[node] = value;
                    return Result.Of(new Dictionary<string, object> { { "success", true } });
                case "apprequests":
                    return Data(S.requests.Where(r => r.toId == node).Select(Listed));
                case "permissions":
                    return Data(AccessToken.CurrentAccessToken.Permissions.Select(p => new Dictionary<string, object> { { "permission", p }, { "status", "granted" } }));
            }
            return Result.Fail(2500, "Unknown path components: /" + edge);
        }

        static Result Data(IEnumerable<object> items) { return Result.Of(new Dictionary<string, object> { { "data", items.ToList() } }); }

        static Dictionary<string, object> Ref(string id) { return new Dictionary<string, object> { { "id", id }, { "name", S.Name(id) } }; }

        static object Score(string id) { return new Dictionary<string, object> { { "score", S.scores[id] }, { "user", Ref(id) } }; }

        static object Listed(AppRequestRecord r)
        {
            // application and created_time are fixed values here; Facebook returns the game's own
            // app and the time the request was made.
            var answer = new Dictionary<string, object> {
                { "id", r.id }, { "application", new Dictionary<string, object> { { "id", "app" }, { "name", "Game" } } },
                { "from", Ref(r.fromId) }, { "to", Ref(r.toId) }, { "message", r.message }, { "created_time", "2000-01-01T00:00:00+0000" } };
            if (r.data != null) answer["data"] = r.data;
            if (r.actionType != null) answer["action_type"] = r.actionType;
            if (r.objectId != null) answer["object"] = new Dictionary<string, object> { { "id", r.objectId }, { "title", S.objects[r.objectId] } };
            return answer;
        }

        // The fields asked for, with nested lists such as friends.fields(first_name,score,picture.width(64)).
        static Dictionary<string, object> User(string id, string fields)
        {
            var user = new Dictionary<string, object>();
            foreach (var field in Split(fields))
            {
                string name = field.Split('.', '(', '{')[0];
                int from = field.IndexOf("fields(", StringComparison.Ordinal);
                string inner = from < 0 ? "id,name" : Inside(field, from + 6);
                switch (name)
                {
                    case "id": user[name] = id; break;
                    case "name": user[name] = S.Name(id); break;
                    case "first_name": user[name] = S.users[id][0]; break;
                    case "last_name": user[name] = S.users[id][1]; break;
                    case "score": if (S.scores.ContainsKey(id)) user[name] = new Dictionary<string, object> { { "data", new[] { new Dictionary<string, object> { { "score", S.scores[id] } } } } }; break;
                    // The URL is built from the id and is_silhouette is always true; Facebook
                    // reports the profile's actual picture and whether it is the default one.
                    case "picture": user[name] = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", "https://graph.facebook.com/" + id + "/picture" }, { "is_silhouette", true } } } }; break;
                    case "friends":
                    case "invitable_friends":
                        if (id == LocalFacebook.UserId)
                            user[name] = new Dictionary<string, object> { { "data", (name == "friends" ? S.friends : S.invitable).Select(f => User(f, inner)).ToList() } };
                        break;
                }
            }
            return user;
        }

        // "a,b.fields(c,d),e" to its top-level parts.
        static List<string> Split(string list)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i <= list.Length; i++)
            {
                if (i == list.Length || (list[i] == ',' && depth == 0))
                {
                    if (i > start) parts.Add(list.Substring(start, i - start).Trim());
                    start = i + 1;
                }
                else if (list[i] == '(' || list[i] == '{') depth++;
                else if (list[i] == ')' || list[i] == '}') depth--;
            }
            return parts;
        }

        // The text inside the bracket that opens at 'open'.
        static string Inside(string text, int open)
        {
            int depth = 0;
            for (int i = open; i < text.Length; i++)
            {
                if (text[i] == '(') depth++;
                else if (text[i] == ')' && --depth == 0) return text.Substring(open + 1, i - open - 1);
            }
            return text.Substring(open + 1);
        }

        #endregion
    }
}
