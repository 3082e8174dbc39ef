using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a Unity scene file would hold, built in code: objects, their children and the fields of
/// their scripts as the editor would have assigned them.
/// </summary>
public static class Compose
{
    /// <summary>A new object under parent (or at the root), active, at a local position.</summary>
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A new object holding one component of type T.</summary>
    public static T With<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>Sets a field of a script by name, private [SerializeField] ones included.</summary>
    public static void Set(object target, string field, object value)
    {
        Type type = target.GetType();
        while (type != null)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
            type = type.BaseType;
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>A blank placeholder for art the scripts only hold or show.</summary>
    public static Sprite Art(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>An Image with a blank placeholder sprite named as its object.</summary>
    public static Image Picture(string name, GameObject parent, float x = 0, float y = 0)
    {
        Image image = Obj(name, parent, x, y).AddComponent<Image>();
        image.sprite = Art(name);
        return image;
    }

    public static Text Label(string name, GameObject parent, string text, float x = 0, float y = 0)
    {
        Text label = Obj(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }
}
