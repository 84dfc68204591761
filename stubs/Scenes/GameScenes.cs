// Stands in for the project's settings (layers, tags, player settings), its build list and the splash scene (scene 0).
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static partial class GameScenes
{
    public const string BundleId = "com.example.flailfighters";

    /// <summary>Layer table, player settings, Resources prefabs and the build list [0 Splash, 1 Game].</summary>
    public static void Install()
    {
        string[] layers = new string[32];
        string[] named = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Player", "PlayerHead", "Enemy", "EnemyHead", "PlayerMelee", "Ground", "Walls", "EnemyMelee", "GroundOnly" };
        for (int i = 0; i < layers.Length; i++)
            layers[i] = i < named.Length ? named[i] : "";
        PlayerLoop.layerNames = layers;

        Application.bundleIdentifier = BundleId;
        Screen.SetResolution(1280, 720, true);

        PlayerLoop.BuildAssets(BuildAssets);
        PlayerLoop.RegisterScene(0, "Splash", BuildSplash);
        PlayerLoop.RegisterScene(1, "Game", BuildGame);
    }

    static void BuildSplash()
    {
        MakeCamera(0);
        var splash = Child(null, "Splash", typeof(Loading));
        splash.GetComponent<Loading>().splashScreen = SpriteObj(splash.transform, "splash_sprite", Art("splash", 1280, 720));
        Child(null, "SmartLoc", typeof(SmartLoc));
        Child(null, "AdsService", typeof(AdsService));
        var analytics = Child(null, "Analytics", typeof(GoogleAnalyticsV3), typeof(Analytics));
        analytics.GetComponent<Analytics>().googleAnalytics = analytics.GetComponent<GoogleAnalyticsV3>();
        var rate = Child(null, "RateUsRestController", typeof(RateUsRestController)).GetComponent<RateUsRestController>();
        string url = Environment.GetEnvironmentVariable("RATEUS_URL");
        rate.url = string.IsNullOrEmpty(url) ? "file://" + Path.Combine(AppContext.BaseDirectory, "Data", "rateus.json") : url;
        rate.appBundleId = BundleId;
    }

    // ---- small builders shared by the scene and prefab code ----

    static GameObject Child(Transform parent, string name, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        foreach (Type t in components)
            go.AddComponent(t);
        return go;
    }

    static GameObject Child(Transform parent, string name, Vector3 localPosition, params Type[] components)
    {
        var go = Child(parent, name, components);
        go.transform.localPosition = localPosition;
        return go;
    }

    static Camera MakeCamera(float orthographicSize)
    {
        var go = Child(null, "Main Camera", new Vector3(0, 0, -10), typeof(Camera));
        go.tag = "MainCamera";
        var cam = go.GetComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = orthographicSize > 0 ? orthographicSize : 5;
        return cam;
    }

    static SpriteRenderer SpriteObj(Transform parent, string name, Sprite sprite)
    {
        var r = Child(parent, name, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        r.sprite = sprite;
        return r;
    }

    /// <summary>Blank placeholder art: a named sprite of that pixel size, pivot at its centre.</summary>
    static Sprite Art(string name, int w, int h)
    {
        var tex = new Texture2D(w, h) { name = name };
        var s = Sprite.Create(tex, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 100f);
        s.name = name;
        return s;
    }

    static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
    }

    /// <summary>Sets a serialized field (private [SerializeField] ones included), as the inspector would.</summary>
    static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                f.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
