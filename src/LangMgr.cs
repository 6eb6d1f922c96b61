using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// The game's words: init() loads the word table that ships with the game (LangMgr.json); a key without a
/// word gives itself back, as it does before init.
/// </summary>
public class LangMgr
{
    static LangMgr instance;
    Dictionary<string, string> words = new Dictionary<string, string>();

    public static LangMgr Instance()
    {
        if (instance == null)
        {
            instance = new LangMgr();
        }
        return instance;
    }

    public void init()
    {
        using (Stream stream = typeof(LangMgr).Assembly.GetManifestResourceStream("LangMgr.json"))
        using (StreamReader reader = new StreamReader(stream))
        {
            words = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
        }
    }

    public string getWord(string key)
    {
        return words.TryGetValue(key, out string word) ? word : key;
    }
}
