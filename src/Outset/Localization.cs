/*
 * Keeps one shared table that maps lowercase keys to display text and answers lookups through
 * GetText. On first access, Instance picks a language code from a saved "ChangeLanguage" index or
 * the OS language, scans persistentDataPath/lang for .dat files, and settles _curLanguage from
 * PlayerPrefs or the system language. It then loads words from the matching .dat file when one
 * exists, and otherwise from a "content_<code>" text file in StreamingAssets or Resources.
 * SwitchLanguage and ChangeLanguage later refill the table in place, and ChangeLanguage also fires
 * ChangeLanguageCallBack.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using FrameWork;

namespace Outset
{
    public class Localization
    {
        /// <summary>
        /// Enum form of the language chosen by GetDefaultLanguage; the ch_s start value survives
        /// only when a saved index outside 0 to 8 matches no branch there.
        /// </summary>
        public CurlanguageS _curl = CurlanguageS.ch_s;
        public static string defaultKey = "default";

        /// <summary>
        /// Maps each lowercased key to its text; both loaders clear and refill it, and a duplicate
        /// key keeps its first value.
        /// </summary>
        private Dictionary<string, string> _wordDict = new Dictionary<string, string>();

        /// <summary>
        /// Code that names the .dat file in supportedLanguages; it is empty on a fresh instance
        /// until ScanLocalLanguageFiles finds the lang folder and sets it.
        /// </summary>
        private string _curLanguage = "";

        /// <summary>
        /// Maps a language code (the file name without "content_" and extension) to the full path
        /// of its .dat file; rebuilt on every scan.
        /// </summary>
        private Dictionary<string, string> supportedLanguages = new Dictionary<string, string>();

        /// <summary>
        /// Static, so it outlives RefreshLanguageDic; it stays null until SwitchLanguage sets it,
        /// and it is what GetFont returns.
        /// </summary>
        private static Font curFont = null;

        private static volatile Localization _instance = null;
        private static object syncRoot = new UnityEngine.Object();

        /* 使用懒漢 对象创建式
         */
        public static Localization Instance
        {
            // Double-checked lock: the outer null test skips locking once the instance is built,
            // and the inner test stops two threads that both saw null from building twice. The
            // three setup calls must run in this order, because LoadLanguageFromFile reads the
            // supportedLanguages and _curLanguage that the scan sets.
            get
            {
                if (_instance == null)
                {
                    lock (syncRoot)
                    {
                        if (_instance == null)
                        {
                            // Assigned before setup because the fallback in LoadLanguageFromFile
                            // calls _instance.ParseLanguageFileTemp, which needs _instance to be
                            // non-null.
                            _instance = new Localization();

                            // Called for its effect on _curl and Language_int; the returned code
                            // is only logged.
                            var lan = _instance.GetDefaultLanguage();
                            GameDebug.Log("------dangqianyuyan" + lan);
                            _instance.ScanLocalLanguageFiles();
                            _instance.LoadLanguageFromFile();
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Replaces the shared instance with a freshly built one instead of reloading this object.
        /// The caller's object, its ChangeLanguageCallBack subscribers and its Language_int are not
        /// carried over, so read Localization.Instance again afterwards.
        /// </summary>
        public void RefreshLanguageDic()
        {
            _instance = new Localization();

            var lan = _instance.GetDefaultLanguage();

            GameDebug.Log("------dangqianyuyan" + lan);
            _instance.ScanLocalLanguageFiles();
            _instance.LoadLanguageFromFile();
        }

        /// <summary>
        /// Index that matches the saved "ChangeLanguage" int: 0 en, 1 ch_s, 2 ch_t, 3 fr, 4 de, 5
        /// jp, 6 es, 7 pt, 8 be; only GetDefaultLanguage sets it.
        /// </summary>
        public int Language_int;

        public string CurLanguage { get { return _curLanguage; } }

        /// <summary>
        /// Returns a language code and sets _curl and Language_int to match it. A saved
        /// "ChangeLanguage" index wins over the OS language; -1, which GetInt returns when nothing
        /// is saved, falls through to the OS switch. These codes name content_&lt;code&gt; files
        /// and are separate from the languageMapping names, so Spanish is "es" here and "sp" there.
        /// </summary>
        string GetDefaultLanguage()
        {
            int _clanguage = PlayerPrefs.GetInt("ChangeLanguage", -1);
            string currentLan = "en";
            // Each index sets all three values together; for example, saved 3 gives "fr" and
            // Language_int 3. An index outside 0 to 8 matches no branch, so "en" is returned with
            // _curl and Language_int left as they were.
            if (_clanguage != -1)
            {
                if (_clanguage == 0)
                {
                    currentLan = "en";
                    Language_int = 0;
                    _curl = CurlanguageS.en;
                }
                if (_clanguage == 1)
                {
                    currentLan = "ch_s";
                    Language_int = 1;
                    _curl = CurlanguageS.ch_s;
                }
                if (_clanguage == 2)
                {
                    currentLan = "ch_t";
                    Language_int = 2;
                    _curl = CurlanguageS.ch_t;
                }
                if (_clanguage == 3)
                {
                    currentLan = "fr";
                    Language_int = 3;
                    _curl = CurlanguageS.fr;
                }
                if (_clanguage == 4)
                {
                    currentLan = "de";
                    Language_int = 4;
                    _curl = CurlanguageS.de;
                }
                if (_clanguage == 5)
                {
                    currentLan = "jp";
                    Language_int = 5;
                    _curl = CurlanguageS.jp;
                }
                if (_clanguage == 6)
                {
                    currentLan = "es";
                    Language_int = 6;
                    _curl = CurlanguageS.es;
                }
                if (_clanguage == 7)
                {
                    currentLan = "pt";
                    Language_int = 7;
                    _curl = CurlanguageS.pt;
                }
                if (_clanguage == 8)
                {
                    currentLan = "be";
                    Language_int = 8;
                    _curl = CurlanguageS.be;
                }
                GameDebug.Log("-----------------------------------------lankey    " + currentLan);

                return currentLan;
            }
            // OS languages without a case here, such as Korean, land in default and get "en" with
            // index 0.
            switch (Application.systemLanguage)//当前平台操作系统context
            {
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.Chinese:
                    _curl = CurlanguageS.ch_s;
                    currentLan = "ch_s";
                    Language_int = 1;
                    break;

                case SystemLanguage.ChineseTraditional:
                    _curl = CurlanguageS.ch_t;
                    Language_int = 2;
                    currentLan = "ch_t";
                    break;

                case SystemLanguage.English:
                    _curl = CurlanguageS.en;
                    currentLan = "en";
                    Language_int = 0;
                    break;

                case SystemLanguage.Japanese:
                    _curl = CurlanguageS.jp;
                    Language_int = 5;
                    currentLan = "jp";
                    break;

                case SystemLanguage.French:
                    _curl = CurlanguageS.fr;
                    Language_int = 3;
                    currentLan = "fr";
                    break;

                case SystemLanguage.German:
                    _curl = CurlanguageS.de;
                    Language_int = 4;
                    currentLan = "de";
                    break;

                case SystemLanguage.Spanish:
                    _curl = CurlanguageS.es;
                    Language_int = 6;
                    currentLan = "es";
                    break;

                case SystemLanguage.Portuguese:
                    _curl = CurlanguageS.pt;
                    Language_int = 7;
                    currentLan = "pt";
                    break;

                case SystemLanguage.Russian:
                    _curl = CurlanguageS.be;
                    Language_int = 8;
                    currentLan = "be";
                    break;

                default:
                    _curl = CurlanguageS.en;
                    currentLan = "en";
                    Language_int = 0;
                    break;
            }
            GameDebug.Log("-----------------------------------------lankey    " + currentLan);
            return currentLan;
        }

        /// <summary>
        /// The lookup lowercases the key, so GetText("Title") finds an entry stored as "title". A
        /// null key gives "". A missing key gives "Not_Config!!(key)", which puts the missing key
        /// on screen.
        /// </summary>
        public string GetText(string key)
        {

            if (key == null)
                return "";

            string text;
            if (_wordDict != null && _wordDict.TryGetValue(key.ToLower(), out text))
            {
                return text;
            }
            else
            {
                // This compares the caller's original casing, so only the exact "default" gives ""
                // and "Default" gets the marker.
                if (key == defaultKey)
                    return "";
                return "Not_Config!!(" + key + ")";
            }

        }
        /// <summary>
        /// Returns null until SwitchLanguage has run at least once in this process, since only
        /// SwitchLanguage assigns curFont.
        /// </summary>
        public Font GetFont()
        {

            return curFont;
        }

        /// <summary>
        /// ChangeLanguage invokes this after the new words are loaded; SwitchLanguage does not
        /// invoke it.
        /// </summary>
        public System.Action ChangeLanguageCallBack;

        /// <summary>
        /// info is a file base name such as "content_fr", not a bare code; this reloads _wordDict
        /// but leaves _curLanguage and PlayerPrefs as they were.
        /// </summary>
        public void ChangeLanguage(string info)
        {
            ParseLanguageFileTemp(info);
            if (ChangeLanguageCallBack != null)
            {
                ChangeLanguageCallBack();
            }
        }

        #region TEMP

        /// <summary>
        /// 解释传入的  lanFile  文件名
        /// </summary>
        /// <param name="fileName"></param>
        void ParseLanguageFileTemp(string fileName)
        {
            string path = Application.streamingAssetsPath;
            string[] lines;
            // Reads StreamingAssets/Localization/<fileName>.txt directly; any exception, such as a
            // missing file, falls back to a TextAsset at Resources/Localization/<fileName>.
            try
            {
                lines = File.ReadAllLines(path + "/Localization/" + fileName + ".txt");
            }
            catch (Exception)
            {
                // Splitting on '\n' alone can leave a trailing '\r' on each line; the Trim calls
                // below remove it from keys and values.
                lines = (Resources.Load("Localization/" + fileName) as TextAsset).text.Split(new char[] { '\n' });
            }
            //加载文本中
            _wordDict.Clear();
            // Re-reads the saved index or the OS language, which refreshes _curl and Language_int
            // before the load.
            var lan = GetDefaultLanguage();

            for (int i = 0; i < lines.Length; i++)
            {
                // Skips blank lines and lines that start with "//" after trimming; unlike in
                // LoadLanguageFromFile, lines starting with "#" are read as entries here.
                if (!lines[i].Trim().StartsWith("//") && !lines[i].Trim().Equals(""))
                {
                    // Splits on every '='; with RemoveEmptyEntries, the line "title=" yields only
                    // ["title"], and that line gets an empty value below.
                    var subLines = lines[i].Split(new char[] { '=' }, System.StringSplitOptions.RemoveEmptyEntries);
                    // Values may contain '=': for "msg=a=b", the parts ["msg","a","b"] are joined
                    // back into ["msg","a=b"].
                    if (subLines.Length > 2)
                    {
                        for (int a = 2; a < subLines.Length; a++)
                        {
                            subLines[1] += "=" + subLines[a];
                        }
                        List<string> str = new List<string>();
                        str.Add(subLines[0]);
                        str.Add(subLines[1]);
                        subLines = str.ToArray();
                    }
                    var key = subLines[0].Trim().ToLower();
                    var value = subLines.Length > 1 ? subLines[1].Trim() : "";
                    // Turns the two characters backslash and n, as written in the file, into a
                    // real line break.
                    value = value.Replace(@"\n", "\n");
                    // A repeated key keeps its first value and logs an error; later lines never
                    // overwrite it.
                    if (!_wordDict.ContainsKey(key))
                        _wordDict.Add(key, value);

                    else
                    {
                        GameDebug.LogError("RepeatKey:" + key);
                    }
                }
            }
        }
        /// <summary>
        /// Returns Unity's built-in Arial when _curLanguage is "ch_s" and the Resources font
        /// Fonts/Oswald-Regular for any other code (null if that asset is absent). Because the
        /// choice reads the _curLanguage field, set it before calling, as SwitchLanguage does.
        /// </summary>
        Font GetFontByLanguage(string lan)
        {
            Font font;
            if (_curLanguage == "ch_s")
            {
                font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
            }
            else
            {
                font = Resources.Load("Fonts/Oswald-Regular", typeof(Font)) as Font;
            }
            return font;
        }
        #endregion //END TEMP

        #region config 管理

        /// <summary>
        /// Filled by ScanLocalLanguageFiles; the live dictionary is returned, so callers see later
        /// rescans.
        /// </summary>
        public Dictionary<string, string> SupportedLanguages
        {
            get
            {
                return supportedLanguages;
            }
        }

        /// <summary>
        /// PlayerPrefs key for the language the user picked through SwitchLanguage; when present,
        /// it overrides the automatic choice and suppresses prompts.
        /// </summary>
        public static string KEY_LANG_PLAYER = "localization.lang.player";
        /// <summary>
        /// PlayerPrefs key for the language ScanLocalLanguageFiles chose from the OS;
        /// ShouldPromptSwitchLanguage compares the current OS language against it.
        /// </summary>
        public static string KEY_LANG_AUTO = "localization.lang.auto";



        /// <summary>
        /// Keyed by Unity SystemLanguage names as ToString returns them. "name" is the file code,
        /// "content" is the native display name, "icon" repeats the code, and "sort" is a number
        /// stored as text. Chinese and ChineseSimplified both give ch_s.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> languageMapping = new Dictionary<string, Dictionary<string, string>> {
            { "Chinese", new Dictionary<string, string> { { "name", "ch_s" }, { "content", "简体中文"}, { "icon", "ch_s"}, {"language", "Chinese"}, {"sort", "119"}}},
            { "English", new Dictionary<string, string> { { "name", "en" }, { "content", "English"}, { "icon", "en"}, {"language", "English"}, {"sort", "101"}} },
            { "French", new Dictionary<string, string> { { "name", "fr" }, { "content", "Français"}, { "icon", "fr"}, {"language", "French"}, {"sort", "102"}} },
            { "Italian", new Dictionary<string, string> { { "name", "it" }, { "content", "Italiano"}, { "icon", "it"}, {"language", "Italian"}, {"sort", "103"}}},
            { "German", new Dictionary<string, string> { { "name", "de" }, { "content", "Deutsch"}, { "icon", "de"}, {"language", "German"}, {"sort", "104"}} },
            { "Spanish", new Dictionary<string, string> { { "name", "sp" }, { "content", "Español"}, { "icon", "sp"}, {"language", "Spanish"}, {"sort", "105"}}},
            { "Russian", new Dictionary<string, string> { { "name", "ru" }, { "content", "Русский"}, { "icon", "ru"}, {"language", "Russian"}, {"sort", "106"}}},
            { "Korean", new Dictionary<string, string> { { "name", "kr" }, { "content", "한국어"}, { "icon", "kr"}, {"language", "Korean"}, {"sort", "107"}}},
            { "Japanese", new Dictionary<string, string> { { "name", "jp" }, { "content", "日本語"}, { "icon", "jp"}, {"language", "Japanese"}, {"sort", "108"}}},
            { "Arabic", new Dictionary<string, string> { { "name", "ar" }, { "content", "العربية"}, { "icon", "ar"}, {"language", "Arabic"}, {"sort", "110"}}},
            { "Norwegian", new Dictionary<string, string> { { "name", "nor" }, { "content", "Norsk"}, { "icon", "nor"}, {"language", "Norwegian"}, {"sort", "111"}}},
            { "Dutch", new Dictionary<string, string> { { "name", "du" }, { "content", "Nederlands"}, { "icon", "du"}, {"language", "Dutch"}, {"sort", "112"}}},
            { "Thai", new Dictionary<string, string> { { "name", "dai" }, { "content", "ไทย"}, { "icon", "dai"}, {"language", "Thai"}, {"sort", "113"}}},
            { "Turkish", new Dictionary<string, string> { { "name", "tur" }, { "content", "Türkçe"}, { "icon", "tur"}, {"language", "Turkish"}, {"sort", "114"}}},
            { "Vietnamese", new Dictionary<string, string> { { "name", "vi" }, { "content", "Tiếng Việt"}, { "icon", "vi"}, {"language", "Vietnamese"}, {"sort", "115"}}},
            { "Indonesian", new Dictionary<string, string> { { "name", "indo" }, { "content", "Indonesia"}, { "icon", "indo"}, {"language", "Indonesian"}, {"sort", "116"}}},
            { "ChineseSimplified", new Dictionary<string, string> { { "name", "ch_s" }, { "content", "简体中文"}, { "icon", "ch_s"}, {"language", "ChineseSimplified"}, {"sort", "118"}}},
            { "ChineseTraditional", new Dictionary<string, string> { { "name", "ch_t" }, { "content", "繁體中文"}, { "icon", "ch_t"}, {"language", "ChineseTraditional"}, {"sort", "117"}}},
            { "Hebrew", new Dictionary<string, string> { { "name", "hebrew" }, { "content", "עברית"}, { "icon", "hebrew"}, {"language", "Hebrew"}, {"sort", "120"}}},
            { "Portuguese", new Dictionary<string, string> { { "name", "por" }, { "content", "Português"}, { "icon", "por"}, {"language", "Portuguese"}, {"sort", "109"}}},
        };
        /// <summary>
        /// Searches languageMapping in order for the first entry whose "name" equals key, and
        /// returns null when none does. For "ch_s" two entries match, and whichever the enumeration
        /// reaches first is returned. The returned inner dictionary is the shared one, so editing
        /// it changes languageMapping.
        /// </summary>
        public Dictionary<string, string> GetLanguagesInfo(string key)
        {
            foreach (var each in languageMapping)
            {
                if (each.Value["name"] == key)
                {
                    return each.Value;
                }
            }
            return null;
        }
        /// <summary>
        /// Convert the system language to the simple version to load the language file.
        /// For example: Chinese & ChineseSimplified -> ch_s, ChineseTraditional -> ch_t
        /// </summary>
        /// <param name="lang">System language name</param>
        /// <returns>Simple version name of the input language</returns>
        public static string SystemLanguage2Simple(string lang)
        {
            // For example, "Korean" gives "kr", and a name absent from the table, such as
            // "Unknown", gives "en".
            if (languageMapping.ContainsKey(lang))
            {
                return languageMapping[lang]["name"];
            }
            return "en";
        }
        /// <summary>
        /// Scan for the supported language files in the <code>persistentDataPath/lang</code> folder.
        /// </summary>
        public void ScanLocalLanguageFiles()
        {
            // Cleared first so that files deleted since the last scan drop out. If the folder is
            // missing, the method returns with an empty map and _curLanguage untouched, and
            // LoadLanguageFromFile then takes its fallback path.
            supportedLanguages.Clear();
            var langDir = Application.persistentDataPath + "/lang";
            if (!Directory.Exists(langDir))
            {
                return;
            }

            // Get language files
            var langFiles = Directory.GetFiles(langDir, "*.dat");
            foreach (var langFile in langFiles)
            {
                var langName = Path.GetFileNameWithoutExtension(langFile);
                // Removes every "content_", so content_fr.dat registers as "fr". If two files
                // reduce to the same name, such as content_fr.dat and fr.dat, Add throws an
                // ArgumentException.
                langName = langName.Replace("content_", "");
                GameDebug.Log("Language:" + langName + "   file:" + langFile);
                supportedLanguages.Add(langName, langFile);
            }
            // Get current language from PlayerPrefs
            if (PlayerPrefs.HasKey(KEY_LANG_PLAYER))
            {
                // The order of priority is the player's pick, then the saved automatic choice,
                // then the system language. A saved code is used even if its file is no longer
                // present, and LoadLanguageFromFile then falls back.
                _curLanguage = PlayerPrefs.GetString(KEY_LANG_PLAYER);
            }
            else if (PlayerPrefs.HasKey(KEY_LANG_AUTO))
            {
                _curLanguage = PlayerPrefs.GetString(KEY_LANG_AUTO);
            }
            else
            {
                // For example, with content_fr.dat present and a French OS, "French" maps to "fr",
                // which is in the map, so _curLanguage becomes "fr"; without that file it becomes
                // "en".
                var langName = SystemLanguage2Simple(Application.systemLanguage.ToString());
                _curLanguage = supportedLanguages.ContainsKey(langName) ? langName : "en";
                // The automatic choice is saved only when at least one .dat file exists, so an
                // empty folder leaves KEY_LANG_AUTO unset.
                if (supportedLanguages.Count > 0)
                {
                    PlayerPrefs.SetString(KEY_LANG_AUTO, _curLanguage);
                }
            }
        }
        /// <summary>
        /// Check if user should be asked for language switch if system language is changed
        /// </summary>
        /// <returns>True if system language is changed and the new language is supported. False if KEY_LANG_PLAYER is in PlayerPrefs or new language is not supported</returns>
        public bool ShouldPromptSwitchLanguage()
        {
            if (PlayerPrefs.HasKey(KEY_LANG_PLAYER))
            {
                // We don't care about system language if user has switched before
                return false;
            }
            else
            {
                // GetString returns an empty string when the key is missing, so with no saved
                // automatic choice, any supported system language prompts. For example, saved "en"
                // with a French OS and fr in the map returns true.
                var last = PlayerPrefs.GetString(KEY_LANG_AUTO);
                var langName = SystemLanguage2Simple(Application.systemLanguage.ToString());
                return last != langName && supportedLanguages.ContainsKey(langName);
            }
        }

        /// <summary>
        /// Load language from file according to specified _curLanguage
        /// </summary>
        public void LoadLanguageFromFile()
        {
            // Cleared before either branch, so nothing from the previous language survives the
            // reload.
            _wordDict.Clear();
            if (!supportedLanguages.ContainsKey(_curLanguage))
            {
                GameDebug.Log("*************** No supported language, use en instead!");
                // The fallback file comes from GetDefaultLanguage (the saved index or the OS), not
                // from _curLanguage; for example, saved index 3 loads content_fr.
                var lan = GetDefaultLanguage();
                _instance.ParseLanguageFileTemp("content_" + lan);
                return;
            }
            // The reader is disposed when the block exits, even if reading a line throws.
            using (StreamReader sr = new StreamReader(supportedLanguages[_curLanguage]))//打开文件
            {
                // Peek returns -1 at the end of the stream, so this loops until every line is
                // read.
                while (sr.Peek() >= 0)//添加判断
                {
                    string tempLine = sr.ReadLine().Trim();
                    // Blank lines and lines that start with "//" or "#" are treated as comments in
                    // .dat files.
                    if (tempLine == "" || tempLine.StartsWith("//") || tempLine.StartsWith("#"))
                    {
                        continue;
                    }
                    // A line without '=' is skipped; the key is lowercased, the value keeps its case
                    // and is not trimmed after the '='.
                    int a = tempLine.IndexOf('=');
                    if (a < 0)
                    {
                        continue;
                    }
                    string key = "";
                    string value = "";
                    // The key is not trimmed: "Title = Hi" stores the key "title ", which
                    // GetText("title") will not find.
                    key = tempLine.Substring(0, a).ToLower();
                    // Guards Substring when '=' ends the line, so "key=" keeps an empty value.
                    // IndexOf takes the first '=', so "a=b=c" stores "b=c".
                    if (tempLine.Length > a + 1)
                    {
                        value = tempLine.Substring(a + 1);
                    }
                    value = value.Replace(@"\n", "\n");
                    // Later duplicates are dropped silently here, while ParseLanguageFileTemp logs
                    // them.
                    if (!_wordDict.ContainsKey(key))
                    {
                        _wordDict.Add(key, value);
                    }
                }
            }
            GameDebug.Log("*************** Load language:" + _curLanguage);
        }
        /// <summary>
        /// Switch the current using language.
        /// User should ensure lang is in the SupportedLanguages.
        /// </summary>
        /// <param name="lang">language key</param>
        public void SwitchLanguage(string lang)
        {
            // An unsupported code changes nothing: there is no PlayerPrefs write, no font change
            // and no reload.
            if (!supportedLanguages.ContainsKey(lang))
            {
                GameDebug.Log("Specified language is not supported yet:" + lang);
                return;
            }
            // Saved as an explicit pick, which turns off auto prompts from
            // ShouldPromptSwitchLanguage.
            PlayerPrefs.SetString(KEY_LANG_PLAYER, lang);

            // _curLanguage must be set before GetFontByLanguage and LoadLanguageFromFile run,
            // because both read it.
            _curLanguage = lang;
            curFont = GetFontByLanguage(_curLanguage);

            LoadLanguageFromFile();
        }
        #endregion // End config management
    }
}
