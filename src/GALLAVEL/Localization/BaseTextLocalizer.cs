/*
 * Keeps a Unity Text showing the translation of a text code. Start and each Relocalize call
 * interpret TextCode through RosettaStone and write the result to the attached Text only when it
 * differs from the last result. They then notify OnTextChanged subscribers. RosettaStone.Refresh
 * reaches these components through ILocalizable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GALLAVEL.Localization
{
    [ExecuteInEditMode]
    public abstract class BaseTextLocalizer : AttachedComponent<Text>, ILocalizable
    {      
        public abstract string TextCode { get; set; }

        private EventSlot<string> _textChangedEvent = new EventSlot<string>();

        public IEventRegister<string> OnTextChanged { get { return _textChangedEvent; } }

        bool _changed = false;

        public void Start()
        {
            Relocalize();
        }

        string m_localizedText = null;

        public void Relocalize()
        {
            string interpretTextCode = RosettaStone.Interpret(TextCode);
            
            if (interpretTextCode != m_localizedText)
            {
                m_localizedText = interpretTextCode;

                if (Attached != null)
                {
                    Attached.text = interpretTextCode;
                    _changed = true;
                }
                else
                {
                    Debug.LogError("Cannot find Text");
                }
            }
            // Fires even when the text is unchanged, so subscribers hear every relocalization
            // pass, not only real changes.
            _textChangedEvent.Trigger(interpretTextCode);
        }
    }
}
