/*
 * Concrete localizer whose text code is a multiline field edited in the inspector; assigning
 * TextCode immediately relocalizes the attached Text.
 */
using UnityEngine;

namespace GALLAVEL.Localization
{
    [AddComponentMenu("GALLAVEL/Localization/TextLocalizer")]
    public class TextLocalizer : BaseTextLocalizer
    {
        [SerializeField, TextArea(4, 12)]
        string m_textCode = "";

        public override string TextCode
        {
            get
            {
                return m_textCode;
            }
            set
            {
                m_textCode = value;
                Relocalize();
            }
        }
    }
}
