// Stand-in for the Unity engine's UI and events (UnityEngine.UI, UnityEngine.Events): Text, Image,
// Slider, Button, Toggle and Outline hold their values; UnityEvent calls its listeners. Listeners that
// a scene or prefab sets (AddPersistentListener, the editor's part) are copied by Instantiate and point
// at the copy; those added at run time (AddListener) are not, as in the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> persistent = new List<Delegate>();
        [NonSerialized] internal List<Delegate> runtime = new List<Delegate>();

        internal UnityEventBase CopyRemapped(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in persistent)
                copy.persistent.Add(d.Target is Object target && map.TryGetValue(target, out Object mapped)
                    ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method)
                    : d);
            return copy;
        }

        protected IEnumerable<Delegate> Listeners => persistent.Concat(runtime).ToList();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void RemoveListener(UnityAction call) { runtime.Remove(call); }
        /// <summary>The scene's own wiring, as the editor saves it.</summary>
        public void AddPersistentListener(UnityAction call) { persistent.Add(call); }
        public void Invoke() { foreach (Delegate d in Listeners) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { runtime.Remove(call); }
        public void AddPersistentListener(UnityAction<T0> call) { persistent.Add(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in Listeners) ((UnityAction<T0>)d)(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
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
        public float fillAmount = 1f;
    }

    public class Outline : MonoBehaviour { }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn = true;

        /// <summary>A change calls onValueChanged.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        [SerializeField] float m_Value;

        public float value
        {
            get => m_Value;
            set => m_Value = Math.Max(minValue, Math.Min(maxValue, value));
        }
    }
}
