/*
 * Translates text codes into strings of the current culture, loaded from binary dictionaries under
 * Resources/Localizations/. The first lookup calls CheckData, which restores the saved culture
 * through ChangeCulture. That scans the culture files, picks a supported culture, rebuilds _texts
 * with fallbacks and relocalizes every ILocalizable. Interpret handles parentheses, InterpretAll
 * handles literal <...> spans and &-separated format parameters, and GetText does uppercase key
 * lookups. All state is static and shared by every caller.
 */
using UnityEngine;
using System.Text;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GALLAVEL.Localization
{
    public class RosettaStone
    {
        /// <summary>
        /// Maps each string that GetText returns for a registered segment to the set of users that
        /// referenced it; RegisterDebug fills it.
        /// </summary>
        public static Dictionary<string, HashSet<string>> m_debug = new Dictionary<string, HashSet<string>>();

        /// <summary>
        /// Scans like InterpretAll: each segment outside &lt;...&gt; is resolved with GetText and
        /// recorded for the user, while segments inside are skipped. For "A&lt;, &gt;B",
        /// GetText("A") and GetText("B") each gain the user. A trailing segment counts only when it
        /// ends outside brackets.
        /// </summary>
        public static void RegisterDebug(string textCode, string user)
        {
            if (textCode.Length > 0)
            {
                int endPos = 0;
                int pos = 0;
                bool readText = true;

                for (; pos < textCode.Length; ++pos)
                {
                    if (textCode[pos] == '<')
                    {
                        if (endPos != pos)
                        {
                            AddDebug(GetText(textCode.Substring(endPos, pos - endPos)), user);
                        }
                        endPos = pos + 1;
                        readText = false;
                    }
                    if (textCode[pos] == '>')
                    {
                        endPos = pos + 1;
                        readText = true;
                    }
                }

                --pos;
                if (readText && textCode[pos] != '>' && textCode[pos] != '<')
                {
                    AddDebug(GetText(textCode.Substring(endPos, pos - endPos + 1)), user);
                }
            }
        }

        private static void AddDebug(string code, string user)
        {
            if (!m_debug.ContainsKey(code))
            {
                m_debug[code] = new HashSet<string>();
            }
            m_debug[code].Add(user);
        }


        public const bool APPEND_DEFAULT_CULTURE = true;
        private static bool s_readDefaultFile = false;

        #region CULTURE_CONTROL
        /// <summary>
        /// Lookups uppercase the code before searching, so an entry is found only if its key is
        /// stored in uppercase.
        /// </summary>
        static Dictionary<string, string> _texts = new Dictionary<string, string>();
        /// <summary>
        /// Stays null until ChangeCulture runs; CheckData treats null as "not yet initialized".
        /// </summary>
        static string _currentCulture = null;
        private static CachedReference<string> _currentCulture2 = new CachedReference<string>(null);

        public const string LOCALIZATION_RESOURCES_DIRECTORY = "Localizations/";
        public const string NOT_FINDED_ERROR = "TNF";
        const string ANY_FILE = "any";
        const string DEFAULT_CULTURE = "en";

        static List<string> s_supportedLanguage = null;

        /// <summary>
        /// Returns -1 when the current culture is not among the found files, for example the "en"
        /// fallback when no en file exists.
        /// </summary>
        public static int CurrentCultureID { get { return PossibleCultures.IndexOf(CurrentCulture); } }
        public static IReferenceHolder<string> CurrentCulture2 { get { return _currentCulture2; } }
        public static string CurrentCulture { get { return _currentCulture != null ? _currentCulture : DEFAULT_CULTURE; } }
        
        public static IEnumerable<KeyValuePair<string, string>> Data
        {
            get
            {
                CheckData();
                return _texts;
            }
        }

        public static void ChangeCulture(int cultureID)
        {
            if (cultureID >= 0 && cultureID < PossibleCultures.Count)
                ChangeCulture(PossibleCultures[cultureID]);
        }

        /// <summary>
        /// Order matters here. The culture list must load before the culture is validated. Texts
        /// must reload before Refresh, so relocalized components read the new table.
        /// CurrentCulture2 is updated last. The chosen culture, possibly a fallback, is saved under
        /// the CULTURE preference.
        /// </summary>
        public static void ChangeCulture(string newCulture)
        {
            CheckCultureFiles();
            _currentCulture = newCulture;
            if (_currentCulture == null || !PossibleCultures.Contains(_currentCulture))
                SetDeafultCulture();
            PlayerPrefs.SetString("CULTURE", _currentCulture);
            ReloadTexts();
            Refresh();
            _currentCulture2.ChangeReference(CurrentCulture);
        }

        public static void Refresh()
        {
            // Relocalizes each object returned by FindObjectsOfType that implements ILocalizable,
            // such as BaseTextLocalizer components.
            foreach (var comp in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Object)))
            {
                var lang = comp as ILocalizable;
                if (lang != null)
                    lang.Relocalize();
            }
        }

        public static void CheckData()
        {
            if (_currentCulture != null)
                return;

            // A missing or unsupported saved value falls back through SetDeafultCulture inside
            // ChangeCulture.
            ChangeCulture(PlayerPrefs.GetString("CULTURE"));
        }

        public static bool Contains(string str)
        {
            CheckData();

            if (_texts == null)
                return false;

            return _texts.ContainsKey(str.ToUpper());
        }

        #endregion

        #region Interpreter
        /// <summary>
        /// Splits the code at top-level parentheses, with openCounter tracking depth. Text outside
        /// goes to InterpretAll, and text inside is interpreted recursively. For "A(B&amp;C)D" the
        /// result is InterpretAll("A") + Interpret("B&amp;C") + InterpretAll("D"). The middle call
        /// formats B's text with C's text as {0}.
        /// </summary>
        public static string Interpret(string textCode)
        {
            var s = new StringBuilder();
            int currentPointer = 0;
            int openCounter = 0;
            for (int pos = 0; pos < textCode.Length; ++pos)
            {
                if (textCode[pos] == '(')
                {
                    if (currentPointer != pos && openCounter == 0)
                    {
                        s.Append(InterpretAll(textCode.Substring(currentPointer, pos - currentPointer)));
                    }
                    if (openCounter == 0)
                    {
                        currentPointer = pos + 1;
                    }
                    openCounter++;
                }
                if (textCode[pos] == ')')
                {
                    openCounter--;
                    if (openCounter == 0)
                    {
                        s.Append(Interpret(textCode.Substring(currentPointer, pos - currentPointer)));
                        currentPointer = pos + 1;
                    }
                }
            }

            if (currentPointer < textCode.Length)
            {
                s.Append(InterpretAll(textCode.Substring(currentPointer, textCode.Length - currentPointer)));
            }

            return s.ToString();
        }

        /// <summary>
        /// Everything after the first '&amp;' becomes a parameter, placed ahead of any textParams.
        /// Segments outside &lt;...&gt; are looked up as keys, and segments inside are copied
        /// literally. The joined text is a string.Format template whose {n} slots receive each
        /// parameter run through Interpret. For "GREET&lt;: &gt;NAME" the result is
        /// GetText("GREET") + ": " + GetText("NAME").
        /// </summary>
        public static string InterpretAll(string textCode, params string[] textParams)
        {
            var parts = textCode.Split('&');
            if (parts.Length > 1) {
                textCode = parts[0];
                var parameters = new List<string>(parts);
                parameters.RemoveAt(0);
                parameters.AddRange(textParams);
                textParams = parameters.ToArray();
            }

        	CheckData();
			var s = new StringBuilder();

            if (textCode.Length > 0)
            {
                int pos = 0;
                int endPos = 0;
                bool readText = true;
                for (; endPos < textCode.Length; ++endPos)
                {
                    if (textCode[endPos] == '<')
                    {
                        if (pos != endPos)
                        {
                            s.Append(GetText(textCode.Substring(pos, endPos - pos)));
                        }
                        pos = endPos + 1;
                        readText = false;
                    }
                    if (textCode[endPos] == '>')
                    {
                        if (pos != endPos)
                        {
                            s.Append(textCode.Substring(pos, endPos - pos));
                        }
                        pos = endPos + 1;
                        readText = true;
                    }
            	}

                // endPos equals the length after the loop; stepping back lets the tail be cut
                // inclusively. A code ending in '<' or '>' has no tail, and a tail after an
                // unclosed '<' is copied literally.
                --endPos;
                if (textCode[endPos] != '>' && textCode[endPos] != '<')
                {
                    if(readText)
                    {
                        s.Append(GetText(textCode.Substring(pos, endPos - pos + 1)));
                    }
                    else
                    {
                        s.Append(textCode.Substring(pos, endPos - pos + 1));
                    }
                }
            }

            object[] interpratedParams = textParams.Select(p => Interpret(p)).ToArray();

            // A {n} in the looked-up text with no matching parameter makes string.Format throw
            // FormatException.
            return string.Format(s.ToString(), interpratedParams);
        }
        #endregion

        #region Text Parser
        /// <summary>
        /// Counts numbered keys CODE0, CODE1 and so on until the first gap. With ITEM0 and ITEM1
        /// present but no ITEM2, Count("item") returns 2; without ITEM0 it returns 0.
        /// </summary>
        public static int Count(string code)
		{
            CheckData();
            code = code.ToUpper();

			int count = 0;

			while (_texts.ContainsKey(code + count))
			{
				++count;
			}

			return count;
		}

        /// <summary>
        /// A missing code returns a marker instead of throwing, for example "hello" gives
        /// "TNF:(HELLO)".
        /// </summary>
        public static string GetText(string code)
        {
            CheckData();
            code = code.ToUpper();
            string s;
            if (_texts.TryGetValue(code, out s))
            {
                return s;
            }

            return NOT_FINDED_ERROR + string.Format(":({0})", code);
        }
        #endregion

        #region FILES
        public static void CheckCultureFiles()
        {
            if (s_supportedLanguage == null)
            {
                ReloadSuppotedCultures();
            }
        }

        /// <summary>
        /// Rebuilds the culture list from every TextAsset in Resources/Localizations/. The file
        /// named "any" only sets s_readDefaultFile, and every other file name becomes a culture
        /// code. With refresh set, a current culture that left the list is replaced by the default
        /// choice and localizables are refreshed.
        /// </summary>
        public static void ReloadSuppotedCultures(bool refresh = true)
        {
            if (s_supportedLanguage == null)
            {
                s_supportedLanguage = new List<string>();
            }
            else
            {
                s_supportedLanguage.Clear();
            }

            s_readDefaultFile = false;
            foreach (TextAsset file in Resources.LoadAll<TextAsset>(LOCALIZATION_RESOURCES_DIRECTORY))
            {
                if (file.name == ANY_FILE)
                    s_readDefaultFile = true;
                else
                    s_supportedLanguage.Add(file.name);
            }

            if (!refresh)
                return;

            if (_currentCulture == null || s_supportedLanguage.Contains(_currentCulture))
                return;

            SetDeafultCulture();
            Refresh();
        }

        private static string GetUnityLanguage()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                    return DEFAULT_CULTURE;
                case SystemLanguage.French:
                    return "fr";
                case SystemLanguage.Japanese:
                    return "jp";
                case SystemLanguage.German:
                    return "de";
                case SystemLanguage.Portuguese:
                    return "pt-br";
                default:
                    return DEFAULT_CULTURE;
            }
        }

        /// <summary>
        /// Prefers the system language, then "en", then the first file found; with no culture
        /// files, _currentCulture stays as it was.
        /// </summary>
        private static void SetDeafultCulture()
        {
            string systemLaguage = GetUnityLanguage();
            
            if (s_supportedLanguage.Contains(systemLaguage))
            {
                _currentCulture = systemLaguage;
            }
            else if (s_supportedLanguage.Contains(DEFAULT_CULTURE))
            {
                _currentCulture = DEFAULT_CULTURE;
            }
            else if (s_supportedLanguage.Count > 0)
            {
                _currentCulture = s_supportedLanguage[0];
            }
        }

        public static List<string> PossibleCultures
        {
            get
            {
                CheckCultureFiles();
                return s_supportedLanguage;
            }
        }

        /// <summary>
        /// Adds only the keys the target lacks, so earlier files win; a missing file is skipped.
        /// </summary>
        static void ApendFile(Dictionary<string, string> originalDict, string fileName)
        {
            var additionalTexts = ReadDictionary(fileName);
            if (additionalTexts == null)
            {
                return;
            }

            foreach (var text in additionalTexts)
            {
                if (!originalDict.ContainsKey(text.Key))
                {
                    originalDict.Add(text.Key, text.Value);
                }
            }
        }

        /// <summary>
        /// Returns null when no TextAsset exists at Resources/Localizations/ plus the name.
        /// </summary>
        static Dictionary<string, string> ReadDictionary(string name)
		{
			TextAsset txtCode = Resources.Load<TextAsset>(LOCALIZATION_RESOURCES_DIRECTORY + name);

			if (txtCode == null)
			{
				return null;
			}

            return SerializationAdapter.Deserialize(txtCode.bytes);				
		}

		/// <summary>
		/// Fills missing keys in precedence order: the culture file, then "any", then "en". The
		/// "en" pass is skipped when "en" is already the culture.
		/// </summary>
		public static void ReloadTexts()
		{
            CheckCultureFiles();
            _texts.Clear();
            _texts = ReadDictionary(CurrentCulture);
            if (s_readDefaultFile)
            {
                ApendFile(_texts, ANY_FILE);
            }
            if (CurrentCulture != DEFAULT_CULTURE)
            {
                ApendFile(_texts, DEFAULT_CULTURE);
            }
        }

        #endregion
    }
}
