// Stand-in for Unity's UI components and events: texts, images, buttons, sliders, scrollbars and
// layout groups, with persistent (scene-wired) and runtime listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        class PersistentCall { public Object target; public string method; public object[] args; }

        List<PersistentCall> persistent = new List<PersistentCall>();

        /// <summary>What wiring a button or slider to a method in a scene does; the copy of a prefab keeps it.</summary>
        public void AddPersistentListener(Object target, string method, params object[] args)
        {
            persistent.Add(new PersistentCall { target = target, method = method, args = args });
        }

        protected void InvokePersistent(object dynamicArgument, bool hasDynamic)
        {
            foreach (PersistentCall call in persistent.ToList())
            {
                if (call.target == null) continue;
                object[] args = call.args.Length == 0 && hasDynamic ? new[] { dynamicArgument } : call.args;
                MethodInfo m = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == call.method && x.GetParameters().Length == args.Length)
                    ?? call.target.GetType().GetMethods().First(x => x.Name == call.method && x.GetParameters().Length == 0);
                object[] actual = m.GetParameters().Length == 0 ? null : args;
                Engine.Guard(() => m.Invoke(call.target, actual));
            }
        }

        internal UnityEventBase Copy(Dictionary<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (PersistentCall call in persistent)
            {
                object[] args = call.args.Select(a => a != null && map.ContainsKey(a) ? map[a] : a).ToArray();
                copy.persistent.Add(new PersistentCall { target = map.ContainsKey(call.target) ? (Object)map[call.target] : call.target, method = call.method, args = args });
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (UnityAction a in listeners.ToList()) Engine.Guard(() => a());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            foreach (UnityAction<T0> a in listeners.ToList()) Engine.Guard(() => a(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        /// <summary>
        /// This looks up the Image on the same object, whereas Unity's Selectable.image returns the
        /// target graphic, which may sit on another object or be unset.
        /// </summary>
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f, maxValue = 1f;
        float current;

        /// <summary>As in Unity, a change of value (clamped to the range) calls onValueChanged.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float v = Math.Min(Math.Max(value, minValue), maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public float size = 1f;
    }

    /// <summary>
    /// No layout is done here; Unity's VerticalLayoutGroup stacks its children.
    /// </summary>
    public class VerticalLayoutGroup : Behaviour { }

    /// <summary>Lays its active children out in rows of constraintCount cells, left to right, top down.</summary>
    public class GridLayoutGroup : Behaviour
    {
        public int constraintCount = 1;
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;

        internal void Layout()
        {
            int i = 0;
            foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf))
            {
                // constraintCount always acts as a fixed column count, and padding, start corner,
                // child alignment and child sizes are left untouched, whereas Unity's
                // GridLayoutGroup applies all of these and by default fits columns to its width.
                int columns = Math.Max(constraintCount, 1);
                child.localPosition = new Vector3((i % columns) * (cellSize.x + spacing.x) + cellSize.x / 2,
                    -(i / columns) * (cellSize.y + spacing.y) - cellSize.y / 2, child.localPosition.z);
                i++;
            }
        }

        void LateUpdate() { Layout(); }
    }
}
