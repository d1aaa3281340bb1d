// Stand-in for the engine's scene and prefab editor: small helpers the scene builders use to make
// objects, components and Inspector-wired buttons in code.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Build
    {
        // Under a RectTransform (a UI parent) the new object gets a RectTransform too, as in the editor.
        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            var go = parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            if (!active)
            {
                go.SetActive(false);
            }
            return go;
        }

        public static GameObject Obj(string name, GameObject parent, bool active = true)
        {
            return Obj(name, parent == null ? null : parent.transform, active);
        }

        // A UI object: one with a RectTransform.
        public static GameObject Rect(string name, Transform parent = null, bool active = true)
        {
            var go = Obj(name, parent, active);
            go.AddComponent<RectTransform>();
            return go;
        }

        public static T Add<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        public static T Add<T>(string name, Transform parent = null) where T : Component
        {
            return Obj(name, parent).AddComponent<T>();
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            var t = Rect(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent)
        {
            return Rect(name, parent).AddComponent<Image>();
        }

        // A button with an Image and, when target is given, an OnClick entry as the Inspector holds it.
        public static Button Button(string name, Transform parent, Object target = null, string method = null, object arg = null)
        {
            var go = Rect(name, parent);
            go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            if (target != null)
            {
                button.onClick.AddPersistentListener(target, method, arg);
            }
            return button;
        }
    }
}
