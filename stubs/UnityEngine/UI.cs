// Part of the stand-in for the Unity engine: the uGUI parts the scripts use, held as plain values.
using System.Collections.Generic;

namespace UnityEngine
{
    [RequiresRectTransform]
    public class Canvas : Behaviour { }

    public class CanvasRenderer : Component
    {
        Color color = Color.white;
        public void SetColor(Color value) => color = value;
        public Color GetColor() => color;
    }
}

namespace UnityEngine.UI
{
    [RequiresRectTransform]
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
    }

    [RequiresRectTransform]
    public class Dropdown : Behaviour
    {
        int selected;
        public List<string> options { get; set; } = new List<string>();
        public Text captionText { get; set; }

        public int value
        {
            get => selected;
            // Stores any number unchecked, whereas Unity clamps value to the option range and
            // raises onValueChanged; an out-of-range value here shows an empty caption.
            set { selected = value; RefreshShownValue(); }
        }

        void RefreshShownValue()
        {
            if (captionText != null) captionText.text = selected < options.Count ? options[selected] : "";
        }

        public void ClearOptions()
        {
            options.Clear();
            selected = 0;
            RefreshShownValue();
        }

        public void AddOptions(List<string> newOptions)
        {
            options.AddRange(newOptions);
            RefreshShownValue();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}
