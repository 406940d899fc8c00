// Stand-in for the Unity engine: the UI components the scripts use. Button.onClick is invoked by
// the host for a click; an Image fires its dirty-material callbacks when its sprite changes and, as
// in Unity, when SetNativeSize resizes it.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        private Sprite currentSprite;
        private readonly List<UnityAction> dirtyMaterialCallbacks = new List<UnityAction>();

        public RectTransform rectTransform { get; } = new RectTransform();

        public Sprite sprite
        {
            get => currentSprite;
            set
            {
                if (currentSprite == value) return;
                currentSprite = value;
                SetMaterialDirty();
            }
        }

        public void SetNativeSize()
        {
            if (currentSprite == null) return;
            // Takes the sprite's size as is, whereas Unity divides it by the image's pixels per
            // unit.
            rectTransform.sizeDelta = currentSprite.size;
            SetMaterialDirty();
        }

        private void SetMaterialDirty()
        {
            foreach (var callback in dirtyMaterialCallbacks.ToArray()) callback();
        }

        public void RegisterDirtyMaterialCallback(UnityAction action) => dirtyMaterialCallbacks.Add(action);
        public void UnregisterDirtyMaterialCallback(UnityAction action) => dirtyMaterialCallbacks.Remove(action);
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        /// <summary>
        /// Nothing here reads interactable: Invoke runs onClick either way, while in Unity clicking
        /// a button that is not interactable does nothing.
        /// </summary>
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        /// <summary>The Image on the button's own object.</summary>
        public Image image => GetComponent<Image>();
    }

    public class Slider : MonoBehaviour
    {
        private float currentValue;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => currentValue;
            set
            {
                // Stored unclamped, unlike Unity, which keeps the value between minValue and
                // maxValue.
                if (currentValue == value) return;
                currentValue = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        public enum Unit { Centimeters, Millimeters, Inches, Points, Picas }

        public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public ScreenMatchMode screenMatchMode;
        public float matchWidthOrHeight;
        public float referencePixelsPerUnit = 100f;
        public float scaleFactor = 1f;
        public Unit physicalUnit = Unit.Points;
        public float fallbackScreenDPI = 96f;
        public float defaultSpriteDPI = 96f;
    }
}
