using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UiKit.Base;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Example
{
    /// <summary>
    /// The user's hands and eyes, one command a line:
    /// click Component[#n] Method [args], type Object text, action Name started|performed|canceled [x y],
    /// mouse x y, key KeyCode, wait seconds, screen, quit.
    /// </summary>
    public static class Commands
    {
        public static string Run(string line, Action<float> wait)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                return "";
            switch (words[0])
            {
                case "click":
                    return Click(words[1], words[2], words.Skip(3).ToArray());
                case "type":
                    var field = Active<TMP_InputField>().FirstOrDefault(f => f.gameObject.name == words[1]);
                    if (field == null)
                        return $"no input field {words[1]}";
                    field.text = string.Join(" ", words.Skip(2));
                    return "";
                case "action":
                    var phase = (InputActionPhase) Enum.Parse(typeof(InputActionPhase), words[2], true);
                    object value = words.Length > 4 ? new Vector2(Float(words[3]), Float(words[4])) : 1f;
                    Scene.Actions[words[1]].action.Simulate(phase, value);
                    // The left button's press is also the immediate-mode GUI's click.
                    if (words[1] == "LeftButton" && phase == InputActionPhase.Started)
                        GUI.Click(Input.mousePosition);
                    return "";
                case "mouse":
                    var position = new Vector2(Float(words[1]), Float(words[2]));
                    Input.SetMousePosition(position);
                    Scene.Actions["Point"].action.Simulate(InputActionPhase.Performed, position);
                    return "";
                case "key":
                    Input.PressKey((KeyCode) Enum.Parse(typeof(KeyCode), words[1], true));
                    return "";
                case "wait":
                    wait(Float(words[1]));
                    return "";
                case "screen":
                    return Screen();
                case "quit":
                    Application.Quit();
                    return "";
                default:
                    return $"unknown command {words[0]}";
            }
        }

        private static float Float(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        private static T[] Active<T>() where T : MonoBehaviour =>
            UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.isActiveAndEnabled).ToArray();

        private static string Click(string component, string method, string[] args)
        {
            // Component#n is the n-th active one in the order that screen lists them.
            var name = component.Split('#');
            var targets = Roots().SelectMany(InScreenOrder).SelectMany(g => g.GetComponents<MonoBehaviour>())
                .Where(c => c.isActiveAndEnabled && c.GetType().Name == name[0]);
            foreach (var target in targets.Skip(name.Length > 1 ? int.Parse(name[1]) - 1 : 0))
            {
                foreach (var info in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .Where(m => m.Name == method && m.GetParameters().Length == args.Length && !m.IsGenericMethodDefinition))
                {
                    object[] values;
                    try
                    {
                        values = info.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    info.Invoke(target, values);
                    return "";
                }
            }
            return $"no active {component} with {method}({args.Length})";
        }

        private static object Convert(string text, Type type)
        {
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The active objects that show something: views, texts, input fields and buttons.
        /// </summary>
        public static string Screen()
        {
            var output = new StringBuilder();
            output.AppendLine($"Screen {UnityEngine.Screen.width}x{UnityEngine.Screen.height} {(UnityEngine.Screen.fullScreen ? "fullscreen" : "windowed")}");
            foreach (var root in Roots())
                Print(root, 0, output);
            foreach (var label in GUI.Labels)
                output.AppendLine("GUI " + label);
            return output.ToString();
        }

        private static Transform[] Roots() =>
            UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.gameObject.activeSelf).ToArray();

        private static IEnumerable<GameObject> InScreenOrder(Transform transform) =>
            Enumerable.Range(0, transform.childCount).Select(transform.GetChild).Where(c => c.gameObject.activeSelf)
                .SelectMany(InScreenOrder).Prepend(transform.gameObject);

        private static void Print(Transform transform, int depth, StringBuilder output)
        {
            var item = transform.gameObject;
            var views = item.GetComponents<BaseView>().Select(v => v.GetType().Name);
            var texts = item.GetComponents<TextMeshProUGUI>().Select(t => $"\"{t.text}\"")
                .Concat(item.GetComponents<TMP_InputField>().Select(f => $"[{f.text}]"))
                .Concat(item.GetComponents<UnityEngine.UI.Button>().Select(_ => "(button)"));
            var shown = views.Concat(texts).ToArray();
            if (shown.Length > 0)
                output.Append(' ', depth * 2).Append(item.name).Append(' ').AppendLine(string.Join(" ", shown));
            for (var i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                if (child.gameObject.activeSelf)
                    Print(child, depth + 1, output);
            }
        }
    }
}
