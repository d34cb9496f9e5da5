/*
 * Keeps a TextMeshPro label's localized text wrapped in a format string, extending the base
 * localizer so that a change to either the interpreted text or the format rewrites the label.
 * Setting Format reruns Relocalize at once. Relocalize compares against the last applied text and
 * format, and it fires the text-changed event with the formatted string on every call, even when
 * nothing changed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace GALLAVEL.Localization
{
    /// <summary>
    /// A component which allows you to setup an object to automatically change
    /// its localization when the culture changes
    /// </summary>
    [ExecuteInEditMode, AddComponentMenu("GALLAVEL/Localization/FormattedTextMeshLocalizer")]
    public class FormattedTextMeshLocalizer : TextMeshLocalizer, ILocalizable
    {
        public string Format
        {
            get { return _format; }
            set
            {
                _format = value;
                Relocalize();
            }
        }

        public override void Relocalize()
        {
            var localizedText = RosettaStone.Interpret(TextCode);
            // The format is compared too, so a new format with unchanged text still updates the
            // label.
            if (localizedText != m_localizedText || m_format != _format)
            {
                m_localizedText = localizedText;
                m_format = _format;
                // For example, format "Score: {0}" with interpreted text "10" gives "Score: 10".
                localizedText = string.Format(_format, localizedText);
                if (Attached != null)
                {
                    Attached.text = localizedText;
                    CheckFont();
                    _changed = true;
                }
                else
                {
                    Debug.LogError("Cannot find Text");
                }
            }
            _textChangedEvent.Trigger(string.Format(_format, m_localizedText));
        }

        /// <summary>
        /// The default "{0}" passes the interpreted text through unchanged.
        /// </summary>
        private string _format = "{0}";

        /// <summary>
        /// Starts as "" rather than "{0}", so the first Relocalize never matches the default format
        /// and always applies the text.
        /// </summary>
        private string m_format = "";
    }
}
