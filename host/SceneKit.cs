using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers for building scenes in code, as the scene files would hold them: objects,
/// components, inspector values, prefabs (blank art) and UI pieces.
/// </summary>
public static class SceneKit
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go;
    }

    public static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        return Obj(name, parent != null ? parent.transform : null, active);
    }

    /// <summary>A UI object: it has a RectTransform.</summary>
    public static GameObject UIObj(string name, GameObject parent, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    public static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        EngineHost.MarkPrefab(go);
        return go;
    }

    /// <summary>Sets an inspector value by name, private [SerializeField] ones too.</summary>
    public static T Set<T>(this T target, string field, object value)
    {
        EngineHost.SetField(target, field, value);
        return target;
    }

    public static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = UIObj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static Button Button(string name, GameObject parent, UnityAction onClick = null, bool active = true)
    {
        Button button = UIObj(name, parent, active).AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    public static Image Image(string name, GameObject parent)
    {
        return UIObj(name, parent).AddComponent<Image>();
    }

    /// <summary>A screen: a panel under the canvas, shown or hidden as a whole.</summary>
    public static GameObject Screen(string name, GameObject canvas, bool active)
    {
        GameObject screen = UIObj(name, canvas, active);
        screen.AddComponent<CanvasGroup>();
        return screen;
    }

    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }
}
