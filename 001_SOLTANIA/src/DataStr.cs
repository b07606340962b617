/*
 * Resolves display strings through one lazily created instance. Server text is looked up by dotted
 * key in a nested dictionary, local text comes from a Resources JSON file chosen by app language
 * with English as the fallback, and {n} placeholders are then filled in. A lookup that cannot be
 * resolved returns "@_" plus the key. Each distinct key passed to getString is also recorded in a
 * lifetime set and in a current batch. A caller polls GetStrKeyTick until it reaches
 * GetStrKeyTime, reads the batch, and then calls ResetCurrentStrKeyList.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;  //Warning! add JsonFx.dll in the build path

public class DataLocalStrVO {
    public Dictionary<string, Dictionary<string, string>> root;
}

/// <summary>
/// 只负责解析dict
/// </summary>
public class DataStr {
    /// <summary>
    /// When the current batch reaches this many new keys, the tick is advanced so the next poll
    /// reaches getStrKeyTime at once.
    /// </summary>
    private const int getStrKeyCount = 10;
    private const int getStrKeyTime = 60;

    protected Dictionary<string, object> dict;
    protected bool _inited = false;

    protected DataLocalStrVO localStrings = null;

    /// <summary>
    /// The lifetime set is never cleared, so each key enters the current batch at most once.
    /// </summary>
    private HashSet<string> getStrKeyTotalList = new HashSet<string>();
    private HashSet<string> getStrKeyCurrentList = new HashSet<string>();

    private string _tipCtx;
    private int _stringKeyTick = 0;

    public static bool bUpdateKeyList = false;

    protected DataStr() {

    }

    private static DataStr _instance = null;
    protected static DataStr instance { 
        get { 
            if (_instance == null) { 
                _instance = new DataStr();
            }
            return _instance;
        }
    }

    protected bool inited {
        get {
            return _inited;
        }
    }

    protected void _initData(Dictionary<string, object> data) {
        this.dict = data;
        this._inited = true;
    }

    private string tip {
        get {
            return _tipCtx;
        }

        set {
            _tipCtx = value;
        }
    }

    /// <summary>
    /// The key is walked one segment at a time through nested dictionaries. With dict {a:{b:"x"}},
    /// "a.b" returns "x", while "a" ends on a dictionary and falls through to "not match". The
    /// first string reached is returned, so in "a.b.c" with b a string, c is not read. The tip
    /// field records what happened.
    /// </summary>
    protected string _getString(string key) {
        string ERROR_STRING = "@_" + key;
        string[] keys = key.Split('.');
        Dictionary<string, object> dictionary = this.dict;

        object value;
        foreach (var childKey in keys) {
            if (dictionary != null && dictionary.TryGetValue(childKey, out value)) {
                if (value == null) {
                    tip = "key: " + key + "\tvalue: null ";
                    return ERROR_STRING;
                }

                var type = value.GetType();
                if (type == typeof(Dictionary<string, object>)) {
                    dictionary = (Dictionary<string, object>)value;
                } else if (type == typeof(string)) {
                    tip = "key: " + key + "\tvalue: " + value;
                    return (string)value;
                } else {
                    tip = "key: " + key + "\tvalue: unknown object ";
                    return ERROR_STRING;
                }
            } else {
                break;
            }
        }
        tip = "key: " + key + "\tvalue: not match";
        return ERROR_STRING;
    }

    public static bool IsInitialized() {
        return DataStr.instance.inited;
    }

    public static void initData(Dictionary<string, object> data) {
        DataStr.instance._initData(data);
    }

    //根据配置服表里的configText 返回带有冒号的字符串
    public static string getStringWithSymbol(string key, string s=":") {
        return DataStr.getString(key) + s;
    }

    public static string getString(string key) {
        // Before initData or another call creates the instance, keys are neither tracked nor
        // resolved, and the unlowered key comes back as "@_" plus key.
        if (_instance != null) {
            _instance._checkStringKey(key.ToLower());
            return _instance._getString(key.ToLower());
        }
        return "@_" + key;
    }

    //带多个参数
    public static string getString(string key, params System.Object[] vars) {
        // Placeholders are numbered only over non-null values, because a null is skipped without
        // advancing currIdx. getString(k, null, 5) puts "5" into {0}.
        string text = getString(key.ToLower());
        int currIdx = 0;
        if (vars != null) {
            foreach (System.Object v in vars) {
                if (v != null) {
                    text = text.Replace("{" + currIdx + "}", v.ToString());
                    currIdx++;
                } else {
                    Debug.LogWarning("getString var[" + currIdx + "]" +"  is null!");
                }
            }
        }
        return text;
    }
    public static string formatString(string str, params System.Object[] vars) {
        string text = str;
        int currIdx = 0;
        // Unlike getString, a null here becomes the text "null" and still takes its slot, so
        // numbering follows argument positions.
        foreach (System.Object v in vars) {
            string item;
            if (v == null)
            {
                item = "null";
            }
            else
            {
                item = v.ToString();
            }
            text = text.Replace("{" + currIdx + "}", item);
            currIdx++;
        }
        return text;
    }

    public static string getLocalString(string key) {
        return instance._getLocalString(key);
    }

    //带多个参数
    public static string getLocalString(string key, params System.Object[] vars) {
        string text = getLocalString(key.ToLower());
        int currIdx = 0;
        if (vars != null) {
            foreach (System.Object v in vars) {
                text = text.Replace("{" + currIdx + "}", v.ToString());
                currIdx++;
            }
        }
        return text;
    }

    public string _getLocalString(string key) {
        key = key.ToLower();
        if (this.localStrings == null) {
            var asset = Resources.Load("Lang/localStrings", typeof(TextAsset)) as TextAsset;
            if (asset == null) {
                HDebug.Log("fuck, I can not get local string files: ");
                return key;
            }

            this.localStrings = JsonReader.Deserialize<DataLocalStrVO>(asset.text);
        }
        if (this.localStrings != null && this.localStrings.root != null) {

            var lang = PlayerPrefsProxy.GetAppLanguage();

            // If the current language lacks either the table or the key, the "en" table is tried
            // next, and "@_" plus key is returned when both miss.
            if (this.localStrings.root.ContainsKey(lang) && this.localStrings.root[lang].ContainsKey(key)) {
                return this.localStrings.root[lang][key];
            } else {
                if (lang != "en") {
                    lang = "en";
                    if (this.localStrings.root.ContainsKey(lang) && this.localStrings.root[lang].ContainsKey(key)) {
                        return this.localStrings.root[lang][key];
                    }
                }
            }
        }
        return "@_" + key;
    }

    private void _checkStringKey(string key) {
        if (getStrKeyTotalList.Contains(key)) {
            return;
        }

        if (getStrKeyCurrentList.Contains(key)) {
            return;
        }

        getStrKeyTotalList.Add(key);
        getStrKeyCurrentList.Add(key);

        // With 10 new keys the tick is set to 59, so the next GetStrKeyTick pre-increments it to
        // 60, equal to getStrKeyTime.
        if (getStrKeyCurrentList.Count >= getStrKeyCount) {
            _stringKeyTick = getStrKeyTime - 1;
        }
    }

    public static int GetStrKeyTime() {
        return getStrKeyTime;
    }

    public static HashSet<string> GetStrKeyCurrentList() {
        return _instance.getStrKeyCurrentList;
    }

    public static int GetStrKeyTick() {
        // Pre-increment: after a reset to 0, the first call returns 1 and the sixtieth returns 60.
        return ++ instance._stringKeyTick;
    }

    public static void ResetCurrentStrKeyList() {
        // Clearing only the batch keeps every key in the lifetime set, so keys already reported
        // are not batched again.
        _instance._stringKeyTick = 0;
        _instance.getStrKeyCurrentList.Clear();
    }
}
