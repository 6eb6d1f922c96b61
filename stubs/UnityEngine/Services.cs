// Stand-in for the Unity engine's services: Time, Screen, Input, Application, Debug, PlayerPrefs (kept in
// memory), WWW / WWWForm (a real HTTP POST; WWW_BASE_URL redirects it), the Android bridge types (they log
// their calls) and Social (a local user who always signs in; scores kept in memory, the board printed).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; } = Engine.FrameTime;
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        internal static void Advance(float dt) { deltaTime = dt; time += dt; realtimeSinceStartup += dt; }
        /// <summary>Time passing while the game is in the background: the clock moves, no frames run.</summary>
        public static void Away(float seconds) => realtimeSinceStartup += seconds;
        internal static void Reset() { time = 0; realtimeSinceStartup = 0; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 and settable here, whereas Unity's Screen.width and height are
        /// read-only and report the real screen.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        /// <summary>The host presses a key for the next frame.</summary>
        public static void Press(KeyCode key) => down.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        internal static void Clear() => down.Clear();
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static bool quitRequested;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version =>
            AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Assembly-CSharp")?.GetName().Version?.ToString(3) ?? "";
        public static void Quit() { Debug.Log("Application.Quit"); quitRequested = true; }
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Debug
    {
        /// <summary>Every line logged since the engine was reset.</summary>
        public static readonly List<string> Lines = new List<string>();
        public static void Log(object message)
        {
            Lines.Add(message?.ToString());
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> prefs = new SortedDictionary<string, object>();
        public static IEnumerable<KeyValuePair<string, object>> All => prefs;
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    /// <summary>Posts the form when made; the request is done before the coroutine that yields it goes on.</summary>
    public class WWW
    {
        public string text { get; } = "";
        public string error { get; }

        public WWW(string url, WWWForm form)
        {
            var baseUrl = Environment.GetEnvironmentVariable("WWW_BASE_URL");
            // The host, scheme and port of the game's URL are replaced by WWW_BASE_URL while its
            // path and query stay, so base plus "/x?y" is what gets posted; Unity's WWW has no
            // such redirect.
            if (!string.IsNullOrEmpty(baseUrl)) url = baseUrl.TrimEnd('/') + new Uri(url).PathAndQuery;
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
                var reply = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                text = reply.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }
    }

    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className) => this.className = className;
        public void Call(string methodName, params object[] args) => Debug.Log("[android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        /// <summary>
        /// Builds a new T from the string "class.field" instead of reading a Java static field, so
        /// T needs a constructor taking one string, as AndroidJavaObject has.
        /// </summary>
        public T GetStatic<T>(string fieldName) => (T)Activator.CreateInstance(typeof(T), className + "." + fieldName);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
    }

    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
        public static readonly List<(string board, long score)> Scores = new List<(string, long)>();
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores.Add((board, score));
            callback(true);
        }
        public static void ShowLeaderboardUI() =>
            Debug.Log("[leaderboard] board: " + (Scores.Count == 0 ? "no scores" : string.Join(", ", Scores.OrderByDescending(s => s.score).Select(s => localUser.userName + " " + s.score))));
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser
    {
        public string userName = "Player";
        public bool authenticated;
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("[leaderboard] signed in as " + userName);
            callback(true);
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Holds nothing: the game's files name this namespace; WWW lives in UnityEngine.</summary>
    internal static class NamespaceAnchor { }
}

namespace UnityEngine.U2D
{
    /// <summary>Holds nothing: the game's files name this namespace.</summary>
    internal static class NamespaceAnchor { }
}
