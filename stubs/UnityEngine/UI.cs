// Stand-in for Unity's UI (UnityEngine.UI) and the engine namespaces the scripts import without calling
// (SceneManagement, SocialPlatforms): nothing is drawn; the host lists Text contents instead.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public Font font;
        public int fontSize = 14;

        /// <summary>
        /// Estimated from the text, half the font size a character and 1.2 times it a line.
        /// </summary>
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in text.Split('\n'))
                {
                    longest = System.Math.Max(longest, line.Length);
                }
                return longest * fontSize * 0.5f;
            }
        }

        public float preferredHeight { get { return text.Split('\n').Length * fontSize * 1.2f; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Slider : MonoBehaviour
    {
        public float minValue;
        public float maxValue = 1f;
        private float mValue;

        public float value
        {
            get { return mValue; }
            set { mValue = Mathf.Clamp(value, minValue, maxValue); }
        }
    }

    public class Button : MonoBehaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class Local { }
}
