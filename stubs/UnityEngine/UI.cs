// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;

namespace UnityEngine
{
    /// <summary>Fades and locks a UI subtree; plain state here.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        private float alphaValue = 1f;
        private bool interactableValue = true;
        private bool blocksRaycastsValue = true;
        private bool ignoreParentGroupsValue;

        /// <summary>Opacity 0..1 (clamped).</summary>
        public float alpha
        {
            get { return alphaValue; }
            set { alphaValue = Mathf.Clamp01(value); }
        }

        public bool interactable
        {
            get { return interactableValue; }
            set { interactableValue = value; }
        }

        public bool blocksRaycasts
        {
            get { return blocksRaycastsValue; }
            set { blocksRaycastsValue = value; }
        }

        public bool ignoreParentGroups
        {
            get { return ignoreParentGroupsValue; }
            set { ignoreParentGroupsValue = value; }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Base of drawn UI elements: a colour on a RectTransform; nothing is drawn here.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        private Color colorValue = Color.white;

        public Color color
        {
            get { return colorValue; }
            set { colorValue = value; }
        }

        /// <summary>The element's RectTransform.</summary>
        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>True when enabled and active in the hierarchy.</summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    /// <summary>Shows a sprite.</summary>
    public class Image : Graphic
    {
        private Sprite spriteValue;

        public Sprite sprite
        {
            get { return spriteValue; }
            set { spriteValue = value; }
        }
    }

    /// <summary>Shows a string.</summary>
    public class Text : Graphic
    {
        private string textValue = "";

        public string text
        {
            get { return textValue; }
            set { textValue = value ?? ""; }
        }
    }

    /// <summary>Base of UI controls that can be made non-interactable.</summary>
    public class Selectable : MonoBehaviour
    {
        private bool interactableValue = true;

        public bool interactable
        {
            get { return interactableValue; }
            set { interactableValue = value; }
        }

    }

    /// <summary>A push button.</summary>
    public class Button : Selectable
    {
    }

    /// <summary>An on/off switch.</summary>
    public class Toggle : Selectable
    {
        private bool isOnValue = true;

        /// <summary>Whether the switch is on (plain state).</summary>
        public bool isOn
        {
            get { return isOnValue; }
            set { isOnValue = value; }
        }
    }

    /// <summary>A bar whose value lies between minValue and maxValue (0 and 1 by default).</summary>
    public class Slider : Selectable
    {
        private float minValueValue;
        private float maxValueValue = 1f;
        private float valueValue;

        public float minValue
        {
            get { return minValueValue; }
            set
            {
                minValueValue = value;
                valueValue = Mathf.Clamp(valueValue, minValueValue, maxValueValue);
            }
        }

        public float maxValue
        {
            get { return maxValueValue; }
            set
            {
                maxValueValue = value;
                valueValue = Mathf.Clamp(valueValue, minValueValue, maxValueValue);
            }
        }

        /// <summary>The value, clamped to minValue..maxValue.</summary>
        public float value
        {
            get { return valueValue; }
            set { valueValue = Mathf.Clamp(value, minValueValue, maxValueValue); }
        }
    }

    /// <summary>Lays children out in a grid of cells; plain state here.</summary>
    public class GridLayoutGroup : MonoBehaviour
    {
        private Vector2 cellSizeValue = new Vector2(100f, 100f);

        /// <summary>Size of each cell.</summary>
        public Vector2 cellSize
        {
            get { return cellSizeValue; }
            set { cellSizeValue = value; }
        }
    }
}
