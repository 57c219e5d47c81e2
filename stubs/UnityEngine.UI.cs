// Stand-in for Unity's UI components: the fields the game's scripts set, and nothing drawn.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public Color color = Color.white;
    }
}
