using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: registers the scenes in build order, starts with "Loading", plays the
/// hammer's swing clip, and runs the typed commands of standard input until it ends.
/// </summary>
public static class Program
{
    /// <summary>Frames the hammer's hit box stays down on the lane before the clip's CheckHit event.</summary>
    private const int SwingFrames = 3;

    /// <summary>The hammer whose swing clip is playing, so a trigger during the swing is not replayed.</summary>
    private static Hammer swingOf;

    public static void Main(string[] args)
    {
        string prefs = "playerprefs.txt";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs" && i + 1 < args.Length)
            {
                prefs = args[++i];
            }
        }
        Boot(prefs);

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    /// <summary>What Unity does at launch: the build's scenes, the saved prefs, then the first scene.</summary>
    public static void Boot(string prefs)
    {
        Host.SetPrefsFile(prefs);
        Host.AppVersion = "1.0";

        // Build order: the first three follow Navigation.LEVEL (GAMEPLAY, PURCHASE, STAT).
        Host.RegisterScene("GamePlay", GamePlayScene.Build);
        Host.RegisterScene("Purchase", PurchaseScene.Build);
        Host.RegisterScene("Stat", StatScene.Build);
        Host.RegisterScene("Loading", LoadingScene.Build);
        Host.RegisterScene("MODES", ModesScene.Build);
        Host.RegisterScene("IncentiveWheel", IncentiveWheelScene.Build);

        swingOf = null;
        Host.Triggered += OnTriggered;
        Host.LoadFirstScene("Loading");
    }

    /// <summary>Runs one typed command.</summary>
    public static void Execute(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return;
        }
        Console.WriteLine("> " + line);
        try
        {
            Run(line);
        }
        catch (Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            Console.WriteLine(e.StackTrace);
        }
    }

    private static void Run(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                float seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
                Host.Run(seconds);
                Console.WriteLine("waited " + seconds.ToString(CultureInfo.InvariantCulture) + " s");
                break;
            case "tap":
                Tap();
                Console.WriteLine("tapped");
                break;
            case "back":
                Host.KeyUp(KeyCode.Escape);
                Host.Frame();
                Console.WriteLine("back key released");
                break;
            case "click":
                if (words.Length < 3)
                {
                    Console.WriteLine("usage: click <object> <Method> [argument]");
                    break;
                }
                Click(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                break;
            case "show":
                if (words.Length == 1)
                {
                    ShowScreen();
                }
                else
                {
                    ShowObject(line.Substring(4).Trim());
                }
                break;
            default:
                Console.WriteLine("unknown command: " + words[0] + " (wait, tap, back, click, show)");
                break;
        }
    }

    /// <summary>
    /// A finger on the middle of the screen: down on one frame, up on the next. Android reports it as
    /// a touch and Unity mirrors it as mouse button 0, which is what Hammer reads.
    /// </summary>
    private static void Tap()
    {
        Vector3 position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
        Touch touch = new Touch();
        touch.fingerId = 0;
        touch.position = position;
        touch.phase = TouchPhase.Began;
        Host.MouseDown(position);
        Host.Touch(touch);
        Host.Frame();
        touch.phase = TouchPhase.Ended;
        Host.MouseUp(position);
        Host.Touch(touch);
        Host.Frame();
    }

    // ---- the hammer's swing clip -------------------------------------------------------------

    /// <summary>
    /// The hammer's Animator clip: on "isToHit" the hit box (Hammer child 1) comes down onto the lane
    /// for a few frames, the physics stand-in reports what is under it, then the clip's animation
    /// event calls CheckHit and the box goes back up.
    /// </summary>
    private static void OnTriggered(Animator animator, string trigger)
    {
        Hammer hammer = Hammer.Instance;
        if (trigger != "isToHit" || hammer == null || animator != hammer.hammerAnimator || swingOf == hammer)
        {
            return;
        }
        hammer.StartCoroutine(Swing(hammer));
    }

    private static IEnumerator Swing(Hammer hammer)
    {
        swingOf = hammer;
        Transform hitBox = hammer.transform.GetChild(1);
        hitBox.localPosition = GamePlayScene.HitBoxDown;
        for (int i = 0; i < SwingFrames; i++)
        {
            yield return null;
        }
        hammer.CheckHit();
        hitBox.localPosition = GamePlayScene.HitBoxUp;
        swingOf = null;
    }

    // ---- click -------------------------------------------------------------------------------

    /// <summary>
    /// A UI button: the public method of one of the named active object's scripts, its argument
    /// converted to the parameter's type; then one frame runs.
    /// </summary>
    private static void Click(string objectName, string methodName, string argument)
    {
        GameObject target = Find(objectName, true);
        if (target == null)
        {
            Console.WriteLine("no active object named " + objectName);
            return;
        }

        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            // Static handlers too: SocialService's ShowLeaderBoard, ShowAchievement and LogOut.
            IEnumerable<MethodInfo> methods = script.GetType()
                .GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => m.Name == methodName)
                // A string parameter takes any word, so it is tried last.
                .OrderBy(m => m.GetParameters().Any(p => p.ParameterType == typeof(string)) ? 1 : 0);
            foreach (MethodInfo method in methods)
            {
                object[] values;
                if (!TryArguments(method, argument, out values))
                {
                    continue;
                }
                string shown = argument == null ? "" : FormatValue(values[0]);
                Console.WriteLine("clicked " + target.name + ": " + script.GetType().Name + "." + method.Name + "(" + shown + ")");
                object result = method.Invoke(script, values);
                if (method.ReturnType != typeof(void))
                {
                    Console.WriteLine("returned " + FormatValue(result));
                }
                Host.Frame();
                return;
            }
        }
        Console.WriteLine("no public method " + methodName + (argument == null ? "()" : "(" + argument + ")") + " on the scripts of " + objectName);
    }

    private static bool TryArguments(MethodInfo method, string argument, out object[] values)
    {
        ParameterInfo[] parameters = method.GetParameters();
        int given = argument == null ? 0 : 1;
        values = new object[parameters.Length];
        if (parameters.Length < given)
        {
            return false;
        }
        for (int i = 0; i < parameters.Length; i++)
        {
            if (i < given)
            {
                if (!TryConvert(argument, parameters[i].ParameterType, out values[i]))
                {
                    return false;
                }
            }
            else if (parameters[i].HasDefaultValue)
            {
                values[i] = parameters[i].DefaultValue;
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    private static bool TryConvert(string text, Type type, out object value)
    {
        value = null;
        CultureInfo inv = CultureInfo.InvariantCulture;
        if (type == typeof(string))
        {
            value = text;
            return true;
        }
        if (type == typeof(int))
        {
            int i;
            if (!int.TryParse(text, NumberStyles.Integer, inv, out i)) return false;
            value = i;
            return true;
        }
        if (type == typeof(float))
        {
            float f;
            if (!float.TryParse(text, NumberStyles.Float, inv, out f)) return false;
            value = f;
            return true;
        }
        if (type == typeof(double))
        {
            double d;
            if (!double.TryParse(text, NumberStyles.Float, inv, out d)) return false;
            value = d;
            return true;
        }
        if (type == typeof(bool))
        {
            bool b;
            if (!bool.TryParse(text, out b)) return false;
            value = b;
            return true;
        }
        if (type.IsEnum)
        {
            // By exact name, so a scene name such as "GamePlay" stays a string for LoadLevel.
            string name = Enum.GetNames(type).FirstOrDefault(n => n == text);
            if (name != null)
            {
                value = Enum.Parse(type, name);
                return true;
            }
            int number;
            if (int.TryParse(text, NumberStyles.Integer, inv, out number))
            {
                value = Enum.ToObject(type, number);
                return true;
            }
            return false;
        }
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            GameObject go = Find(text, false);
            if (go == null) return false;
            if (type == typeof(GameObject))
            {
                value = go;
                return true;
            }
            if (type == typeof(Transform))
            {
                value = go.transform;
                return true;
            }
            Component component = go.GetComponent(type);
            if (component == null) return false;
            value = component;
            return true;
        }
        return false;
    }

    // ---- show --------------------------------------------------------------------------------

    /// <summary>The active scene and every visible Text, in hierarchy order.</summary>
    private static void ShowScreen()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (GameObject go in Hierarchy())
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled)
            {
                Console.WriteLine("  " + go.name + ": \"" + text.text + "\"");
            }
        }
    }

    /// <summary>An object's active state, place, scale, rotation and its scripts' public fields.</summary>
    private static void ShowObject(string name)
    {
        GameObject go = Find(name, false);
        if (go == null)
        {
            Console.WriteLine("no object named " + name);
            return;
        }
        Transform t = go.transform;
        Console.WriteLine(go.name + ": activeSelf " + go.activeSelf + ", activeInHierarchy " + go.activeInHierarchy
            + ", layer " + go.layer + ", tag " + go.tag);
        Console.WriteLine("  position " + FormatValue(t.position) + " local " + FormatValue(t.localPosition)
            + ", scale " + FormatValue(t.localScale) + ", rotation " + FormatValue(t.localEulerAngles));
        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
        {
            Console.WriteLine("  " + script.GetType().Name + (script.enabled ? "" : " (disabled)"));
            foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Console.WriteLine("    " + field.Name + " = " + FormatValue(field.GetValue(script)));
            }
        }
        // Its active children where they stand (PinManager's: the items on the lane).
        List<string> children = new List<string>();
        foreach (Transform child in t)
        {
            if (child.gameObject.activeSelf)
            {
                children.Add(child.name + " " + FormatValue(child.position));
            }
        }
        if (children.Count > 0)
        {
            Console.WriteLine("  active children: " + string.Join(", ", children));
        }
        // The engine's players (Animation, AudioSource): whether one is playing, and a sound's volume.
        foreach (Behaviour player in go.GetComponents<Behaviour>().Where(b => !(b is MonoBehaviour)))
        {
            PropertyInfo playing = player.GetType().GetProperty("isPlaying");
            if (playing != null)
            {
                Console.WriteLine("  " + player.GetType().Name + " isPlaying " + playing.GetValue(player)
                    + (player is AudioSource ? ", volume " + FormatValue(((AudioSource)player).volume) : ""));
            }
        }
    }

    private static string FormatValue(object value)
    {
        CultureInfo inv = CultureInfo.InvariantCulture;
        if (value is UnityEngine.Object)
        {
            UnityEngine.Object o = (UnityEngine.Object)value;
            return o == null ? "null" : o.name + " (" + o.GetType().Name + ")";
        }
        if (value == null)
        {
            return "null";
        }
        if (value is string)
        {
            return "\"" + value + "\"";
        }
        if (value is float)
        {
            return ((float)value).ToString("0.###", inv);
        }
        if (value is LayerMask)
        {
            return "LayerMask(" + ((LayerMask)value).value + ")";
        }
        if (value is Vector3)
        {
            Vector3 v = (Vector3)value;
            return "(" + v.x.ToString("0.00", inv) + ", " + v.y.ToString("0.00", inv) + ", " + v.z.ToString("0.00", inv) + ")";
        }
        if (value is Vector2)
        {
            Vector2 v = (Vector2)value;
            return "(" + v.x.ToString("0.00", inv) + ", " + v.y.ToString("0.00", inv) + ")";
        }
        if (value is Color)
        {
            Color c = (Color)value;
            return "RGBA(" + c.r.ToString("0.00", inv) + ", " + c.g.ToString("0.00", inv) + ", " + c.b.ToString("0.00", inv) + ", " + c.a.ToString("0.00", inv) + ")";
        }
        if (value is IEnumerable)
        {
            List<string> items = new List<string>();
            int count = 0;
            foreach (object item in (IEnumerable)value)
            {
                if (count < 8)
                {
                    items.Add(FormatValue(item));
                }
                count++;
            }
            return "[" + count + "] {" + string.Join(", ", items) + (count > 8 ? ", ..." : "") + "}";
        }
        return Convert.ToString(value, inv);
    }

    // ---- objects -----------------------------------------------------------------------------

    /// <summary>Every live object of the loaded scenes, parents before their children in order.</summary>
    private static List<GameObject> Hierarchy()
    {
        List<GameObject> list = new List<GameObject>();
        foreach (GameObject root in Host.ActiveObjects().Where(g => g.transform.parent == null).ToList())
        {
            Add(root.transform, list);
        }
        return list;
    }

    private static void Add(Transform t, List<GameObject> list)
    {
        list.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++)
        {
            Add(t.GetChild(i), list);
        }
    }

    /// <summary>The first object of that name, an active one if any (only an active one when asked).</summary>
    private static GameObject Find(string name, bool activeOnly)
    {
        List<GameObject> named = Hierarchy().Where(g => g.name == name).ToList();
        GameObject active = named.FirstOrDefault(g => g.activeInHierarchy);
        if (active != null || activeOnly)
        {
            return active;
        }
        return named.FirstOrDefault();
    }
}
