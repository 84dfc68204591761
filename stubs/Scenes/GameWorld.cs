// Stands in for the game scene (scene 1): camera, GameManager object, Database, arena (EnviromentManager); the UI is in GameUI.cs.
using UnityEngine;

public static partial class GameScenes
{
    static void BuildGame()
    {
        MakeCamera().AddComponent<CameraMovement>();

        var gm = Child(null, "GameManager", typeof(Purchaser), typeof(ParticleManager), typeof(SoundManager));
        var particles = gm.GetComponent<ParticleManager>();
        particles.stars = Effect(gm.transform, "stars");
        particles.spark = Effect(gm.transform, "spark");
        Sounds(gm.GetComponent<SoundManager>());
        var manager = gm.AddComponent<GameManager>();
        manager.playerSpot = Child(gm.transform, "playerSpot").transform;
        manager.enemySpot = Child(gm.transform, "enemySpot").transform;

        var db = Child(null, "Database", typeof(Database)).GetComponent<Database>();
        db.weaponChain = chainPrefab;
        db.playerBehaviour = playerProfile;
        db.enemyBehaviours = enemyProfiles;

        Arena();
        BuildUI();
    }

    static ParticleManager.Effect Effect(Transform parent, string name)
    {
        var effect = new ParticleManager.Effect();
        SetPrivate(effect, "particleSystem", Child(parent, name, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
        return effect;
    }

    static void Sounds(SoundManager s)
    {
        s.menuTheme = Clip("menu_theme", 60);
        s.endlessTheme = Clip("endless_theme", 60);
        s.tournamentTheme = Clip("tournament_theme", 60);
        s.crowd = Clip("crowd", 20);
        s.win = Clip("win", 2);
        s.loose = Clip("lose", 2);
        s.gameOver = Clip("game_over", 2);
        s.clickSound = Clip("click", 0.1f);
        s.beepSound = Clip("beep", 0.3f);
        s.fleshHit = new[] { Clip("flesh_hit_0", 0.4f), Clip("flesh_hit_1", 0.4f), Clip("flesh_hit_2", 0.4f) };
        s.flailSwing = new[] { Clip("flail_swing_0", 0.5f), Clip("flail_swing_1", 0.5f), Clip("flail_swing_2", 0.5f) };
    }

    /// <summary>The arena: background quad, walls with their pusher Animators, ground, two crowds, three backgrounds.</summary>
    static void Arena()
    {
        // At the fighters' height (their spots are at viewport y 0.38 of a 10-high view): Init puts the walls at the
        // arena's y, and a fighter's pusher only fires within 0.6 of its wall. The background stays centred on the view.
        var env = Child(null, "Enviroment", new Vector3(0, -1.2f, 0), typeof(EnviromentManager)).GetComponent<EnviromentManager>();
        var bg = Child(env.transform, "BG", new Vector3(0, 1.2f, 10), typeof(MeshRenderer));
        bg.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture")) { name = "background" };
        foreach (string side in new[] { "wallLeft", "wallRight" })
        {
            var wall = Child(env.transform, side, typeof(BoxCollider2D));
            wall.layer = LayerMask.NameToLayer("Walls");
            wall.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 20f);
            var pusher = Child(wall.transform, "pusher", typeof(SpriteRenderer), typeof(Animator));
            pusher.GetComponent<SpriteRenderer>().sprite = Art("pusher", 60, 120);
        }
        var ground = Child(env.transform, "ground", typeof(BoxCollider2D));
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.GetComponent<BoxCollider2D>().size = new Vector2(40f, 0.5f);
        SpriteObj(env.transform, "crowdLeft", Art("crowd_left", 400, 200));
        SpriteObj(env.transform, "crowdRight", Art("crowd_right", 400, 200));
        env.leftCrown = new EnviromentManager.Crowd { crowdMaxScale = 1.08f };
        env.rightCrowd = new EnviromentManager.Crowd { crowdMaxScale = 1.08f };
        string[] names = { "arena_day", "arena_night", "arena_castle" };
        env.backgrounds = new EnviromentManager.Background[names.Length];
        for (int i = 0; i < names.Length; i++)
            env.backgrounds[i] = new EnviromentManager.Background {
                texture = new Texture2D(1280, 720) { name = names[i] },
                croudLeftPos = new Vector3(0.15f, 0.3f + 0.02f * i, 0),
                croudRightPos = new Vector3(0.85f, 0.3f + 0.02f * i, 0)
            };
    }
}
