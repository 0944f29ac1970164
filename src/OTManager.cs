using System.Collections.Generic;

/// <summary>
/// The game's texts by key, filled from the config's OTConfig, and the loading tips from
/// LoadTipsConfig. A text's {0}, {1} ... take the arguments in order; an unknown key gives the
/// key itself.
/// </summary>
public class OTManager
{
    public static OTManager instance = new OTManager();

    private Dictionary<string, string> texts = new Dictionary<string, string>();
    private List<string> loadTips = new List<string>();

    public static string Get(string key, params string[] args)
    {
        return instance.GetOT(key, args);
    }

    public string GetOT(string key, params string[] args)
    {
        string text;
        if (!texts.TryGetValue(key, out text))
            return key;
        return args.Length == 0 ? text : string.Format(text, args);
    }

    public void AddOT(string key, string value)
    {
        texts[key] = value;
    }

    public void ClearOT()
    {
        texts.Clear();
    }

    public void AddLoadTips(string tip)
    {
        loadTips.Add(tip);
    }

    public void ClearLoadTips()
    {
        loadTips.Clear();
    }

    public string GetLoadTip()
    {
        return loadTips.Count == 0 ? string.Empty : loadTips[MyRandom.Range(0, loadTips.Count)];
    }
}
