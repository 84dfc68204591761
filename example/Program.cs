// The host: starts the player at scene 0 and plays typed commands, one a line, from standard input.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using ZALTANO;

public static class Program
{
    /// <summary>
    /// Printed for any command word that Run does not match, and for a hit line with fewer than
    /// three arguments after it.
    /// </summary>
    const string Usage = "commands: click|down|up PATH, key NAME, wait SECONDS, hit player|enemy TARGET SPEED, pause, resume, net on|off, show, quit";

    public static void Main()
    {
        // The data folder comes from the environment. When the variable is unset or empty, Start
        // leaves Application.persistentDataPath as it is.
        Start(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH"));
        string line;
        // Reading stops at end of input as well as on quit, and either way control reaches the
        // final Reset.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are dropped before the echo, so they leave
            // nothing in the output.
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            // Each command is echoed with a > prefix, so the lines it prints can be matched to it.
            Console.WriteLine("> " + line);
            if (line == "quit")
                break;
            // An exception from a command, such as float.Parse failing on a bad number, is printed
            // as its type and message, and the loop goes on with the next line.
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("(" + e.GetType().Name + ": " + e.Message + ")"); }
        }
        PlayerLoop.Reset(); // the player quits: Unity writes PlayerPrefs to disk on quit
    }

    // Starts the player at scene 0, with PlayerPrefs in dir (or the default folder) and, if given, the network
    // state set before the boot (Awake fetches ads and the rate-us reply).
    public static void Start(string dir, bool? net = null)
    {
        // The reset runs before the folder and network state are set, so an earlier run has ended
        // before these settings apply to the boot below.
        PlayerLoop.Reset();
        if (!string.IsNullOrEmpty(dir))
            Application.persistentDataPath = dir;
        // Only a given value is written. With null, Start leaves networkReachable untouched.
        if (net.HasValue)
            PlayerLoop.networkReachable = net.Value;
        // The scenes are installed before Boot(0) loads the first of them.
        GameScenes.Install();
        PlayerLoop.Boot(0);
    }

    public static void Run(string line)
    {
        // Empty entries are removed, so repeated spaces do not shift argument positions. Main
        // passes only non-blank lines, so a[0] exists there.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Most commands read only this second word; words after it are ignored by every command
        // except hit.
        string arg = a.Length > 1 ? a[1] : null;
        switch (a[0])
        {
            case "click":
                // Without a path the command does nothing and prints nothing. A false result from
                // PlayerLoop is reported.
                if (arg != null && !PlayerLoop.Click(arg))
                    Console.WriteLine("(not clickable: " + arg + ")");
                break;
            case "down":
                if (arg != null && !PlayerLoop.PointerDown(arg))
                    Console.WriteLine("(no pointer handler: " + arg + ")");
                break;
            case "up":
                if (arg != null && !PlayerLoop.PointerUp(arg))
                    Console.WriteLine("(no pointer handler: " + arg + ")");
                break;
            case "key":
                KeyCode key;
                // Names match KeyCode members ignoring case, so key escape gives KeyCode.Escape. A
                // missing name makes TryParse fail, and it is reported as unknown.
                if (Enum.TryParse(arg, true, out key))
                    PlayerLoop.Key(key);
                else
                    Console.WriteLine("(unknown key: " + arg + ")");
                break;
            case "wait":
                // With no number, wait runs for 0 seconds. The invariant culture makes 0.5 parse
                // the same under any machine locale.
                PlayerLoop.Run(float.Parse(arg ?? "0", CultureInfo.InvariantCulture));
                break;
            case "hit":
                if (a.Length < 4) goto default;
                Hit(a[1], a[2], float.Parse(a[3], CultureInfo.InvariantCulture));
                break;
            case "pause":
                PlayerLoop.ApplicationPause(true);
                break;
            case "resume":
                PlayerLoop.ApplicationPause(false);
                break;
            case "net":
                // Any argument other than exactly on, including none, turns the network off.
                PlayerLoop.networkReachable = arg == "on";
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
    }

    // The physics stand-in computes no contacts: report that this fighter's flail struck TARGET.
    static void Hit(string side, string target, float speed)
    {
        GameManager gm = GameManager.Instance;
        // The side must be exactly player or enemy. Anything else, or no GameManager, leaves
        // fighter null and leads to the no-fighter message.
        Fighter fighter = !gm ? null : side == "player" ? gm.player : side == "enemy" ? gm.enemy : null;
        // The struck fighter is the opposite one of the fighter that swings.
        Fighter other = !fighter ? null : fighter == gm.player ? gm.enemy : gm.player;
        if (!fighter || !fighter.weapon)
        {
            Console.WriteLine("(no fighter with a flail: " + side + ")");
            return;
        }
        Collider2D flail = fighter.weapon.GetComponent<Collider2D>();
        // The target is looked for first among the other fighter's colliders. Only when none
        // matches is it found by name anywhere, so a hit can land on an object that belongs to
        // neither fighter.
        Collider2D part = other ? FindPart(other.transform, target) : null;
        if (!part)
        {
            GameObject go = PlayerLoop.Find(target);
            part = go ? go.GetComponent<Collider2D>() : null;
        }
        if (!flail || !part)
        {
            Console.WriteLine("(nothing to hit: " + target + ")");
            return;
        }
        Vector2 from = flail.transform.position, to = part.transform.position;
        // For example, a flail at (0,0) and a part at (3,4) give dir (0.6,0.8), so the velocity
        // passed is speed times that.
        Vector2 dir = (to - from).normalized;
        // When flail and part share a position, normalized gives zero. The player's swing then
        // goes right and the enemy's goes left.
        if (dir == Vector2.zero)
            dir = Vector2.right * (side == "player" ? 1 : -1);
        // The part's position is passed as the contact point, and -dir, the reverse of the hit
        // direction, as the last vector.
        PlayerLoop.Contact(flail, part, dir * speed, to, -dir);
    }

    // An active descendant of that name with a collider; a ragdoll part first (the avatar tree has the same names).
    static Collider2D FindPart(Transform root, string name)
    {
        Collider2D found = null;
        foreach (Collider2D c in root.GetComponentsInChildren<Collider2D>())
        {
            // Names are compared with (Clone) stripped, so an instantiated part matches its plain
            // name.
            if (Clean(c.name) != name || !c.gameObject.activeInHierarchy)
                continue;
            // A match carrying a BodyPart wins at once. Otherwise the first plain match in
            // hierarchy order is kept as the fallback.
            if (c.GetComponent<BodyPart>())
                return c;
            if (!found)
                found = c;
        }
        return found;
    }

    public static string Show()
    {
        // The readout is built in sections: visible UI panels first, then the fighters, score and
        // coins, then the banner state.
        var sb = new StringBuilder();
        GameObject ui = PlayerLoop.Find("UI");
        if (ui && ui.activeInHierarchy)
        {
            var own = new StringBuilder();
            for (int i = 0; i < ui.transform.childCount; i++)
            {
                Transform panel = ui.transform.GetChild(i);
                if (!Visible(panel, ui.transform))
                    continue;
                // A visible child of the UI root with no children but a Graphic is not treated as
                // a panel. It is collected in own and printed last under [UI].
                if (panel.childCount == 0 && panel.GetComponent<Graphic>())
                {
                    Describe(panel, ui.transform, own);
                    continue;
                }
                sb.AppendLine("[" + Clean(panel.name) + "]");
                // GetComponentsInChildren includes the panel itself, so it is skipped here. Each
                // visible descendant gets a path relative to the UI root.
                foreach (Transform t in panel.GetComponentsInChildren<Transform>())
                    if (t != panel && Visible(t, ui.transform))
                        Describe(t, ui.transform, sb);
            }
            if (own.Length > 0)
                sb.Append("[UI]\n").Append(own);
        }
        GameManager gm = GameManager.Instance;
        if (gm)
        {
            FighterLine(sb, "player", gm.player);
            FighterLine(sb, "enemy", gm.enemy);
            sb.AppendLine("score: " + gm.currentEndlessScore);
            // The coins line appears only once save data is loaded.
            if (gm.data != null)
                sb.AppendLine("coins: " + gm.coins);
        }
        sb.AppendLine("banner: " + (Heyzap.HZBannerAd.showing ? "shown" : "hidden"));
        return sb.ToString();
    }

    static void Describe(Transform t, Transform ui, StringBuilder sb)
    {
        // Every button is listed, even one whose graphic is invisible, because the Seen test comes
        // after the button line.
        string path = Path(t, ui);
        Button button = t.GetComponent<Button>();
        if (button) // [sprite]: art the game put on it in place of the scene's own
            sb.AppendLine("  button " + path + (button.interactable ? "" : " (disabled)")
                + (button.image && button.image.sprite && button.image.sprite.name != Clean(t.name) ? " [" + button.image.sprite.name + "]" : ""));
        Graphic g = t.GetComponent<Graphic>();
        if (!g || !Seen(g))
            return;
        Text text = g as Text;
        if (text)
        {
            // Empty texts are left out, and line breaks become spaces so each text stays on one
            // output line.
            if (!string.IsNullOrEmpty(text.text))
                sb.AppendLine("  " + path + ": \"" + text.text.Replace("\n", " ") + "\"");
        }
        else if (t.parent == ui)
            sb.AppendLine("  " + path + " (alpha " + (g.canvasRenderer.GetAlpha() * g.color.a).ToString("0.00", CultureInfo.InvariantCulture) + ")");
    }

    static void FighterLine(StringBuilder sb, string side, Fighter f)
    {
        if (!f || !f.gameObject.activeInHierarchy)
            return;
        float x;
        // If reading f.position throws a NullReferenceException, the transform's x is used
        // instead.
        try { x = f.position.x; } catch (NullReferenceException) { x = f.transform.position.x; }
        sb.AppendLine(side + ": " + Clean(f.name) + ", flail " + (f.weapon ? Clean(f.weapon.name) : "none")
            + ", x " + x.ToString("0.00", CultureInfo.InvariantCulture) + ", " + (f.dead ? "dead" : "alive"));
    }

    static bool Seen(Graphic g)
    {
        // A graphic counts as seen only if it is active and neither its renderer alpha nor its
        // color alpha is zero.
        return g.gameObject.activeInHierarchy && g.canvasRenderer.GetAlpha() > 0 && g.color.a > 0;
    }

    // Active, not hidden by a ZALTANOComponent, not scaled to nothing, up to the UI root.
    static bool Visible(Transform t, Transform ui)
    {
        if (!t.gameObject.activeInHierarchy)
            return false;
        // The walk goes from t up to, but not including, the UI root. For a transform outside that
        // tree, it ends when the parent runs out.
        for (; t && t != ui; t = t.parent)
        {
            ZALTANOComponent z = t.GetComponent<ZALTANOComponent>();
            // A single hidden ZALTANOComponent, or a zero x or y scale, on any ancestor hides the
            // whole branch below it.
            if ((z && z.hidden) || t.localScale.x == 0 || t.localScale.y == 0)
                return false;
        }
        return true;
    }

    static string Path(Transform t, Transform ui)
    {
        string path = Clean(t.name);
        // The path is built from the leaf upward, so a title under a menu panel gives menu/title.
        // The UI root's own name is never part of it.
        for (t = t.parent; t && t != ui; t = t.parent)
            path = Clean(t.name) + "/" + path;
        return path;
    }

    static string Clean(string name)
    {
        // Unity appends (Clone) to instantiated objects' names. Removing it lets them match the
        // scene names and command arguments.
        return name.Replace("(Clone)", "");
    }
}
