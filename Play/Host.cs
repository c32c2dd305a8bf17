/*
 * Drives the game from typed commands with no player input. Start resets the engine, registers the
 * two scene builders and loads scene 0. Main reads lines from the file named in the first
 * argument, or from standard input, and passes each line to Run. Run performs one command through
 * Find, Call, Set, Drag or Show, then advances one frame. A failing command only prints an error
 * line, and reading goes on with the next line.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Play;

// The engine's part: loads the scenes and turns typed commands into taps, drags and keys.
public class Host
{
    /// <summary>
    /// Invariant culture makes "0.5" parse the same way under any machine locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public void Start()
    {
        Engine.Reset();
        Engine.RegisterScene(0, Scenes.Splash);
        Engine.RegisterScene(1, Scenes.Game);
        // Only the splash scene is loaded here; scene 1 is registered for later loads.
        Engine.LoadScene(0);
    }

    public static int Main(string[] args)
    {
        var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        var host = new Host();
        host.Start();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // A false result from Run ends the loop. Exceptions do not end it, and Main returns 0
            // in every case.
            try { if (!host.Run(line)) break; }
            catch (Exception e)
            {
                // Call runs methods through MethodInfo.Invoke, which wraps the method's own
                // exception in TargetInvocationException, so the inner exception is reported.
                // ArgumentException is the kind the commands raise on purpose, so only its message
                // is printed.
                var x = e is TargetInvocationException t ? t.InnerException : e;
                Console.WriteLine("error: " + (x is ArgumentException ? x.Message : x.ToString()));
            }
        }
        return 0;
    }

    // Runs one command, then one frame; false once the program should end.
    public bool Run(string commandLine)
    {
        // A quoted run becomes one word without its quotes; any other word is split on whitespace.
        // For example, set box "a b" gives set, box and a b.
        var a = Regex.Matches(commandLine.Trim(), "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        // Blank lines and lines starting with # return before the frame step, so they never
        // advance the game.
        if (a.Length == 0 || a[0].StartsWith("#")) return true;
        switch (a[0])
        {
            case "quit": return false;
            case "wait": Engine.RunFor(float.Parse(a[1], Inv)); break;
            case "click": (Find(a[1]).GetComponent<Button>() ?? throw new ArgumentException(a[1] + " has no Button")).OnPointerClick(new PointerEventData()); break;
            case "call": Call(Find(a[1]), a[2], a.Skip(3).ToArray()); break;
            // The remaining words are joined with single spaces, so unquoted runs of spaces
            // collapse.
            case "set": Set(Find(a[1]), string.Join(" ", a.Skip(2))); break;
            case "drag": Drag(Find(a[1]), Find(a[2])); break;
            // Key names are matched without regard to case.
            case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); break;
            case "show":
                // With a name, only that object's subtree is printed; otherwise every root is
                // printed.
                foreach (var r in a.Length > 1 ? new[] { Find(a[1]) } : Engine.Roots.ToArray()) Show(r.transform, 0);
                break;
            default: throw new ArgumentException("unknown command: " + a[0]);
        }
        // A quit requested by the command ends the program before another frame runs; a quit
        // requested during the frame is checked afterwards.
        if (Engine.QuitRequested) return false;
        Engine.Frame();
        return !Engine.QuitRequested;
    }

    static GameObject Find(string name) => Engine.FindAny(name) ?? throw new ArgumentException("no object " + name);

    static void Call(GameObject go, string method, string[] args)
    {
        // MonoBehaviours are tried first, then the other components, then the GameObject itself.
        // The first method with the given name and parameter count wins, whether it is public or
        // not.
        var targets = go.GetComponents<Component>().OrderBy(c => c is MonoBehaviour ? 0 : 1).Cast<object>().Append(go);
        foreach (var t in targets)
        {
            var m = t.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            var r = m.Invoke(t, m.GetParameters().Select((p, i) => Arg(p.ParameterType, args[i])).ToArray());
            // An IEnumerator returned by a MonoBehaviour runs as a coroutine on it. Any other
            // non-void result is printed after "= ".
            if (r is IEnumerator e && t is MonoBehaviour b) b.StartCoroutine(e);
            else if (m.ReturnType != typeof(void)) Console.WriteLine("= " + r);
            return;
        }
        throw new ArgumentException($"no method {method}/{args.Length} on {go.name}");
    }

    /// <summary>
    /// Converts one command word into a value of the parameter's type; the order of the checks
    /// decides which rule applies.
    /// </summary>
    static object Arg(Type t, string s)
    {
        if (t == typeof(string)) return s;
        if (t == typeof(GameObject)) return Find(s);
        // Gives the named object's component of that type, or null if it has none.
        if (typeof(Component).IsAssignableFrom(t)) return Find(s).GetComponent(t);
        if (t == typeof(bool)) return bool.Parse(s);
        if (t.IsEnum) return Enum.Parse(t, s, true);
        // Numbers pass through double, so Convert rounds to even for integer types: "2.5" gives 2
        // and "3.5" gives 4.
        if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(double.Parse(s, Inv), t, Inv);
        // For other types, an implicit conversion from a primitive is used; its argument is parsed
        // by the same rules.
        var op = t.GetMethods(BindingFlags.Static | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == t && m.GetParameters()[0].ParameterType.IsPrimitive);
        if (op != null) return op.Invoke(null, new[] { Arg(op.GetParameters()[0].ParameterType, s) });
        return s;
    }

    static void Set(GameObject go, string v)
    {
        // The first of InputField, Slider and Toggle found on the object takes the value.
        if (go.GetComponent<InputField>() is InputField f) f.text = v;
        else if (go.GetComponent<Slider>() is Slider s) s.value = float.Parse(v, Inv);
        else if (go.GetComponent<Toggle>() is Toggle t) t.isOn = bool.Parse(v);
        else throw new ArgumentException(go.name + " takes no value");
    }

    // As the event system delivers a drag: to the icon's handlers, and to the handlers under the
    // pointer on the target (enter to it and its parents, a drop to the first that takes one).
    static void Drag(GameObject icon, GameObject target)
    {
        // No raycast is done: the position is simply the target's transform position, and
        // pointerDrag tells the handlers which icon moves.
        var e = new PointerEventData(null) { pointerDrag = icon, position = target.transform.position };
        foreach (var h in icon.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(e);
        for (var t = target.transform; t != null; t = t.parent)
            foreach (var h in t.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(e);
        foreach (var h in icon.GetComponents<IDragHandler>()) h.OnDrag(e);
        for (var t = target.transform; t != null; t = t.parent)
        {
            var d = t.GetComponents<IDropHandler>();
            foreach (var h in d) h.OnDrop(e);
            // The drop goes only to the first object, walking upwards, that has any drop handler;
            // every drop handler on that object receives it.
            if (d.Length > 0) break;
        }
        foreach (var h in icon.GetComponents<IEndDragHandler>()) h.OnEndDrag(e);
    }

    static void Show(Transform t, int depth)
    {
        var go = t.gameObject;
        var s = new string(' ', depth * 2) + go.name;
        // An inactive object is printed only when it is the top of the listing, marked inactive;
        // inactive children and their subtrees are left out.
        if (!go.activeSelf)
        {
            if (depth == 0) Console.WriteLine(s + " (inactive)");
            return;
        }
        if (go.GetComponent<Text>() is Text x) s += " \"" + x.text + "\"";
        if (go.GetComponent<Image>() is Image i && i.sprite != null) s += " [" + i.sprite.name + "]";
        if (go.GetComponent<SpriteRenderer>() is SpriteRenderer r && r.sprite != null) s += " [" + r.sprite.name + "]";
        if (go.GetComponent<Slider>() is Slider l) s += " =" + l.value.ToString(Inv);
        if (go.GetComponent<InputField>() is InputField f) s += " =\"" + f.text + "\"";
        Console.WriteLine(s);
        foreach (Transform c in t) Show(c, depth + 1);
    }
}
