// Stand-in for the Unity engine's editor and device: the calls a player program or a test uses to drive the stand-in engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;

        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly HashSet<GameObject> dragging = new HashSet<GameObject>();

        public static event Action<string> Output;
        public static List<string> Log { get; } = new List<string>();
        public static string ActiveSceneName => SceneManager.activeName;

        internal static void Say(string line)
        {
            Log.Add(line);
            Output?.Invoke(line);
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Everything made while build runs is an asset: outside the scene, no messages.
        public static GameObject BuildPrefab(string path, Func<GameObject> build)
        {
            Engine.assetDepth++;
            GameObject root;
            try
            {
                root = build();
            }
            finally
            {
                Engine.assetDepth--;
            }
            Resources.prefabs[path] = root;
            return root;
        }

        public static void Reset(string prefsFile = null)
        {
            Engine.Reset();
            SceneManager.Reset();
            Input.Reset();
            dragging.Clear();
            EventSystem.current.SetSelectedGameObject(null);
            Log.Clear();
            PlayerPrefs.Open(prefsFile);
        }

        public static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
            Step();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                Engine.Frame();
        }

        public static void Wait(float seconds)
        {
            var end = Time.unscaledTimeD + seconds - 1e-6;
            while (Time.unscaledTimeD < end)
                Engine.Frame();
        }

        public static GameObject Find(string name) => Engine.Find(name, false);
        public static GameObject FindAny(string name) => Engine.Find(name, true);

        public static GameObject[] RootObjects() => Engine.sceneObjects.Where(g => g.transform.parentT is null && !g.destroyed).ToArray();

        public static bool Click(string name)
        {
            var go = Engine.sceneObjects.FirstOrDefault(g => g.name == name && !g.destroyed && g.activeInHierarchy && g.GetComponent<Button>() != null);
            return go != null && Click(go);
        }

        /// <summary>
        /// Invokes onClick directly. Unlike a tap in Unity, no pointer down, up or click handlers
        /// run, and nothing drawn in front of the button is hit-tested.
        /// </summary>
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
                return false;
            var button = go.GetComponent<Button>();
            if (button == null || !button.enabled || !button.IsInteractable() || Blocked(go))
                return false;
            EventSystem.current.SetSelectedGameObject(go);
            Guard(() => button.onClick.Invoke());
            return true;
        }

        // A CanvasGroup that does not block raycasts lets taps through, as Unity does.
        static bool Blocked(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.blocksRaycasts)
                    return true;
            }
            return false;
        }

        public static void PointerDown(GameObject go, Vector2 position = default)
        {
            var data = Pointer(position);
            data.pressPosition = position;
            Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
        }

        public static void PointerUp(GameObject go, Vector2 position = default)
        {
            var data = Pointer(position);
            Execute<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            if (dragging.Remove(go))
                Execute<IEndDragHandler>(go, h => h.OnEndDrag(data));
        }

        /// <summary>
        /// The drag begins on the first call, with no movement threshold. Delta is left at zero,
        /// where Unity fills it with the movement since the last event.
        /// </summary>
        public static void Drag(GameObject go, Vector2 position)
        {
            var data = Pointer(position);
            data.dragging = true;
            if (dragging.Add(go))
                Execute<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
            Execute<IDragHandler>(go, h => h.OnDrag(data));
        }

        public static void PressKey(KeyCode key) => Input.Press(key);

        static PointerEventData Pointer(Vector2 position)
        {
            return new PointerEventData(EventSystem.current) { position = position };
        }

        // As Unity's event system: the first object up the hierarchy with an enabled handler gets the event.
        static void Execute<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            if (go == null || !go.activeInHierarchy)
                return;
            for (var t = go.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.components.OfType<T>()
                    .Where(h => !(h is Behaviour b) || (b.enabled && !b.destroyed)).ToArray();
                if (handlers.Length == 0)
                    continue;
                foreach (var h in handlers)
                    Guard(() => call(h));
                return;
            }
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
