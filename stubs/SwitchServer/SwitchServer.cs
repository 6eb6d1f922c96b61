// Stand-in for the game's switch server: a small HTTP server on 127.0.0.1. It looks up the posted gameid
// alone (platid and versionnumber are not read) in its switches file and answers with that game's entry as
// the file has it, plus gameid and status "1", in the shape of ServerData / PlatData, sent as a JSON string
// literal that wraps the JSON; a game the file does not know gets status "0". The switches' status values
// in the file are strings ("1", "0"), as the game reads them; they are passed through unchanged.
// Usage: dotnet run --project stubs/SwitchServer [-- --port 8080 --switches switches.json]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class SwitchServer
{
    public static int Main(string[] args)
    {
        int port = 8080;
        string switches = Path.Combine(AppContext.BaseDirectory, "switches.json");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--switches") switches = args[i + 1];
        }
        Start(port, switches);
        Console.WriteLine("switch server on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    /// <summary>Serves on a background thread until the listener is stopped.</summary>
    public static HttpListener Start(int port, string switchesFile)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var form = body.Split('&').Select(p => p.Split('=')).Where(p => p.Length == 2)
                    .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p[1]));
                byte[] reply = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Answer(form, File.ReadAllText(switchesFile))));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static string Answer(System.Collections.Generic.Dictionary<string, string> form, string switches)
    {
        form.TryGetValue("gameid", out string gameId);
        var game = JObject.Parse(switches)[gameId ?? ""] as JObject;
        if (game == null)
        {
            return new JObject { ["gameid"] = gameId, ["status"] = "0" }.ToString(Formatting.None);
        }
        var reply = (JObject)game.DeepClone();
        reply["gameid"] = gameId;
        reply["status"] = "1";
        return reply.ToString(Formatting.None);
    }
}
