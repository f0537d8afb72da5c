using System;
using System.Collections.Generic;
using FrameWork.Data;
using LitJson;
using UnityEngine;

namespace FrameWork
{
    public class LanguageItem
    {
        public string chinese;
        public string english;
    }

    /// <summary>
    /// The texts by id, from the LangInfo rows of Resources Data/Seed. The language is "Chinese" on a
    /// Chinese system, else "English".
    /// </summary>
    public class LanguageController : Singleton<LanguageController>
    {
        private class LangFile
        {
            public LangInfo[] LangInfo;
        }

        public Dictionary<int, LanguageItem> language { get; private set; } = new Dictionary<int, LanguageItem>();
        public string currentLanguage { get; private set; } = "Chinese";
        public event Action<string> onLanguageChanged;

        public AsyncLoadProcess Init(AsyncLoadProcess process)
        {
            process.IsDone = false;
            SystemLanguage system = Application.systemLanguage;
            bool chinese = system == SystemLanguage.Chinese || system == SystemLanguage.ChineseSimplified || system == SystemLanguage.ChineseTraditional;
            currentLanguage = chinese ? "Chinese" : "English";
            language.Clear();
            foreach (LangInfo info in JsonMapper.ToObject<LangFile>(Resources.Load<TextAsset>("Data/Seed").text).LangInfo)
            {
                language[info.ID] = new LanguageItem() { chinese = info.Chinese, english = info.English };
            }
            onLanguageChanged?.Invoke(currentLanguage);
            process.SetComplete();
            return process;
        }

        /// <summary>
        /// Empty for an unknown id.
        /// </summary>
        public string GetContent(int id)
        {
            LanguageItem item;
            if (!language.TryGetValue(id, out item))
                return string.Empty;
            return currentLanguage == "English" ? item.english : item.chinese;
        }
    }
}
