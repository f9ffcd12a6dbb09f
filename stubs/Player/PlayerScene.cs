// The host's part (stand-in for the Unity player): the first scene and the levels the code loads, each
// only its root object with its script(s), made by type name from the Game assembly; object lookup by
// hierarchy path and the screen listing the commands use.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class PlayerScene
{
    /// <summary>The scene Unity opens first: the UI root (NGUI's UIRoot) with NGUI_Main and Starter, and the managers
    /// under it that NGUI_Main uses at once (UITableHelper in Awake, DlgMgr in Start).</summary>
    public const string FirstLevel = "Main";

    /// <summary>Level name -> its objects in the order they wake, each named after its first script
    /// ("A+B": one object with scripts A and B). The last is the level's root; the others go under it.</summary>
    public static readonly Dictionary<string, string[]> Levels = new Dictionary<string, string[]>
    {
        { "Main", new string[] { "UITableHelper", "DlgMgr", "UIRoot+NGUI_Main+Starter" } },
        { "NGUIPage_Login", new string[] { "NGUI_PageController_Login" } },
        { "NGUIPage_Town", new string[] { "NGUI_PageController_Town" } },
        { "NGUIPage_AnotherTown", new string[] { "NGUI_PageController_AnotherTown" } },
        { "NGUIPage_Dungeon", new string[] { "NGUI_PageController_Dungeon" } },
        { "bg_ma_ms01", new string[] { "ElpisBaseLoad" } },
    };

    private static Assembly ms_GameAssembly;
    private static bool ms_Hooked;

    public static Assembly GameAssembly
    {
        get
        {
            if (ms_GameAssembly == null)
            {
                ms_GameAssembly = Assembly.Load("Game");
            }
            return ms_GameAssembly;
        }
    }

    /// <summary>Opens the first scene; the levels the code loads later come in through PlayerLoop.LevelLoaded.</summary>
    public static void Start()
    {
        if (!ms_Hooked)
        {
            PlayerLoop.LevelLoaded += OnLevelLoaded;
            ms_Hooked = true;
        }
        Application.LoadLevel(FirstLevel);
    }

    private static void OnLevelLoaded(string name, bool additive)
    {
        string[] objects;
        if (!Levels.TryGetValue(name, out objects))
        {
            Debug.Log("Player: level " + name + " has no root script here");
            return;
        }
        GameObject[] made = new GameObject[objects.Length];
        for (int i = 0; i < objects.Length; i++)
        {
            string[] scripts = objects[i].Split('+');
            made[i] = new GameObject(scripts[0]);
            foreach (string typeName in scripts)
            {
                Type type = FindType(typeName);
                if (type == null || !typeof(Component).IsAssignableFrom(type))
                {
                    Debug.LogError("Player: level " + name + ": no script " + typeName);
                    continue;
                }
                made[i].AddComponent(type);
            }
        }
        GameObject root = made[objects.Length - 1];
        for (int i = 0; i < objects.Length - 1; i++)
        {
            made[i].transform.parent = root.transform;
        }
    }

    /// <summary>A script type by name: the Game assembly's, else NGUI's or Unity's.</summary>
    private static Type FindType(string typeName)
    {
        Type type = GameAssembly.GetType(typeName);
        if (type != null)
        {
            return type;
        }
        foreach (Assembly assembly in new Assembly[] { typeof(UICamera).Assembly, typeof(GameObject).Assembly })
        {
            type = assembly.GetType(typeName);
            if (type != null)
            {
                return type;
            }
        }
        return null;
    }

    /// <summary>The object at the hierarchy path (root/child/...), active or not.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Trim('/').Split(new char[] { '/' }, 2);
        foreach (GameObject root in PlayerLoop.RootObjects())
        {
            if (root.name != parts[0])
            {
                continue;
            }
            if (parts.Length == 1)
            {
                return root;
            }
            Transform t = root.transform.Find(parts[1]);
            if (t != null)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    public static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return path;
    }

    /// <summary>The active objects, one path a line, each with its label's text.</summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject go in PlayerLoop.SceneObjects())
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            sb.Append(PathOf(go));
            UILabel label = go.GetComponent<UILabel>();
            if (label != null)
            {
                sb.Append(" \"").Append(label.text).Append('"');
            }
            sb.Append('\n');
        }
        return sb.ToString();
    }

    /// <summary>Runs one command line (tap, type, screen, frames); returns what it prints.</summary>
    public static string Execute(string line, Action<int> runFrames)
    {
        string[] words = line.Trim().Split(new char[] { ' ' }, 2);
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "":
                return string.Empty;
            case "screen":
                return Screen();
            case "frames":
                int n;
                if (!int.TryParse(arg, out n))
                {
                    return "frames N\n";
                }
                runFrames(n);
                return string.Empty;
            case "tap":
            {
                // tap <path> <function>: a tap on the button the prefab would have wired there (its
                // UIButtonMessage calls the function on the object); prefabs are not written.
                string[] pathFunction = arg.Split(new char[] { ' ' }, 2);
                GameObject go = Find(pathFunction[0]);
                if (go == null)
                {
                    return "no object " + pathFunction[0] + "\n";
                }
                if (!UICamera.Tap(go))
                {
                    return pathFunction[0] + " can't be touched\n";
                }
                if (pathFunction.Length > 1)
                {
                    go.SendMessage(pathFunction[1].Trim(), go, SendMessageOptions.DontRequireReceiver);
                }
                return string.Empty;
            }
            case "type":
            {
                string[] pathText = arg.Split(new char[] { ' ' }, 2);
                GameObject go = Find(pathText[0]);
                if (go == null)
                {
                    return "no object " + pathText[0] + "\n";
                }
                if (!UICamera.IsTouchable(go))
                {
                    return pathText[0] + " can't be touched\n";
                }
                string text = pathText.Length > 1 ? pathText[1] : string.Empty;
                return UICamera.Type(go, text) ? string.Empty : pathText[0] + " takes no text\n";
            }
            default:
                return "commands: tap <path> [function], type <path> <text>, screen, frames N, quit\n";
        }
    }
}
