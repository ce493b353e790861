// The host's input and screen: one command a line, as a player would give them (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each command targets at most one object found by name and fires only that object's own handlers,
/// with no bubbling to parents; then one host frame runs, unless the command ran its own frames.
/// </summary>
public static class Driver
{
    static Vector2 Center { get { return new Vector2(Screen.width / 2f, Screen.height / 2f); } }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under any machine locale; a malformed number
    /// throws FormatException, which Main reports as a bad command.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static T[] Handlers<T>(GameObject go) { return go.GetComponents<T>(); }

    /// <summary>Runs a pointer or drag callback as the event system would: an exception is logged.</summary>
    static void Send(Action action)
    {
        // Catching here keeps one throwing handler from skipping the handlers after it or aborting
        // the command.
        try { action(); }
        catch (Exception e) { Debug.LogException(e); }
    }

    static PointerEventData Pointer(GameObject go, Vector2 delta)
    {
        return new PointerEventData(EventSystem.current) { position = Center, pressPosition = Center, delta = delta, pointerPress = go };
    }

    /// <summary>Runs one command; returns the text it shows (dump), or null. Unknown objects are reported.</summary>
    public static string Execute(string line)
    {
        // At most three words, so the third keeps its spaces: "type nameField Big Chef" types "Big
        // Chef".
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        GameObject target = null;
        // These commands need a target; a missing or unfound name returns the message instead of
        // running anything.
        if (new[] { "click", "type", "drag", "collide", "invisible" }.Contains(words[0]))
        {
            target = words.Length > 1 ? Host.Find(words[1]) : null;
            if (target == null) return "no active object " + (words.Length > 1 ? words[1] : "");
        }
        switch (words[0])
        {
            case "click":
                var data = Pointer(target, Vector2.zero);
                foreach (var h in Handlers<IPointerDownHandler>(target)) Send(() => h.OnPointerDown(data));
                foreach (var h in Handlers<IPointerUpHandler>(target)) Send(() => h.OnPointerUp(data));
                foreach (var h in Handlers<IPointerClickHandler>(target)) Send(() => h.OnPointerClick(data));
                break;
            case "type":
                var field = target.GetComponent<InputField>();
                if (field == null) return words[1] + " is not an input field";
                string text = words.Length > 2 ? words[2] : "";
                // The text is set before onEndEdit fires, so listeners that read field.text see
                // the new value.
                Send(() => { field.text = text; field.onEndEdit.Invoke(text); });
                break;
            case "hold":
                // Presses at the centre with both the mouse and one Began touch, so code reading
                // either input sees the press; release ends both.
                Input.mousePosition = Center;
                Input.SetMouse(true);
                Input.SetTouches(new Touch { position = Center, phase = TouchPhase.Began });
                break;
            case "release":
                Input.SetMouse(false);
                Input.SetTouches(Input.Touches.Select(t => { t.phase = TouchPhase.Ended; return t; }).ToArray());
                break;
            case "key":
                // Key names match KeyCode case-insensitively ("space" works); an unknown name
                // throws ArgumentException, which is reported as a bad command.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                break;
            case "drag":
                float dx = Number(words[2]);
                var drag = Pointer(target, new Vector2(dx, 0));
                // The whole drag is one event: dx pixels in a single OnDrag between begin and end;
                // with the carousel's default itemWidth of 300, dx -300 shifts every item's v by
                // -1 before OnEndDrag settles it.
                foreach (var h in Handlers<IBeginDragHandler>(target)) Send(() => h.OnBeginDrag(drag));
                foreach (var h in Handlers<IDragHandler>(target)) Send(() => h.OnDrag(drag));
                foreach (var h in Handlers<IEndDragHandler>(target)) Send(() => h.OnEndDrag(drag));
                break;
            case "wait":
                // Returns at once: Host.Run has already advanced the frames, so no extra frame
                // follows.
                Host.Run(Number(words[1]));
                return null;
            case "collide":
                // The contact's other object is the scene's JudgeRou object when one exists,
                // otherwise the target itself.
                JudgeRou pork = UnityEngine.Object.FindObjectOfType<JudgeRou>();
                var contact = new Collision2D(pork != null ? pork.gameObject : target);
                target.SendMessage("OnCollisionEnter2D", contact, SendMessageOptions.DontRequireReceiver);
                // Stay is sent each fixed step only while the target is active in the hierarchy,
                // so a target switched off mid-contact stops receiving it.
                Action stay = () => { if (target.activeInHierarchy) target.SendMessage("OnCollisionStay2D", contact, SendMessageOptions.DontRequireReceiver); };
                Host.fixedHooks.Add(stay);
                Host.Run(Number(words[2]));
                Host.fixedHooks.Remove(stay);
                target.SendMessage("OnCollisionExit2D", contact, SendMessageOptions.DontRequireReceiver);
                break;
            case "invisible":
                target.SendMessage("OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
                break;
            case "pinch":
                // Pinch n: each of five steps widens the two fingers' gap by n/10, so "pinch 200"
                // grows it from 200 to 300 pixels and a negative n narrows it.
                Gesture(Number(words[1]) / 10, 0, 2);
                return null;
            case "swipe":
                // Swipe dx dy: one finger covers the full amounts in five equal steps, so "swipe
                // 100 -50" moves 20 right and 10 down per step.
                Gesture(Number(words[1]) / 5, Number(words[2]) / 5, 1);
                return null;
            case "dump":
                return Dump();
            case "quit":
                Application.Quit();
                break;
            default:
                return "unknown command " + words[0];
        }
        // Every command reaching here gets exactly one frame, so its effects are processed before
        // the next command.
        Host.Frame();
        return null;
    }

    /// <summary>Fingers down, five frames of moves (two fingers part by the step each), fingers up.</summary>
    static void Gesture(float stepX, float stepY, int fingers)
    {
        Touch[] touches = Enumerable.Range(0, fingers).Select(i => new Touch
        {
            fingerId = i,
            position = Center + new Vector2(fingers == 1 ? 0 : (i == 0 ? -100 : 100), 0),
            phase = TouchPhase.Began
        }).ToArray();
        Input.SetTouches(touches);
        Host.Frame();
        for (int step = 0; step < 5; step++)
        {
            for (int i = 0; i < fingers; i++)
            {
                // With two fingers, each moves half the step outward (finger 0 left, finger 1
                // right); dy is applied to every finger unhalved.
                touches[i].deltaPosition = new Vector2(fingers == 1 ? stepX : (i == 0 ? -stepX / 2 : stepX / 2), stepY);
                touches[i].position += touches[i].deltaPosition;
                touches[i].phase = TouchPhase.Moved;
            }
            Input.SetTouches(touches);
            Host.Frame();
        }
        Input.SetTouches(touches.Select(t => { t.phase = TouchPhase.Ended; t.deltaPosition = Vector2.zero; return t; }).ToArray());
        Host.Frame();
    }

    /// <summary>The screen stand-in: each active UI object with its text, button and sprite.</summary>
    public static string Dump()
    {
        var sb = new StringBuilder();
        // Objects inactive in the hierarchy are left out, so a view's fields are listed only while
        // its content is shown.
        foreach (var go in Host.AllObjects().Where(g => g.activeInHierarchy))
        {
            var text = go.GetComponent<Text>();
            var input = go.GetComponent<InputField>();
            var image = go.GetComponent<Image>();
            var button = go.GetComponent<Button>();
            if (text == null && input == null && image == null) continue;
            sb.Append(Path(go));
            if (button != null) sb.Append(" [button]");
            if (go.GetComponent<Toggle>() != null) sb.Append(go.GetComponent<Toggle>().isOn ? " [x]" : " [ ]");
            if (input != null) sb.Append(" input \"").Append(input.text).Append('"');
            if (text != null) sb.Append(" \"").Append(text.text).Append('"');
            if (image != null && image.sprite != null) sb.Append(" sprite ").Append(image.sprite.name);
            sb.Append('\n');
        }
        return sb.ToString();
    }

    static string Path(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
            if (t.name != "content") path = t.name + "/" + path;
        return path;
    }
}
