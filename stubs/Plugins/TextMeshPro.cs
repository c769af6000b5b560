// Stand-in for the TextMesh Pro plug-in: a UI text's string and colour.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}
