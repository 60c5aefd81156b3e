// Stand-in for the Unity engine's UI (UnityEngine.UI), events (UnityEngine.Events) and input
// events (UnityEngine.EventSystems): components keep what is set; a Button's listeners run when pressed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();
        List<UnityAction> L => listeners ??= new List<UnityAction>();
        public void AddListener(UnityAction a) => L.Add(a);
        public void RemoveListener(UnityAction a) => L.Remove(a);
        public void RemoveAllListeners() => L.Clear();
        public void Invoke() { foreach (var a in L.ToArray()) a(); }
        public int listenerCount => L.Count;
    }
    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        List<UnityAction<T0>> L => listeners ??= new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => L.Add(a);
        public void RemoveListener(UnityAction<T0> a) => L.Remove(a);
        public void RemoveAllListeners() => L.Clear();
        public void Invoke(T0 v) { foreach (var a in L.ToArray()) a(v); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
    public class BaseEventData { public BaseEventData(EventSystem es) { } }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem es) : base(es) { }
        public Vector2 position, pressPosition, delta;
        public GameObject pointerPress, pointerEnter;
    }
    public struct RaycastResult { public GameObject gameObject; }
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }

    public class EventSystem : UIBehaviour
    {
        static EventSystem fallback;
        public static EventSystem current
        {
            get
            {
                var es = FindObjectOfType<EventSystem>();
                return es != null ? es : fallback ??= (EventSystem)Activator.CreateInstance(typeof(EventSystem), true);
            }
        }
        /// <summary>No layout is computed here, so the pointer is over no UI element.</summary>
        public void RaycastAll(PointerEventData e, List<RaycastResult> results) { }
        public bool IsPointerOverGameObject() => false;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        public void CrossFadeAlpha(float a, float d, bool ignoreTimeScale) => color.a = a;
        public virtual void SetNativeSize() { }
        public RectTransform rectTransform => (RectTransform)transform;
    }
    public class MaskableGraphic : Graphic { public bool maskable = true; }
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Sprite overrideSprite { get => sprite; set => sprite = value; }
        public Type type;
        public float fillAmount = 1;
        public bool preserveAspect, fillClockwise = true;
        public int fillOrigin;
    }
    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }
    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
    }
    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [NonSerialized] ButtonClickedEvent click = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => click ??= new ButtonClickedEvent(); set => click = value; }
        /// <summary>A tap on the button: its listeners run if it is active and interactable.</summary>
        public bool Press()
        {
            if (!interactable || !isActiveAndEnabled) return false;
            onClick.Invoke();
            return true;
        }
    }
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [NonSerialized] SliderEvent changed = new SliderEvent();
        public SliderEvent onValueChanged { get => changed ??= new SliderEvent(); set => changed = value; }
        public float minValue = 0, maxValue = 1;
        public bool wholeNumbers;
        float val;
        public float value
        {
            get => val;
            set { float v = Mathf.Clamp(value, minValue, maxValue); if (v == val) return; val = v; onValueChanged.Invoke(v); }
        }
        public float normalizedValue { get => maxValue == minValue ? 0 : (value - minValue) / (maxValue - minValue); set => this.value = minValue + value * (maxValue - minValue); }
    }
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public float verticalNormalizedPosition = 1, horizontalNormalizedPosition;
        public Vector2 normalizedPosition { get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; } }
        public bool horizontal = true, vertical = true;
    }
    public class GraphicRaycaster : UIBehaviour { }
    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight;
        public Vector2 referenceResolution = new Vector2(1280, 720);
    }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool overrideSorting;
        public Camera worldCamera;
        public RenderMode renderMode;
    }
}
