using UnityEngine;
using TMPro;

namespace GALLAVEL.Localization
{
    /// <summary>
    /// A component which allows you to setup an object to automatically change
    /// its localization when the culture changes
    /// </summary>
    [ExecuteInEditMode, AddComponentMenu("GALLAVEL/Localization/TextMeshLocalizer")]
    public class TextMeshLocalizer : AttachedComponent<TMP_Text>, ILocalizable
    {
        /// <summary>
        /// The code you want to use to look up in the Rosetta
        /// </summary>
        [SerializeField, TextArea(4, 12)]
        private string _textCode = "";
        /// <summary>
        /// Setting the code refreshes the label at once, even when the value is unchanged.
        /// </summary>
        public string TextCode
        {
            get { return _textCode; }
            set
            {
                _textCode = value;
                Relocalize();
            }
        }

        /// <summary>
        /// Set whenever the label text is written; never cleared here.
        /// </summary>
        protected bool _changed;

        /// <summary>
        /// Last looked-up text; the label is rewritten only when a new lookup differs from it.
        /// </summary>
        protected string m_localizedText;

        /// <summary>
        /// Font restored when the culture is not Chinese and used as the lookup key for the
        /// substitute font. When unset, as for a localizer added at runtime, the label's font at
        /// the first check is taken.
        /// </summary>
        [SerializeField]
        private TMP_FontAsset _originalFont;

        protected EventSlot<string> _textChangedEvent = new EventSlot<string>();
        public IEventRegister<string> OnTextChanged { get { return _textChangedEvent; } }

        public void Start()
        {
            Relocalize();
        }

        /// <summary>
        /// Relocalizes the component
        /// </summary>
        public virtual void Relocalize()
        {
            // The change event fires on every call, so listeners also get unchanged text.
            var localizedText = RosettaStone.Interpret(TextCode);
            if (localizedText != m_localizedText)
            {
                m_localizedText = localizedText;
                if (Attached != null)
                {
                    Attached.text = localizedText;
                    // The font is checked only when the text changes; a culture switch that leaves
                    // the text identical keeps the old font.
                    CheckFont();
                    _changed = true;
                }
                else
                {
                    Debug.LogError("Cannot find Text");
                }
            }
            _textChangedEvent.Trigger(localizedText);
        }

        /// <summary>
        /// Uses the substitute font only for "zh" and only when one is configured; in every other
        /// case the saved original font is used.
        /// </summary>
        public virtual void CheckFont()
        {
            if (_originalFont == null)
                _originalFont = Attached.font;

            if (RosettaStone.CurrentCulture != "zh")
            {
                Attached.font = _originalFont;
                return;
            }

            TMP_FontAsset replacement = LocalizationFontConfiguration.GetAlternative(_originalFont);
            if (replacement != null)
            {
                Attached.font = replacement;
                return;
            }

            Attached.font = _originalFont;
        }
        
        void OnEnable()
        {
            // Reassigning the code forces a refresh each time the component is enabled.
            TextCode = _textCode;
            CheckFont();
        }
    }
}
