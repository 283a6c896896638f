// A plain stand-in for the Unity engine's UI components; it is not Unity's code and draws nothing.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        public int fontSize;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount;
    }
}
