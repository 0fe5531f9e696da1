// Stand-in for Unity's UnityEngine.UI (Text, Image, Button, Slider, Toggle, InputField, ScrollRect,
// ...) and Canvas/CanvasGroup: only what the game's scripts call; state is kept for real and
// value changes fire their events as in Unity. Nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string t = "";
        public string text { get => t; set => t = value ?? ""; }
        public int fontSize { get; set; } = 14;
        public bool resizeTextForBestFit { get; set; }
        // Laid out without a font: a wide (CJK) glyph takes fontSize, any other about half of it.
        public float preferredWidth
        {
            get
            {
                float best = 0;
                foreach (var line in t.Split('\n'))
                {
                    float w = 0;
                    foreach (var c in line) w += c >= 0x1100 ? fontSize : fontSize * 0.55f;
                    best = Math.Max(best, w);
                }
                return best;
            }
        }
        public float preferredHeight => t.Split('\n').Length * fontSize * 1.15f;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Mask : UIBehaviour { public RectTransform rectTransform => transform as RectTransform; }
    public class Outline : UIBehaviour { }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        bool inter = true;
        public bool interactable { get => inter; set => inter = value; }
        public Transition transition { get; set; } = Transition.ColorTint;
        public SpriteState spriteState { get; set; }
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        public bool IsInteractable()
        {
            if (!inter) return false;
            // The walk always reaches the root, unlike Unity, which stops at a CanvasGroup with
            // ignoreParentGroups set (a property this stub's CanvasGroup lacks).
            for (var t = transform; t != null; t = t.parent)
                if (t.GetComponent<CanvasGroup>() is CanvasGroup g && g.enabled && !g.interactable) return false;
            return true;
        }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        /// <summary>
        /// No pointer or submit handling exists here, so onClick fires only when game code invokes
        /// it. Unity's Button invokes it on a click while interactable.
        /// </summary>
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        bool on;
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        float v, min, max = 1;
        public float minValue { get => min; set { min = value; this.value = v; } }
        public float maxValue { get => max; set { max = value; this.value = v; } }
        public float value
        {
            get => v;
            set
            {
                var n = Mathf.Clamp(value, min, max);
                if (n == v) return;
                v = n;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        string t = "";
        /// <summary>
        /// Setting text only stores it. Unity's InputField also raises onValueChanged, an event
        /// this stub does not have.
        /// </summary>
        public string text { get => t; set => t = value ?? ""; }
    }

    public class ScrollRect : UIBehaviour { }
}
