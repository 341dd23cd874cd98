/*
 * Turns one typed line into a simulated input on StandIn, a query or a timing step, and returns a
 * reply that is empty on success. Execute splits the line on whitespace, switches on the first
 * word and resolves its arguments through Parse, Num, Find, Target, Box and Ground. A failed
 * lookup either returns a message at once or throws an ArgumentException, which Execute turns into
 * a "bad command" reply. Find, Ground and Screen all walk StandIn.LiveObjects and name objects by
 * the slash-joined hierarchy path from PathOf. Box reaches the zone through a GameController, so
 * numbered boxes only resolve inside a game.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// The player's devices as typed commands (README "Commands"). Every device command is followed by
/// one frame, so a press is seen by the game at once.
/// </summary>
public static class Commands
{
    public static string Execute(string line)
    {
        // A null separator array splits on any whitespace, and RemoveEmptyEntries treats runs of
        // spaces as one, so "  key   Space " gives ["key", "Space"].
        string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return "";
        // arg stays null for one-word commands, and the parsers then throw ArgumentNullException,
        // which is caught below. touch, remote, look and trigger/menu give null a meaning of their
        // own instead.
        string arg = a.Length > 1 ? a[1] : null;
        try
        {
            switch (a[0])
            {
                case "key": StandIn.KeyPress(Parse<KeyCode>(arg)); break;
                case "hold": StandIn.KeyHold(Parse<KeyCode>(arg)); break;
                case "release": StandIn.KeyRelease(Parse<KeyCode>(arg)); break;
                case "pad": StandIn.PadPress(Parse<InControl.InputControlType>(arg)); break;
                case "padhold": StandIn.PadHold(Parse<InControl.InputControlType>(arg)); break;
                case "padrelease": StandIn.PadRelease(Parse<InControl.InputControlType>(arg)); break;
                // The second coordinate reads a[2] directly, here and in touchpad, so a missing
                // value raises IndexOutOfRangeException, which the catch reports.
                case "stick": StandIn.Stick(Num(arg), Num(a[2])); break;
                case "ovr":
                    // An optional third word names the OVRInput controller; without it the press
                    // goes to OVRInput.Controller.Active.
                    StandIn.OvrPress(Parse<OVRInput.Button>(arg), a.Length > 2 ? Parse<OVRInput.Controller>(a[2]) : OVRInput.Controller.Active);
                    break;
                case "touch": StandIn.Touch(arg == "down"); break;
                case "touchpad": StandIn.Touchpad(Num(arg), Num(a[2])); break;
                case "remote": StandIn.RemoteConnected(arg == "on"); break;
                case "trigger":
                case "menu":
                    {
                        // Only "L", in either case, picks the left hand; anything else, including
                        // no argument, means right.
                        bool left = arg != null && arg.ToUpperInvariant() == "L";
                        SteamVR_ControllerManager steam = UnityEngine.Object.FindObjectOfType<SteamVR_ControllerManager>();
                        // A SteamVR controller manager in the scene wins; otherwise the pointer
                        // object is looked up by name through Find.
                        GameObject controller = steam != null ? (left ? steam.left : steam.right) : Find(left ? "RemotePointerL" : "RemotePointerR");
                        if (controller == null) return "no controller";
                        StandIn.ViveClick(controller, a[0] == "trigger");
                        break;
                    }
                case "look":
                    if (arg == null || arg == "none") StandIn.PointedAt = null;
                    else
                    {
                        GameObject target = Target(arg);
                        if (target == null) return "no object " + arg;
                        StandIn.PointedAt = target;
                        // An inactive target is still pointed at, and the frame is stepped here
                        // because the early return skips the Step at the end.
                        if (!target.activeInHierarchy) { StandIn.Step(); return arg + " is not active"; }
                    }
                    break;
                case "drop":
                    {
                        ContainerBox box = Box(int.Parse(arg));
                        // The box first leaves the trigger of its parent, or of the zone's CBC
                        // when it has no parent, and only then collides with the ground.
                        StandIn.TriggerExit(box.transform.parent != null ? box.transform.parent.gameObject : Zone().CBC, box.gameObject);
                        StandIn.Collide(box.gameObject, Ground());
                        break;
                    }
                case "hit":
                    {
                        ContainerBox box = Box(int.Parse(arg));
                        // The hand defaults to HandR when no third word is given.
                        GameObject hand = Find(a.Length > 2 ? a[2] : "HandR");
                        if (hand == null) return "no hand";
                        StandIn.Collide(hand, box.gameObject);
                        break;
                    }
                // wait and frames return before the trailing Step, so they add no extra frame;
                // screen likewise steps none.
                case "wait": StandIn.Run(Num(arg)); return "";
                case "frames": StandIn.Frames(int.Parse(arg)); return "";
                case "screen": return Screen(arg);
                case "quit": Application.Quit(); break;
                default: return "unknown command: " + a[0];
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
        {
            // Only these four exception types become replies; any other exception reaches the
            // caller.
            return "bad command: " + line + " (" + e.Message + ")";
        }
        // Every command that leaves the switch by break gets exactly one frame here, quit
        // included.
        StandIn.Step();
        return "";
    }

    static T Parse<T>(string s) where T : struct
    {
        // ignoreCase lets "space" parse as KeyCode.Space; a plain number string is also accepted
        // as the underlying value.
        return (T)Enum.Parse(typeof(T), s, true);
    }

    static float Num(string s)
    {
        // Invariant culture makes "0.5" parse the same under every system locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>A live object by name or by the end of its path ("Menu_Main/Button_Single"); active ones first.</summary>
    public static GameObject Find(string path)
    {
        // The first inactive match is only a fallback, so an active match later in the list still
        // wins; null comes back when nothing matches.
        GameObject inactive = null;
        foreach (GameObject go in StandIn.LiveObjects())
        {
            string p = PathOf(go.transform, null);
            // A suffix must follow a slash, so "Button_Single" matches
            // "Canvas/Menu_Main/Button_Single" but not "Canvas/XButton_Single".
            if (p == path || p.EndsWith("/" + path) || go.name == path)
            {
                if (go.activeInHierarchy) return go;
                if (inactive == null) inactive = go;
            }
        }
        return inactive;
    }

    /// <summary>What `look` points at: a number is box N of the active zone; a menu button stands
    /// for its submit collider (the child tagged VIVE_SUBMIT).</summary>
    static GameObject Target(string arg)
    {
        int n;
        // Digits always mean a box; Box throws ArgumentException for an out-of-range number, which
        // Execute reports.
        if (int.TryParse(arg, out n)) return Box(n).gameObject;
        GameObject go = Find(arg);
        // Only direct children are searched, and an object whose own tag starts with VIVE is
        // returned as it is.
        if (go != null && !go.tag.StartsWith("VIVE"))
            foreach (Transform child in go.transform)
                if (child.gameObject.tag == "VIVE_SUBMIT") return child.gameObject;
        return go;
    }

    static ZoneController Zone()
    {
        GameController gc = UnityEngine.Object.FindObjectOfType<GameController>();
        // Thrown as ArgumentException so Execute's catch reports it as a bad command.
        if (gc == null) throw new ArgumentException("not in a game");
        return gc.zone;
    }

    /// <summary>Box N of the active zone, in the zone's own order (its CBC's children at start).</summary>
    static ContainerBox Box(int n)
    {
        // The zone's containers field is read through Make.Get and used as a list; its order sets
        // the box numbers.
        IList boxes = (IList)Make.Get(Zone(), "containers");
        if (n < 0 || n >= boxes.Count) throw new ArgumentException("no box " + n);
        return (ContainerBox)boxes[n];
    }

    static GameObject Ground()
    {
        foreach (GameObject go in StandIn.LiveObjects())
            if (go.activeInHierarchy && go.tag == "Ground" && go.GetComponent<ContainerBox>() == null) return go;
        throw new ArgumentException("no ground");
    }

    static string PathOf(Transform t, Transform root)
    {
        string p = t.name;
        // Climbs parents up to root, exclusive, or the top; with root null, Button under Menu
        // under Canvas gives "Canvas/Menu/Button".
        for (Transform k = t.parent; k != null && k != root; k = k.parent) p = k.name + "/" + p;
        return p;
    }

    /// <summary>The scene, the current menu, the selected button, then every active object under
    /// PATH (or everywhere) that shows something, and the GUI labels.</summary>
    static string Screen(string path)
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("scene: " + SceneManager.GetActiveScene().name);
        MenuManager mm = UnityEngine.Object.FindObjectOfType<MenuManager>();
        GameObject selected = null;
        // A NullReferenceException from selectedButton counts as no selection and falls through to
        // the EventSystem's current selection.
        try { selected = mm != null ? mm.selectedButton : null; } catch (NullReferenceException) { }
        if (selected == null && EventSystem.current != null) selected = EventSystem.current.currentSelectedGameObject;
        MenuController menu = mm != null ? mm.GetCurrentMenu() : null;
        s.AppendLine("menu: " + (menu != null ? menu.name : "-"));
        s.AppendLine("selected: " + (selected != null ? selected.name : "-"));
        GameObject root = path != null ? Find(path) : null;
        // The header lines are kept, and the missing path is reported instead of the object list.
        if (path != null && root == null) return s + "no object " + path;
        foreach (GameObject go in StandIn.LiveObjects())
        {
            if (!go.activeInHierarchy) continue;
            if (root != null && !Under(go.transform, root.transform)) continue;
            string shows = Shows(go);
            if (shows.Length > 0) s.AppendLine(PathOf(go.transform, null) + ":" + shows);
        }
        foreach (string label in StandIn.GuiLabels) s.AppendLine("gui: " + label);
        return s.ToString().TrimEnd();
    }

    static bool Under(Transform t, Transform root)
    {
        for (; t != null; t = t.parent) if (t == root) return true;
        return false;
    }

    static string Shows(GameObject go)
    {
        StringBuilder s = new StringBuilder();
        Text text = go.GetComponent<Text>();
        // A Text needs its component enabled and non-empty text; a TextMesh only needs non-empty
        // text.
        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) s.Append(" \"" + text.text + "\"");
        TextMesh mesh = go.GetComponent<TextMesh>();
        if (mesh != null && !string.IsNullOrEmpty(mesh.text)) s.Append(" \"" + mesh.text + "\"");
        Image image = go.GetComponent<Image>();
        if (image != null && image.enabled)
        {
            s.Append(" image " + (image.sprite != null ? image.sprite.name : "-"));
            // Fill is printed with up to two decimals, so 0.333 shows as 0.33 and 1 as 1.
            if (image.type == Image.Type.Filled) s.Append(" fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
        }
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        // Alpha is reported only below 1, once for a CanvasGroup and again for a CanvasRenderer,
        // so one object can show two alpha entries.
        if (group != null && group.alpha < 1f) s.Append(" alpha " + group.alpha.ToString("0.##", CultureInfo.InvariantCulture));
        CanvasRenderer canvas = go.GetComponent<CanvasRenderer>();
        if (canvas != null && canvas.GetAlpha() < 1f) s.Append(" alpha " + canvas.GetAlpha().ToString("0.##", CultureInfo.InvariantCulture));
        Renderer r = go.GetComponent<Renderer>();
        if (r != null && r.enabled && r.sharedMaterial != null) s.Append(" [" + r.sharedMaterial.name + "]");
        return s.ToString();
    }
}
