// Stand-in for the Unity engine's UnityEvent/UnityAction and the EventSystems pointer events and EventTrigger.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // The Inspector-wired calls: Instantiate copies them with the target remapped into the copy.
        internal class PersistentCall
        {
            public Object target;
            public string method;
            public object arg;
        }

        internal List<PersistentCall> persistent = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName, object arg = null)
        {
            if (Resolve(target.GetType(), methodName, arg) == null)
                throw new ArgumentException("No public method " + methodName + " on " + target.GetType().Name);
            persistent.Add(new PersistentCall { target = target, method = methodName, arg = arg });
        }

        public int GetPersistentEventCount() => persistent.Count;

        static MethodInfo Resolve(Type type, string name, object arg)
        {
            var ms = type.GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == name).ToList();
            return ms.FirstOrDefault(m => arg != null && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
                ?? ms.FirstOrDefault(m => m.GetParameters().Length == 0)
                ?? ms.FirstOrDefault(m => m.GetParameters().Length == 1);
        }

        protected void InvokePersistent(object eventArg)
        {
            foreach (var p in persistent.ToArray())
            {
                if (Object.IsNull(p.target))
                    continue;
                var m = Resolve(p.target.GetType(), p.method, p.arg);
                var args = m.GetParameters().Length == 0 ? null : new[] { p.arg ?? eventArg };
                try
                {
                    m.Invoke(p.target, args);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var p in persistent)
                copy.persistent.Add(new PersistentCall
                {
                    target = p.target != null && map.TryGetValue(p.target, out var t) ? t : p.target,
                    method = p.method,
                    arg = p.arg
                });
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var call in calls.ToArray())
                call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (var call in calls.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem currentSystem;

        public GameObject currentSelectedGameObject { get; private set; }

        // Exists without a scene object, so scripts may read it in any scene.
        public static EventSystem current
        {
            // Unity returns null here when no EventSystem is enabled in the scene. This stub
            // instead builds one as an asset on first read, and again after it is destroyed.
            get
            {
                if (Object.IsNull(currentSystem))
                {
                    Engine.assetDepth++;
                    currentSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
                    Engine.assetDepth--;
                }
                return currentSystem;
            }
            set { currentSystem = value; }
        }

        /// <summary>
        /// Only stores the object. Unity also sends a deselect event to the old selection and a
        /// select event to the new one.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system is dropped, so unlike Unity's, this data carries no selected object or
        /// input module.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
        public bool dragging { get; set; }
    }

    public enum EventTriggerType
    {
        PointerEnter,
        PointerExit,
        PointerDown,
        PointerUp,
        PointerClick,
        Drag,
        Drop,
        Scroll,
        UpdateSelected,
        Select,
        Deselect,
        Move,
        InitializePotentialDrag,
        BeginDrag,
        EndDrag,
        Submit,
        Cancel
    }

    /// <summary>
    /// Handles only pointer down, up and click and the three drag events. Unlike Unity's
    /// EventTrigger, entries for the other EventTriggerType values, such as PointerEnter, Scroll or
    /// Submit, never fire here.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler,
        IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers { get; set; } = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
                if (entry.eventID == id && entry.callback != null)
                    entry.callback.Invoke(eventData);
        }

        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
        public virtual void OnBeginDrag(PointerEventData eventData) => Execute(EventTriggerType.BeginDrag, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Execute(EventTriggerType.Drag, eventData);
        public virtual void OnEndDrag(PointerEventData eventData) => Execute(EventTriggerType.EndDrag, eventData);
    }
}
