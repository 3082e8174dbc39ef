using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, in this process: the static state of the game and its
/// stand-ins is put back as it was at first load, the engine forgets every object, then the
/// example composes the Loading scene.
/// </summary>
public static class Harness
{
    private static Dictionary<FieldInfo, object> statics;

    public static string Prefs;

    /// <summary>A fresh start with an empty prefs file (or the given one, for a second start).</summary>
    public static void Start(string prefsFile = null, float wait = 2f)
    {
        RestoreStatics();
        Host.Reset();
        Prefs = prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        Program.Boot(Prefs);
        Host.Run(wait);
    }

    /// <summary>Runs one typed command of the example and returns what it printed.</summary>
    public static string Command(string line)
    {
        TextWriter saved = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Program.Execute(line);
        }
        finally
        {
            Console.SetOut(saved);
        }
        return output.ToString();
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public static GameObject Obj(string name)
    {
        return GameObject.Find(name);
    }

    /// <summary>Runs frames until the condition holds; false when it never did within the time.</summary>
    public static bool Until(Func<bool> condition, float seconds = 10f)
    {
        for (float t = 0; t < seconds; t += Host.FrameStep)
        {
            if (condition())
            {
                return true;
            }
            Host.Frame();
        }
        return condition();
    }

    private static IEnumerable<Type> GameTypes()
    {
        return new[] { typeof(Manager).Assembly, typeof(LeanTween).Assembly, typeof(Program).Assembly }.SelectMany(a => a.GetTypes());
    }

    private static void RestoreStatics()
    {
        if (statics == null)
        {
            statics = new Dictionary<FieldInfo, object>();
            foreach (Type type in GameTypes().Where(t => !t.ContainsGenericParameters))
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral && !f.IsInitOnly)
                    {
                        statics[f] = Copy(f.GetValue(null));
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> pair in statics)
        {
            pair.Key.SetValue(null, Copy(pair.Value));
        }
    }

    /// <summary>Collections are copied so that a test's changes don't reach the snapshot.</summary>
    private static object Copy(object value)
    {
        if (value is ICollection && value.GetType().IsGenericType)
        {
            return Activator.CreateInstance(value.GetType(), value);
        }
        return value;
    }
}
