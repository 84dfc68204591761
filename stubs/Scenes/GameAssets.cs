// Stands in for the project's prefabs and assets: Resources/Fighters, Resources/Weapons, the flail chain and the AI profiles.
using System.Collections.Generic;
using UnityEngine;

public static partial class GameScenes
{
    static readonly string[] FighterNames = { "Viking", "Knight", "Samurai", "Pirate", "Barbarian", "Ninja",
        "Gladiator", "Spartan", "Cowboy", "Monk", "Wrestler", "Robot" };
    static readonly string[] FlailNames = { "IronBall", "MorningStar", "SpikedBall", "Anchor", "Skull", "Hammer",
        "Bone", "WreckingBall", "Star", "Bell", "Anvil", "Egg" };

    // name, parent part, local x, y, z rotation, width, height (world units)
    static readonly (string name, string parent, float x, float y, float rot, float w, float h)[] Parts = {
        ("body", null, 0f, 0f, 0f, 0.7f, 1.1f),
        ("head", "body", 0f, 0.85f, 0f, 0.6f, 0.6f),
        ("upper_arm_l", "body", -0.3f, 0.25f, -30f, 0.2f, 0.5f),
        ("lower_arm_l", "upper_arm_l", -0.5f, -0.1f, -15f, 0.18f, 0.45f),
        ("upper_arm_r", "body", 0.3f, 0.25f, 45f, 0.2f, 0.5f),
        ("lower_arm_r", "upper_arm_r", 0.6f, 0.05f, 80f, 0.18f, 0.45f),
        ("upper_leg_l", "body", -0.18f, -0.8f, 0f, 0.24f, 0.55f),
        ("lower_leg_l", "upper_leg_l", -0.18f, -1.35f, 0f, 0.22f, 0.55f),
        ("upper_leg_r", "body", 0.18f, -0.8f, 0f, 0.24f, 0.55f),
        ("lower_leg_r", "upper_leg_r", 0.18f, -1.35f, 0f, 0.22f, 0.55f),
    };

    static GameObject chainPrefab;
    static EnemyBehaviour playerProfile;
    static List<EnemyBehaviour> enemyProfiles;

    static void BuildAssets()
    {
        playerProfile = Profile("PlayerBehaviour", 0, 0f, EnemyBehaviour.Mood.Normal, 0.5f, 0.5f, 10f, 5f, 1.6f, 0.3f);
        enemyProfiles = new List<EnemyBehaviour> {
            Profile("Enemy_0_Rookie", 0, 0f, EnemyBehaviour.Mood.Passive, 0.8f, 0.9f, 6f, 3f, 1.2f, 0.5f),
            Profile("Enemy_1_Fighter", 1, 0.5f, EnemyBehaviour.Mood.Normal, 0.6f, 0.7f, 8f, 4f, 1.4f, 0.4f),
            Profile("Enemy_2_Veteran", 2, 1f, EnemyBehaviour.Mood.Agressive, 0.5f, 0.5f, 10f, 5f, 1.6f, 0.3f),
            Profile("Enemy_3_Champion", 3, 1.5f, EnemyBehaviour.Mood.Agressive, 0.4f, 0.35f, 13f, 7f, 1.8f, 0.2f),
        };

        chainPrefab = Chain();
        for (int i = 0; i < 12; i++)
        {
            string id = i.ToString("00");
            Resources.Register("Fighters/fighter_" + id, FighterPrefab("fighter_" + id + "_" + FighterNames[i]));
            Resources.Register("Weapons/flail_" + id, FlailPrefab("flail_" + id + "_" + FlailNames[i]));
        }
    }

    static EnemyBehaviour Profile(string name, int difficulty, float level, EnemyBehaviour.Mood mood, float attackTime,
        float prepareTime, float hitSpeed, float prepareSpeed, float defence, float variation)
    {
        var b = ScriptableObject.CreateInstance<EnemyBehaviour>();
        b.name = name;
        b.difficulty = difficulty;
        b.level = level;
        b.mood = mood;
        b.attackTime = attackTime;
        b.prepareTime = prepareTime;
        b.hitSpeed = hitSpeed;
        b.prepareSpeed = prepareSpeed;
        b.defenceDistance = defence;
        b.attackDistanceVaritation = variation;
        return b;
    }

    /// <summary>A ragdoll: flat parts (Rigidbody2D, collider, hinge to its parent part) and an "avatar" twin under an Animator.</summary>
    static GameObject FighterPrefab(string name)
    {
        var root = Child(null, name, typeof(Flipper));
        var parts = new Dictionary<string, Transform>();
        var avatar = Child(root.transform, "avatar", typeof(Animator)).transform;
        foreach (var p in Parts)
        {
            var pos = new Vector3(p.x, p.y, 0);
            var rot = Quaternion.Euler(0, 0, p.rot);
            Transform a = Child(avatar, p.name, pos).transform;
            a.localRotation = rot;

            bool head = p.name == "head";
            var go = Child(root.transform, p.name, pos, typeof(SpriteRenderer), typeof(Rigidbody2D),
                head ? typeof(CircleCollider2D) : typeof(BoxCollider2D));
            go.transform.localRotation = rot;
            go.layer = LayerMask.NameToLayer(head ? "PlayerHead" : "Player");
            if (head)
                go.tag = "Player";
            go.GetComponent<SpriteRenderer>().sprite = Art(name + "_" + p.name, (int)(p.w * 100), (int)(p.h * 100));
            go.GetComponent<Rigidbody2D>().mass = p.parent == null ? 3f : 0.5f;
            if (head)
                go.GetComponent<CircleCollider2D>().radius = p.w / 2;
            else
                go.GetComponent<BoxCollider2D>().size = new Vector2(p.w, p.h);
            if (p.parent != null)
                Hinge(go, parts[p.parent].gameObject, new Vector2(0, p.h / 2), head ? 20f : 60f);
            go.AddComponent<Flippable>();
            go.AddComponent<PositionSaver>();
            var part = go.AddComponent<FighterPart>();
            part.gainConstant = 40f;
            part.inertia = p.parent == null ? 1f : 0.2f;
            part.relaxOnKill = true;
            part.relaxedLimitMin = -120f;
            part.relaxedLimitMax = 120f;
            if (head)
            {
                var face = go.AddComponent<Face>();
                face.neutral = go.GetComponent<SpriteRenderer>().sprite;
                face.knockedDown = Art(name + "_head_knocked", 60, 60);
            }
            parts[p.name] = go.transform;
        }
        Child(parts["lower_arm_r"], "weaponPos", new Vector3(0, -0.25f, 0));

        var f = root.AddComponent<Fighter>();
        f.icon = Art(name + "_icon", 256, 256);
        f.faceIcon = Art(name + "_face", 128, 128);
        f.enemyBehaviour = enemyProfiles[0];
        return root;
    }

    /// <summary>Hinges a part to its parent at the part's local point anchor, with limits of +-limit degrees (none if 0).</summary>
    static void Hinge(GameObject go, GameObject parent, Vector2 anchor, float limit)
    {
        var hinge = go.AddComponent<HingeJoint2D>();
        hinge.connectedBody = parent.GetComponent<Rigidbody2D>();
        hinge.autoConfigureConnectedAnchor = false;
        hinge.anchor = anchor;
        hinge.connectedAnchor = parent.transform.InverseTransformPoint(go.transform.TransformPoint(anchor));
        if (limit > 0)
        {
            hinge.useLimits = true;
            hinge.limits = new JointAngleLimits2D { min = -limit, max = limit };
        }
    }

    /// <summary>The chain hung from a fighter's hand: handle (hinged to the hand at run time), link, last, weaponPos.</summary>
    static GameObject Chain()
    {
        var root = Child(null, "chain", typeof(Flippable));
        GameObject previous = null;
        string[] links = { "handle", "link", "last" };
        for (int i = 0; i < links.Length; i++)
        {
            var go = Child(root.transform, links[i], new Vector3(0, -0.2f * i, 0), typeof(SpriteRenderer), typeof(Rigidbody2D));
            go.GetComponent<SpriteRenderer>().sprite = Art("chain_link", 10, 20);
            go.GetComponent<Rigidbody2D>().mass = 0.2f;
            if (previous != null)
                Hinge(go, previous, new Vector2(0, 0.1f), 0);
            else
                go.AddComponent<HingeJoint2D>();
            go.AddComponent<Flippable>();
            go.AddComponent<PositionSaver>();
            previous = go;
        }
        Child(root.transform, "weaponPos", new Vector3(0, -0.6f, 0));
        return root;
    }

    /// <summary>A flail head: Weapon, body, collider, hinge (to the chain's last link at run time), sprite and trail children.</summary>
    static GameObject FlailPrefab(string name)
    {
        var go = Child(null, name, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(HingeJoint2D));
        go.GetComponent<CircleCollider2D>().radius = 0.25f;
        Sprite icon = Art(name, 64, 96);
        SpriteObj(go.transform, "sprite", icon);
        Child(go.transform, "trail", typeof(TrailRenderer));
        go.AddComponent<Weapon>().icon = icon;
        return go;
    }
}
