using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Runner.Host
{
    /// <summary>
    /// Small makers for the objects a scene holds: blank placeholders with the engine's components.
    /// </summary>
    public static class Build
    {
        public static GameObject Obj(string name, Transform parent, Vector3 localPosition, params Type[] components)
        {
            var go = new GameObject(name, components);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition;
            return go;
        }

        public static GameObject Ui(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
            go.transform.SetParent(parent, false);
            return go;
        }

        public static T Ui<T>(string name, Transform parent) where T : Component
        {
            return Ui(name, parent, typeof(T)).GetComponent<T>();
        }

        /// <summary>A button whose click calls the named method of target, as a scene wires it.</summary>
        public static Button Button(string name, Transform parent, UnityEngine.Object target, string method)
        {
            var button = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
            if (target != null) button.onClick.AddPersistentListener(target, method);
            return button;
        }

        /// <summary>Buttons on target, each calling one of its methods and named after it, without "Click".</summary>
        public static void Buttons(MonoBehaviour target, params string[] methods)
        {
            foreach (var method in methods)
                Button(method.Substring(0, method.Length - "Click".Length), target.transform, target, method);
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            var label = Ui<Text>(name, parent);
            label.text = text;
            return label;
        }

        public static Dropdown Dropdown(string name, Transform parent, Type options, UnityEngine.Object target, string method)
        {
            var dropdown = Ui<Dropdown>(name, parent);
            dropdown.options = Enum.GetNames(options).Select(o => new Dropdown.OptionData(o)).ToList();
            dropdown.onValueChanged.AddPersistentListener(target, method);
            return dropdown;
        }

        /// <summary>An object with a box collider of that size around its position.</summary>
        public static GameObject Box(string name, Transform parent, Vector3 center, Vector3 size, string tag = "Untagged", bool trigger = false)
        {
            var go = Obj(name, parent, center, typeof(BoxCollider));
            go.tag = tag;
            var box = go.GetComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return go;
        }
    }
}
