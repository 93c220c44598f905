/*
 * Drives the game from text commands. The constructor clears the engine, reloads PlayerPrefs,
 * builds the scene through Scene.Build and runs one second of frames. Each Execute call then
 * splits a line into words and acts on the scene, and every action is followed by at least one
 * fixed 1/60 s frame. Find turns names into scene objects for type and press, Press calls a named
 * method by reflection, and Show prints the texts, open panels, images, coloured buttons, the
 * current map's parts and the rod. Missing words, unparsable numbers and unknown names are printed
 * as messages, and the loop goes on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

// Does the engine's part for the scripts: loads the main scene, runs frames of 1/60 s, and turns typed
// commands into taps, drags and button presses.
public class Host
{
    public const float FrameTime = 1f / 60f;

    public Host()
    {
        Engine.Clear();
        PlayerPrefs.Reload();
        Engine.Load(Scene.Build);
        // One second is 60 frames of FrameTime, so the first command runs after the new scene has
        // had 60 frames.
        Wait(1f);
    }

    // Saves PlayerPrefs, as the engine does when the program quits.
    public void Quit() { PlayerPrefs.Save(); }

    public void Wait(float seconds)
    {
        // The frame count is Math.Round(seconds / FrameTime). For example, 0.5 s gives 30 frames
        // and 0.02 s gives 1 (1.2 rounded), while zero or negative seconds give none.
        for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n; i++) Engine.Frame(FrameTime);
    }

    void Frame() { Engine.Frame(FrameTime); }

    public void Execute(string line)
    {
        // A quoted run counts as one word without its quotes, since group 1 succeeds only for the
        // quoted form. So press "Level 1" Click gives the words press, Level 1 and Click.
        string[] w = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                case "tap":
                case "drag":
                    // Coordinates are world units. Press, move and release each get their own
                    // frame, so scripts see them on separate frames; a drag presses at (w1, w2),
                    // moves to (w3, w4) and releases there.
                    Engine.Press(OnScreen(w[1], w[2]));
                    Frame();
                    if (w[0] == "drag")
                    {
                        Engine.Move(OnScreen(w[3], w[4]));
                        Frame();
                    }
                    Engine.Release();
                    Frame();
                    break;
                case "press":
                    Press(w[1], w[2], w.Length > 3 ? w[3] : null);
                    Frame();
                    break;
                case "type":
                    // The words after the field name are joined with single spaces, so runs of
                    // spaces between unquoted words collapse to one.
                    Find(w[1]).GetComponent<InputField>().text = string.Join(" ", w.Skip(2));
                    Frame();
                    break;
                case "wait":
                    Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("unknown command: " + w[0]);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidOperationException)
        {
            // Only the filtered types land here: a missing word indexes past w, a bad number fails
            // to parse, and Find and Press throw ArgumentException. Any other exception propagates
            // to the caller.
            Console.WriteLine("cannot do that: " + e.Message);
        }
    }

    static Vector3 OnScreen(string x, string y)
    {
        // Projects a point on the z 0 plane to screen pixels through Camera.main, which is the
        // camera Scene tags MainCamera.
        return Camera.main.WorldToScreenPoint(new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture), 0));
    }

    static bool IsTemplate(GameObject o)
    {
        // Returns true for Scene.Prefabs itself and for anything below it, which are the templates
        // that Find skips.
        for (Transform t = o.transform; t != null; t = t.parent)
            if (t.gameObject == Scene.Prefabs) return true;
        return false;
    }

    // A scene object by its name, or a button by its label; "A/B" is the child B of A. Active ones first.
    static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        // OrderBy on a bool puts false first, and LINQ's sort is stable, so active objects come
        // before inactive ones and scene order is kept among equals.
        GameObject[] scene = Engine.Objects.Where(o => !IsTemplate(o)).OrderBy(o => !o.activeInHierarchy).ToArray();
        GameObject go = scene.FirstOrDefault(o => o.name == names[0])
            ?? scene.FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<Button>() != null && o.GetComponentInChildren<Text>()?.text == names[0]);
        foreach (string name in names.Skip(1))
            go = go == null ? null : scene.FirstOrDefault(o => o.name == name && IsBelow(o.transform, go.transform));
        if (go == null) throw new ArgumentException("nothing is named " + path);
        return go;
    }

    static bool IsBelow(Transform t, Transform parent)
    {
        // The walk starts at the parent, so an object never counts as below itself.
        for (t = t.parent; t != null; t = t.parent)
            if (t == parent) return true;
        return false;
    }

    // What a UI button does: calls the method on the object itself, else on the first of its components that has it.
    static void Press(string name, string method, string arg)
    {
        GameObject go = Find(name);
        int count = arg == null ? 0 : 1;
        // The GameObject is tried before its components. So a GameObject method such as SetActive
        // wins over a component method with the same name and parameter count.
        foreach (object target in new object[] { go }.Concat(go.GetComponents<Component>()))
        {
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
            if (m == null) continue;
            // The word is converted to the parameter's type. For example, press Sound SetActive
            // false turns false into the bool false.
            object[] args = count == 0 ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            // An exception inside the called method goes to standard error, and the command still
            // counts as done; only a method that can't be found reaches Execute.
            try { m.Invoke(m.IsStatic ? null : target, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
            return;
        }
        throw new ArgumentException(name + " has no " + method + " taking " + count + " argument" + (count == 1 ? "" : "s"));
    }

    /// <summary>
    /// Rounds to two places, then adds 0.0 so that a rounded -0 prints as 0. So -0.001 prints 0 and
    /// 1.23456 prints 1.23.
    /// </summary>
    static string Num(float v) { return (Math.Round(v, 2) + 0.0).ToString(CultureInfo.InvariantCulture); }

    // A colour by the name it has in the effects object, where it has one.
    static string ColourName(Color c)
    {
        Effects fx = UnityEngine.Object.FindObjectOfType<Effects>();
        // Compares exactly against each Color field of the scene's Effects and returns the first
        // equal field's name. Any other colour falls back to Color.ToString.
        FieldInfo f = typeof(Effects).GetFields().FirstOrDefault(x => x.FieldType == typeof(Color) && ((Color)x.GetValue(fx)).Equals(c));
        return f != null ? f.Name : c.ToString();
    }

    // Whether a closed panel holds it, and so it is off the screen.
    static bool Hidden(Component c)
    {
        for (Transform t = c.transform; t != null; t = t.parent)
            if (t.GetComponent<EMOpenCloseMotion>() is EMOpenCloseMotion p && !p.isOpen && p != c) return true;
        return false;
    }

    // The screen, a line a thing.
    public void Show()
    {
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != "" && !Hidden(t)))
            Console.WriteLine("text " + t.name + ": " + t.text.Replace("\n", " "));
        foreach (EMOpenCloseMotion p in UnityEngine.Object.FindObjectsOfType<EMOpenCloseMotion>().Where(p => p.isOpen && !Hidden(p)))
            Console.WriteLine("panel " + p.name + " open");
        foreach (Image i in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => !Hidden(i)))
            Console.WriteLine("image " + i.name + ": " + (i.sprite == null ? "none" : i.sprite.name) + " fill " + Num(i.fillAmount));
        // Buttons are listed whatever panel holds them; only those whose normal colour equals
        // default(Color) are skipped.
        foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>().Where(b => !b.colors.normalColor.Equals(default(Color))))
            Console.WriteLine("button " + b.GetComponentInChildren<Text>()?.text + ": " + b.colors.normalColor);
        GameObject map = GameObject.FindGameObjectWithTag("Map");
        if (map != null)
        {
            // Unity names instantiated copies with a (Clone) suffix, and stripping it prints the
            // template's name. Only the direct children of the map are listed as parts.
            Console.WriteLine("map " + map.name.Replace("(Clone)", ""));
            foreach (Transform part in map.transform)
            {
                SpriteRenderer r = part.GetComponent<SpriteRenderer>();
                Animator a = part.GetComponent<Animator>();
                // The colour, a nonzero z angle and the Animator's Ended flag are each appended
                // only when present, so a bare part prints just its name and rounded position.
                Console.WriteLine("part " + part.name.Replace("(Clone)", "") + " (" + Num(part.position.x) + ", " + Num(part.position.y) + ")"
                    + (r != null ? " " + ColourName(r.color) : "")
                    + (part.localEulerAngles.z != 0 ? " angle " + Num(part.localEulerAngles.z) : "")
                    + (a != null && a.GetBool("Ended") ? " gone" : ""));
            }
        }
        PivotRod rod = UnityEngine.Object.FindObjectOfType<PivotRod>();
        // The printed speed is RotateSpeed times SpeedMult; for example, RotateSpeed 180 with a
        // multiplier of 1 prints 180.
        if (rod != null && rod.CurrentPivot != null)
            Console.WriteLine("rod pivot (" + Num(rod.CurrentPivot.position.x) + ", " + Num(rod.CurrentPivot.position.y) + ") direction " + rod.Direction
                + " speed " + Num(rod.RotateSpeed * rod.SpeedMult) + (rod.GetComponent<SpriteRenderer>().enabled ? "" : " hidden"));
    }
}
