// Stand-in for TextMeshPro (TMPro): a label that keeps its text and font, and a font asset that
// Resources loads from a blank placeholder file. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject { }

    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; }

        public TMP_FontAsset font { get; set; }
    }
}
