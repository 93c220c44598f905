// Stand-in for the Unity engine's UI: the members the scripts use, kept as data for the host to show.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public ColorBlock colors;
    }

    public class Button : Selectable { }

    public class InputField : Selectable
    {
        public string text = "";
    }
}
