// Stand-in for Unity's UI components: they keep what the scripts set; the host prints active Texts.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Button : Behaviour
    {
        /// <summary>The Image on the button's own GameObject.</summary>
        public Image image => GetComponent<Image>();
    }
}
