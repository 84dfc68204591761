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
        // Weapon counts hits on layers 0, 13 and 14 (Default, Ground, Walls) as ground hits.
        string[] layers = new string[32];
        new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "Player", "PlayerHead", "Enemy", "EnemyHead", "PlayerMelee", "Ground", "Walls", "EnemyMelee", "GroundOnly" }.CopyTo(layers, 0);
        PlayerLoop.layerNames = layers;
        // The layer-collision matrix: GroundOnly (16) meets only Default, Ground and Walls; every other pair meets.
        const int groundOnly = 16, ground = 1 << 0 | 1 << 13 | 1 << 14;
        int[] masks = new int[32];
        for (int i = 0; i < 32; i++)
            masks[i] = (ground & 1 << i) != 0 ? ~0 : ~(1 << groundOnly);
        masks[groundOnly] = ground;
        PlayerLoop.layerCollisionMasks = masks;

        Application.bundleIdentifier = BundleId;
        Screen.SetResolution(1280, 720, true);

        PlayerLoop.BuildAssets(BuildAssets);
        PlayerLoop.RegisterScene(0, "Splash", BuildSplash);
        PlayerLoop.RegisterScene(1, "Game", BuildGame);
    }

    static void BuildSplash()
    {
        MakeCamera();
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

    static GameObject MakeCamera()
    {
        var go = Child(null, "Main Camera", new Vector3(0, 0, -10), typeof(Camera));
        go.tag = "MainCamera";
        var cam = go.GetComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 5;
        return go;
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

    /// <summary>Sets a private [SerializeField] field, as the inspector would.</summary>
    static void SetPrivate(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
