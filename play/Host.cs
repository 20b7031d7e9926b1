// The host's part of a Unity player: it loads the first scene, runs frames, turns typed commands into input
// and prints the screen. Commands: click|down|up|enter|exit|tap <path>, drag <path> to <path>, key|hold|release <KeyCode>,
// wait <seconds>, show, quit.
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
    /// <summary>
    /// Program creates one Host, calls Start once and then passes each input line to Run. The print
    /// callback may be null; every call goes through ?.Invoke, so output is silenced while Log
    /// still fills.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Simulated seconds run after the scene load. Wait turns them into a frame count through
        /// Engine.FrameTime.
        /// </summary>
        public const float StartSeconds = 4f;
        readonly Action<string> print;
        /// <summary>
        /// Every line that reaches the debug sink after Start, in arrival order. Nothing here
        /// clears it.
        /// </summary>
        public readonly List<string> Log = new List<string>();

        public Host(Action<string> print)
        {
            this.print = print;
        }

        /// <summary>
        /// Once this is true, Wait stops stepping frames and Program's read loop ends.
        /// </summary>
        public bool Quit
        {
            get { return Application.isQuitting; }
        }

        public void Start(string scene)
        {
            // The sink is set before the scene loads, so messages from loading and the first
            // frames are already captured.
            UnityEngine.Debug.sink = line =>
            {
                Log.Add(line);
                print?.Invoke(line);
            };
            Engine.Reset();
            SceneManager.LoadScene(scene);
            // The new scene gets StartSeconds of frames to settle before the first command is
            // read.
            Wait(StartSeconds);
        }

        public void Wait(float seconds)
        {
            // The frame count is seconds divided by FrameTime, rounded, and at least 1, so "wait
            // 0" still steps one frame. If FrameTime were 0.02, "wait 0.5" would step 25 frames.
            int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
            for (int i = 0; i < frames && !Quit; i++) Engine.Frame();
        }

        public void Run(string line)
        {
            // The line splits at the first space only, so the argument keeps its inner spaces:
            // "drag A to B" gives "drag" and "A to B".
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            // Find and Drag throw ArgumentException for bad paths, and Enum.Parse throws it for
            // unknown or empty key names; the message is printed and the read loop goes on.
            try
            {
                // Cases that return step their own frames or need none. Cases that break share the
                // single Engine.Frame after the switch.
                switch (parts[0])
                {
                    case "": return;
                    case "show": print?.Invoke(Show()); return;
                    case "quit": Application.Quit(); return;
                    case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return;
                    // Key names are matched ignoring case, so "key space" works.
                    case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); return;
                    // The key stays held across later commands until a matching release.
                    case "hold": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
                    case "release": Input.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
                    // The pointer commands resolve the path first, then pass the object and a
                    // callback that calls the matching handler method; no mouse input is involved.
                    case "click": EventSystem.Send<IPointerClickHandler>(Find(arg), (h, e) => h.OnPointerClick(e)); break;
                    case "down": EventSystem.Send<IPointerDownHandler>(Find(arg), (h, e) => h.OnPointerDown(e)); break;
                    case "up": EventSystem.Send<IPointerUpHandler>(Find(arg), (h, e) => h.OnPointerUp(e)); break;
                    case "enter": EventSystem.Send<IPointerEnterHandler>(Find(arg), (h, e) => h.OnPointerEnter(e)); break;
                    case "exit": EventSystem.Send<IPointerExitHandler>(Find(arg), (h, e) => h.OnPointerExit(e)); break;
                    // Unlike click, tap goes through Input and presses the mouse at the object's
                    // screen point.
                    case "tap": Tap(Find(arg)); return;
                    case "drag": Drag(arg); return;
                    default: print?.Invoke("unknown command: " + parts[0]); return;
                }
                Engine.Frame();
            }
            catch (ArgumentException e)
            {
                print?.Invoke(e.Message);
            }
        }

        /// <summary>
        /// The key is down for one frame and up in the next, so per-frame key checks see both
        /// changes.
        /// </summary>
        void Key(KeyCode key)
        {
            Input.PressKey(key);
            Engine.Frame();
            Input.ReleaseKey(key);
            Engine.Frame();
        }

        void Tap(GameObject target)
        {
            Input.PressMouse(ScreenPoint(target));
            Engine.Frame();
            Input.ReleaseMouse();
            Engine.Frame();
        }

        // A finger pressed on one object, moved over another for half a second and lifted there.
        void Drag(string arg)
        {
            // The first " to " splits the argument; "A to B" gives cut 1, then "A" and the text
            // from cut+4, "B". A name containing " to " is split at its first occurrence.
            int cut = arg.IndexOf(" to ", StringComparison.Ordinal);
            if (cut < 0) throw new ArgumentException("drag <path> to <path>");
            // Both objects are found before any input, so a bad path throws without leaving the
            // mouse pressed.
            GameObject from = Find(arg.Substring(0, cut).Trim()), to = Find(arg.Substring(cut + 4).Trim());
            Input.PressMouse(ScreenPoint(from));
            EventSystem.Send<IPointerDownHandler>(from, (h, e) => h.OnPointerDown(e));
            Engine.Frame();
            Input.mousePosition = ScreenPoint(to);
            Wait(0.5f);
            Input.mousePosition = ScreenPoint(to);
            Input.ReleaseMouse();
            // The pointer-up event goes to the object that was pressed, not the one under the
            // release.
            EventSystem.Send<IPointerUpHandler>(from, (h, e) => h.OnPointerUp(e));
            Engine.Frame();
        }

        /// <summary>
        /// A Collider2D's offset is moved into world space when there is one, otherwise the
        /// transform position is used; the main camera then converts that point to screen
        /// coordinates.
        /// </summary>
        static Vector3 ScreenPoint(GameObject target)
        {
            var collider = target.GetComponent<Collider2D>();
            var point = collider != null ? target.transform.TransformPoint(collider.offset) : target.transform.position;
            return Camera.main.WorldToScreenPoint(point);
        }

        public static string PathOf(GameObject go)
        {
            var names = new List<string>();
            // Parent names are added in front, giving "Root/Child/Leaf". Only the last segment can
            // get a #n suffix.
            for (var t = go.transform.parent; t != null; t = t.parent) names.Insert(0, t.gameObject.name);
            // An object with active siblings of the same name gets its place among them: CombatSkill(Clone)#2.
            var siblings = go.transform.parent != null ? go.transform.parent.Cast<Transform>().Select(t => t.gameObject) : Engine.Roots();
            // Only active siblings are counted, and the index is 1-based, so the second of two
            // active "Item" siblings becomes "Item#2".
            var same = siblings.Where(g => g.name == go.name && g.activeInHierarchy).ToList();
            names.Add(same.Count > 1 ? go.name + "#" + (same.IndexOf(go) + 1) : go.name);
            return string.Join("/", names);
        }

        // An object's hierarchy path, a unique name, or the unique end of a path.
        public static GameObject Find(string path)
        {
            var all = Engine.AllObjects().Where(g => g.activeInHierarchy).ToList();
            // Three tries in turn: the exact path, then the exact name, then a path ending in
            // "/"+path; a later try runs only when the earlier one found nothing. For example,
            // "Panel/Button" finds "UIRoot/Panel/Button" on the third try.
            var found = all.Where(g => PathOf(g) == path).ToList();
            if (found.Count == 0) found = all.Where(g => g.name == path).ToList();
            if (found.Count == 0) found = all.Where(g => PathOf(g).EndsWith("/" + path)).ToList();
            if (found.Count == 1) return found[0];
            // Exactly one match is needed. Two objects named alike in the name try throw "more
            // than one" and never reach the suffix try; a "#n" path tells them apart.
            throw new ArgumentException(found.Count == 0 ? "no object " + path : "more than one object " + path);
        }

        // The screen as a plain renderer would show it: the UI (under UIRoot or another canvas; nothing at scale 0), then the world's visible objects.
        public string Show()
        {
            var sb = new StringBuilder();
            var objects = Engine.AllObjects().Where(g => g.activeInHierarchy).ToList();
            // First pass: active objects with a Canvas on themselves or a parent, skipping any
            // whose world x scale is exactly 0.
            foreach (var go in objects.Where(g => g.GetComponentInParent<Canvas>() != null && g.transform.lossyScale.x != 0f))
            {
                var text = go.GetComponent<Text>();
                var button = go.GetComponent<Button>();
                var image = go.GetComponent<Image>();
                var skeleton = go.GetComponent<Spine.Unity.SkeletonAnimation>();
                // Canvas objects are listed only when they carry text, a button, an image or a
                // skeleton.
                if (text == null && button == null && image == null && skeleton == null) continue;
                sb.Append(PathOf(go));
                if (text != null && text.enabled) sb.Append(" \"").Append(text.text).Append('"');
                // A button shows as off when it is not interactable or the component is disabled.
                if (button != null) sb.Append(button.interactable && button.enabled ? " [button]" : " [button off]");
                if (image != null && image.enabled && image.sprite != null) sb.Append(" <").Append(image.sprite.name).Append('>');
                if (image != null && image.fillAmount < 1f) sb.Append(" fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
                // Image details appear only when they differ from the defaults: a sprite name,
                // fill below 1, or a color other than white, printed with two decimals.
                if (image != null && image.color != Color.white) sb.Append(string.Format(CultureInfo.InvariantCulture, " tint {0:0.00},{1:0.00},{2:0.00},{3:0.00}", image.color.r, image.color.g, image.color.b, image.color.a));
                if (skeleton != null) sb.Append(" (").Append(skeleton.AnimationName).Append(')');
                sb.AppendLine();
            }
            // Second pass: every active object whose path does not start with "UIRoot", so canvas
            // objects under another root can appear in both passes.
            foreach (var go in objects.Where(g => !PathOf(g).StartsWith("UIRoot")))
            {
                var skeleton = go.GetComponent<Spine.Unity.SkeletonAnimation>();
                var text = go.GetComponent<Text>();
                var image = go.GetComponent<Image>();
                if (go.GetComponent<Renderer>() == null && skeleton == null && text == null && image == null) continue;
                var p = go.transform.position;
                // The world x and y are printed with two decimals in invariant culture.
                sb.Append(PathOf(go)).Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.00}, {1:0.00})", p.x, p.y));
                if (skeleton != null) sb.Append(' ').Append(skeleton.AnimationName);
                if (text != null && text.enabled) sb.Append(" \"").Append(text.text).Append('"');
                if (image != null && image.fillAmount < 1f) sb.Append(" fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
                sb.AppendLine();
            }
            // TrimEnd drops the trailing line break, and an empty screen gives an empty string.
            return sb.ToString().TrimEnd();
        }
    }
}
