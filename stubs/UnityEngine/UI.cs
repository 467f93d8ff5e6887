// Part of the plain stand-in for the Unity engine: UnityEvent, the UI components (Text, Image, RawImage, Button, Toggle, Slider, Scrollbar), Canvas and TextGenerator.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners called in the order they were added.</summary>
    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0);
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public struct UILineInfo
    {
        public int startCharIdx;
    }

    public struct TextGenerationSettings
    {
        public int fontSize;
        public Vector2 generationExtents;
    }

    /// <summary>
    /// Breaks text into lines plainly: every character is fontSize/2 wide, lines wrap between
    /// words at the width of generationExtents (a word longer than a line is cut), and '\n' breaks.
    /// </summary>
    public sealed class TextGenerator
    {
        readonly List<UILineInfo> lineList = new List<UILineInfo>();

        public IList<UILineInfo> lines => lineList;
        public int lineCount => lineList.Count;

        public bool Populate(string str, TextGenerationSettings settings)
        {
            str = str ?? "";
            lineList.Clear();
            float charWidth = Math.Max(1, settings.fontSize) * 0.5f;
            int max = Math.Max(1, (int)Math.Floor(settings.generationExtents.x / charWidth));
            int lineStart = 0;
            lineList.Add(new UILineInfo { startCharIdx = 0 });
            int i = 0;
            while (i < str.Length)
            {
                if (str[i] == '\n')
                {
                    lineStart = i + 1;
                    lineList.Add(new UILineInfo { startCharIdx = lineStart });
                    i++;
                    continue;
                }
                if (str[i] == ' ') { i++; continue; }
                int end = i;
                while (end < str.Length && str[end] != ' ' && str[end] != '\n') end++;
                if (end - lineStart > max && i > lineStart)
                {
                    lineStart = i;
                    lineList.Add(new UILineInfo { startCharIdx = lineStart });
                }
                while (end - lineStart > max)
                {
                    lineStart += max;
                    lineList.Add(new UILineInfo { startCharIdx = lineStart });
                }
                i = end;
            }
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Something drawn on a canvas: a colour on a RectTransform.</summary>
    public class Graphic : MonoBehaviour
    {
        Color colorField = Color.white;

        public Color color { get => colorField; set => colorField = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        string textField = "";

        public string text { get => textField; set => textField = value ?? ""; }

        /// <summary>The settings for a box of the given size with this text's font size (14).</summary>
        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
            => new TextGenerationSettings { fontSize = 14, generationExtents = extents };
    }

    public class Image : Graphic
    {
        float fillAmountField = 1f;

        /// <summary>Kept between 0 and 1.</summary>
        public float fillAmount { get => fillAmountField; set => fillAmountField = Mathf.Clamp01(value); }
        public bool fillClockwise { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        bool interactableField = true;

        public bool interactable { get => interactableField; set => interactableField = value; }
    }

    public class Button : Selectable
    {
        UnityEvent onClickField = new UnityEvent();

        public UnityEvent onClick => onClickField;
    }

    /// <summary>onValueChanged fires only when isOn changes.</summary>
    public class Toggle : Selectable
    {
        bool isOnField = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => isOnField;
            set
            {
                if (isOnField == value) return;
                isOnField = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>value is kept between minValue and maxValue.</summary>
    public class Slider : Selectable
    {
        float minValueField;
        float maxValueField = 1f;
        float valueField;

        public float minValue { get => minValueField; set { minValueField = value; this.value = valueField; } }
        public float maxValue { get => maxValueField; set { maxValueField = value; this.value = valueField; } }
        public float value { get => valueField; set => valueField = Mathf.Clamp(value, minValueField, maxValueField); }
    }

    /// <summary>size is kept between 0 and 1.</summary>
    public class Scrollbar : Selectable
    {
        float sizeField = 0.2f;

        public float size { get => sizeField; set => sizeField = Mathf.Clamp01(value); }
    }
}
