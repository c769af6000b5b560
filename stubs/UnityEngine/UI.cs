// Stand-in for Unity's UI: buttons and sliders whose listeners example/ wires as a scene file would,
// raw images, and the rule that a click reaches only an active, interactable one in interactable groups.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action listener) { listeners.Add(listener); }
        public void Invoke() { foreach (var l in listeners) l(); }
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> listener) { listeners.Add(listener); }
        public void Invoke(T value) { foreach (var l in listeners) l(value); }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        public bool IsInteractable()
        {
            if (!interactable || !gameObject.activeInHierarchy) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group && !group.interactable) return false;
            }
            return true;
        }
    }

    public struct ColorBlock { public Color disabledColor; }

    public sealed class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
        public ColorBlock colors = new ColorBlock { disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f) };
    }

    public sealed class Slider : Selectable
    {
        public float value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
    }

    public sealed class RawImage : MonoBehaviour { public Texture texture; }
}
