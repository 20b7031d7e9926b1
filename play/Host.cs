// The host's part of a Unity player: it loads the first scene, runs frames, turns typed commands into input
// and prints the screen. Commands: click|down|up|enter|exit|tap <path>, key <KeyCode>, wait <seconds>, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Play
{
    public class Host
    {
        public const float StartSeconds = 4f;
        readonly Action<string> print;
        public readonly List<string> Log = new List<string>();

        public Host(Action<string> print)
        {
            this.print = print;
        }

        public bool Quit
        {
            get { return Application.isQuitting; }
        }

        public void Start(string scene)
        {
            UnityEngine.Debug.sink = line =>
            {
                Log.Add(line);
                print?.Invoke(line);
            };
            Engine.Reset();
            SceneManager.LoadScene(scene);
            Wait(StartSeconds);
        }

        public void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
            for (int i = 0; i < frames && !Quit; i++) Engine.Frame();
        }

        public void Run(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            try
            {
                switch (parts[0])
                {
                    case "": return;
                    case "show": print?.Invoke(Show()); return;
                    case "quit": Application.Quit(); return;
                    case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return;
                    case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); return;
                    case "click": EventSystem.Send<IPointerClickHandler>(Find(arg), (h, e) => h.OnPointerClick(e)); break;
                    case "down": EventSystem.Send<IPointerDownHandler>(Find(arg), (h, e) => h.OnPointerDown(e)); break;
                    case "up": EventSystem.Send<IPointerUpHandler>(Find(arg), (h, e) => h.OnPointerUp(e)); break;
                    case "enter": EventSystem.Send<IPointerEnterHandler>(Find(arg), (h, e) => h.OnPointerEnter(e)); break;
                    case "exit": EventSystem.Send<IPointerExitHandler>(Find(arg), (h, e) => h.OnPointerExit(e)); break;
                    case "tap": Tap(Find(arg)); return;
                    default: print?.Invoke("unknown command: " + parts[0]); return;
                }
                Engine.Frame();
            }
            catch (ArgumentException e)
            {
                print?.Invoke(e.Message);
            }
        }

        void Key(KeyCode key)
        {
            Input.PressKey(key);
            Engine.Frame();
            Input.ReleaseKey(key);
            Engine.Frame();
        }

        void Tap(GameObject target)
        {
            var collider = target.GetComponent<Collider2D>();
            var point = collider != null ? target.transform.TransformPoint(collider.offset) : target.transform.position;
            Input.PressMouse(Camera.main.WorldToScreenPoint(point));
            Engine.Frame();
            Input.ReleaseMouse();
            Engine.Frame();
        }

        public static string PathOf(GameObject go)
        {
            var names = new List<string>();
            for (var t = go.transform; t != null; t = t.parent) names.Insert(0, t.gameObject.name);
            return string.Join("/", names);
        }

        // An object's hierarchy path, a unique name, or the unique end of a path.
        public static GameObject Find(string path)
        {
            var all = Engine.AllObjects().Where(g => g.activeInHierarchy).ToList();
            var found = all.Where(g => PathOf(g) == path).ToList();
            if (found.Count == 0) found = all.Where(g => g.name == path).ToList();
            if (found.Count == 0) found = all.Where(g => PathOf(g).EndsWith("/" + path)).ToList();
            if (found.Count == 1) return found[0];
            throw new ArgumentException(found.Count == 0 ? "no object " + path : "more than one object " + path);
        }

        // The screen as a plain renderer would show it: the UI (under UIRoot or another canvas; nothing at scale 0), then the world's visible objects.
        public string Show()
        {
            var sb = new StringBuilder();
            var objects = Engine.AllObjects().Where(g => g.activeInHierarchy).ToList();
            foreach (var go in objects.Where(g => g.GetComponentInParent<Canvas>() != null && g.transform.lossyScale.x != 0f))
            {
                var text = go.GetComponent<Text>();
                var button = go.GetComponent<Button>();
                var image = go.GetComponent<Image>();
                if (text == null && button == null && image == null) continue;
                sb.Append(PathOf(go));
                if (text != null && text.enabled) sb.Append(" \"").Append(text.text).Append('"');
                if (button != null) sb.Append(button.interactable && button.enabled ? " [button]" : " [button off]");
                if (image != null && image.enabled && image.sprite != null) sb.Append(" <").Append(image.sprite.name).Append('>');
                if (image != null && image.fillAmount < 1f) sb.Append(" fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
                sb.AppendLine();
            }
            foreach (var go in objects.Where(g => !PathOf(g).StartsWith("UIRoot")))
            {
                if (go.GetComponent<Renderer>() == null) continue;
                var p = go.transform.position;
                sb.Append(PathOf(go)).Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.00}, {1:0.00})", p.x, p.y)).AppendLine();
            }
            return sb.ToString().TrimEnd();
        }
    }
}
