/*
 * Maps each original TextMeshPro font to a substitute font through a ScriptableObject asset that
 * Unity loads from Resources. GetAlternative reads the asset's list of font pairs and returns the
 * substitute for a given font, or null when no pair lists that font; the base localizer's
 * CheckFont falls back to the original font on null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TMPro;

namespace GALLAVEL.Localization
{
    [CreateAssetMenu(fileName = "LocalizationFontConfiguration", menuName = "Blitz/LocalizationFontConfiguration", order = 1)]
    public class LocalizationFontConfiguration : ScriptableObject
    {
        private static LocalizationFontConfiguration _instance;
        private static LocalizationFontConfiguration Instance
        {
            get
            {
                // The load is cached after it succeeds; while no asset is found, each access tries
                // again.
                if (_instance == null)
                {
                    _instance = Resources.Load<LocalizationFontConfiguration>("LocalizationFontConfiguration");
                }
                return _instance;
            }
        }

        public List<FontPair> Pairs { get { return _pairs; } }
        [SerializeField]
        private List<FontPair> _pairs = new List<FontPair>();

        /// <summary>
        /// Linear search in list order, so with duplicate originals the first pair wins.
        /// </summary>
        public static TMP_FontAsset GetAlternative(TMP_FontAsset font)
        {
            foreach (var pair in Instance.Pairs)
            {
                if (pair.Original == font)
                {
                    return pair.Alternative;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Serializable so the pairs can be edited inside the configuration asset.
    /// </summary>
    [Serializable]
    public class FontPair
    {
        [SerializeField]
        private TMP_FontAsset _original;
        [SerializeField]
        private TMP_FontAsset _alternative;

        public TMP_FontAsset Original { get { return _original; } }
        public TMP_FontAsset Alternative { get { return _alternative; } }
    }
}
