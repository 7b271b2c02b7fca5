// Stand-in for Unity's UI package (UnityEngine.UI): the text, image and button components the game
// uses, with their values kept and nothing drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField] Color graphicColor = Color.white;
        public Color color { get { return graphicColor; } set { graphicColor = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        [SerializeField] string value = "";
        public string text { get { return value; } set { this.value = value ?? ""; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Material material;
        [SerializeField] float fill = 1;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Image image { get { return GetComponent<Image>(); } }
    }
}
