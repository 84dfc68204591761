/*
 * xUnit tests that build single game components on bare GameObjects, set their inspector fields
 * (through reflection where private), drive them with PlayerLoop frames, timed runs and touches,
 * and then check positions, callbacks, saved flags and text. Each test instance gets its own data
 * folder under the system temp path. PlayerLoop.Reset runs both when the instance is built and
 * when it is disposed. Tests that need a running game wrap it in a Game inside using.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The parts the game offers but places in no scene, set up as a scene author would.
public class PartsTests : IDisposable
{
    /// <summary>
    /// A new Guid in "N" form (32 hex digits, no dashes) is made per test instance, so each test's
    /// saved data goes to a folder of its own.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "flailtests", Guid.NewGuid().ToString("N"));

    public PartsTests()
    {
        PlayerLoop.Reset();
        // The path is set after Reset, because the restart in the first test shows the path has to
        // be set again once Reset has run.
        Application.persistentDataPath = dir;
    }

    public void Dispose() { PlayerLoop.Reset(); }

    // An inspector field (private ones too).
    static void Set(object o, string field, object value)
    {
        // GetField searches instance fields of any access level on the runtime type. A misspelt or
        // renamed field makes it return null, and the SetValue call then throws, so the test fails
        // at once instead of running with a default value.
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // The check allows a 0.001 tolerance so float rounding from layout and physics maths does
        // not fail an exact compare, and the message prints both vectors.
        Assert.True((expected - actual).magnitude < 1e-3f, expected + " expected, got " + actual);
    }

    [Fact]
    public void GameInformationResetsRunStateAndKeepsUnlocks()
    {
        // Run state is dirtied before the component exists, so the first frame after AddComponent
        // must put GameMode and the shown flag back to 0.
        GameInformation.GameMode = 2;
        GameInformation.Score = 7;
        PlayerPrefs.SetInt("RevialShowed", 1);
        new GameObject("info").AddComponent<GameInformation>();
        PlayerLoop.Frame();
        Assert.Equal(0, GameInformation.GameMode);
        Assert.Equal(0, PlayerPrefs.GetInt("RevialShowed"));
        // g_nBombInfor has to land between 1 and 14 inclusive after that first frame.
        Assert.InRange(GameInformation.g_nBombInfor, 1, 14);

        // In mode 1 a score write is mirrored into g_nScoreBomb (4). In mode 3 the same kind of
        // write leaves Score at -1 and g_nScoreBomb still at 4.
        GameInformation.GameMode = 1;
        GameInformation.Score = 4;
        Assert.Equal(4, GameInformation.g_nScoreBomb);
        GameInformation.GameMode = 3;
        GameInformation.Score = 9;
        Assert.Equal(-1, GameInformation.Score);
        Assert.Equal(4, GameInformation.g_nScoreBomb);

        // SelectedCharacter wraps over 12 slots: -1 becomes 11 and 12 becomes 0.
        GameInformation.SelectedCharacter = -1;
        Assert.Equal(11, GameInformation.SelectedCharacter);
        GameInformation.SelectedCharacter = 12;
        Assert.Equal(0, GameInformation.SelectedCharacter);

        // BoughtCharacter5 alone leaves character 6 locked. BoughtEverything unlocks 6 without
        // marking it bought, leaves index 12 locked, and makes BoughtSUVs read true even after a
        // false write.
        GameInformation.BoughtCharacter5 = true;
        Assert.False(GameInformation.IsUnlockedCharacter(6));
        GameInformation.BoughtEverything = true;
        Assert.True(GameInformation.IsUnlockedCharacter(6));
        Assert.False(GameInformation.IsBoughtCharacter(6));
        Assert.False(GameInformation.IsUnlockedCharacter(12));
        GameInformation.BoughtSUVs = false;
        Assert.True(GameInformation.BoughtSUVs);

        PlayerLoop.Reset(); // the app quits and starts again
        Application.persistentDataPath = dir;
        // Only the unlock flags must outlive the restart, read back from the same folder.
        Assert.True(GameInformation.IsBoughtCharacter(5));
        Assert.True(GameInformation.BoughtEverything);
    }

    [Fact]
    public void InterfaceUtililyMathsAndCoroutineHelpers()
    {
        // Linear remap: 5 is halfway through 0..10, so the result is 100 + 0.5 × 100 = 150.
        Assert.Equal(150f, InterfaceUtilily.Remap(5f, 0f, 10f, 100f, 200f));
        // The int overload turns the exact 1.5 into 1.
        Assert.Equal(1, InterfaceUtilily.Remap(5, 0, 10, 0, 3));
        // The three-argument form treats the first value as a fraction: 10 + 0.25 × (20 − 10) =
        // 12.5.
        Assert.Equal(12.5f, InterfaceUtilily.Remap(0.25f, 10f, 20f));
        // −390 + 720 = 330 lies in 0..360, and 190 − 360 = −170 lies in −180..180.
        Assert.Equal(330f, InterfaceUtilily.To360Angle(-390f));
        Assert.Equal(-170f, InterfaceUtilily.To180Angle(190f));
        Assert.Equal(10f, InterfaceUtilily.ToAngle(100f, 45f));
        // The other leg of a right triangle: √(5² − 3²) = 4.
        Assert.Equal(4f, InterfaceUtilily.CathetusLenght(5f, 3f));
        // The target sits straight above (1,1), so the angle is 90 degrees, compared to three
        // decimals.
        Assert.Equal(90f, InterfaceUtilily.EulerToTarget(Vector2.one, new Vector2(1, 3)), 3);
        // 3725 s is 1 h 2 min 5 s. Hours appear only when not zero, and 45 s gives "0:45" with a
        // single minute digit.
        Assert.Equal(new[] { "01:02:05", "02:05", "0:45" }, new[] { 3725, 125, 45 }.Select(InterfaceUtilily.SecondsTo_hh_mm_ss));
        // The expected strings are built with ToString("0.0") so the decimal mark follows the
        // current culture. Zero gives an empty string and small values stay whole.
        Assert.Equal(new[] { 2.5f.ToString("0.0") + "M", 1.5f.ToString("0.0") + "K", "", "42" }, new[] { 2500000f, 1500f, 0f, 42f }.Select(InterfaceUtilily.NormalizeFloat));
        // Taking the colour out of pure red leaves 0.299, the red weight of the usual luminance
        // sum, in the green channel.
        Color grey = InterfaceUtilily.TransformHSV(new Color(1, 0, 0, 1), 0, 0, 1);
        Assert.Equal(0.299f, grey.g, 3);
        // The fixed step follows the time scale (0.5 gives 0.01), and the scale is set back to 1
        // before the coroutine checks.
        InterfaceUtilily.SetTimeScale(0.5f);
        Assert.Equal(0.01f, Time.fixedDeltaTime, 5);
        InterfaceUtilily.SetTimeScale(1f);

        // The items are left inactive and still take part in the nearest and farthest search. They
        // sit at x = 5, 1 and 3.
        var items = new[] { 5f, 1f, 3f }.Select(x =>
        {
            var go = new GameObject("item" + x);
            go.SetActive(false);
            go.transform.position = new Vector3(x, 0, 0);
            return go.AddComponent<ViewPortPosition>();
        }).ToList();
        Transform origin = new GameObject("origin").transform;
        // From the origin at zero, item1 at distance 1 is the nearest and item5 at distance 5 the
        // farthest.
        Assert.Equal("item1", InterfaceUtilily.ClosestItem(items, origin).name);
        Assert.Equal("item5", InterfaceUtilily.FarestItem(items, origin).name);
        // A filter that rejects every item gives null rather than an exception.
        Assert.Null(InterfaceUtilily.RandomItem(items, i => false));
        // Offset adds by component: (1+3, 2+4, 1+0).
        Assert.Equal(new Vector3(4, 6, 1), InterfaceUtilily.Offset(new Vector3(1, 2, 1), new Vector3(3, 4, 0)));
        // The box sits at the origin with default size, so (50,50) hits nothing, and at zero only
        // the filter decides the result.
        new GameObject("box").AddComponent<BoxCollider2D>();
        Assert.Null(InterfaceUtilily.OverlapFirstPoint<BoxCollider2D>(new Vector3(50, 50, 0)));
        Assert.Null(InterfaceUtilily.OverlapPoint<BoxCollider2D>(Vector3.zero, c => false));
        Assert.NotNull(InterfaceUtilily.OverlapPoint<BoxCollider2D>(Vector3.zero, c => true));

        // The coroutine helpers run on a live component, so one is added to a GameObject.
        var ui = new GameObject("ui").AddComponent<InterfaceUtilily>();
        float moved = -1;
        int steps = 0;
        bool counted = false, delayed = false, framed = false;
        var ticks = new List<int>();
        // The value moves from 0 toward 2 at one unit per scaled second, so it is about 1 after
        // the 1 s run.
        ui.MoveTowards(0f, 2f, v => moved = v, 1f);
        // The step repeats while the condition holds, stopping when steps reaches 3, and then the
        // done callback runs.
        ui.RunCoroutine(() => steps++, () => steps < 3, () => counted = true);
        // The tick and finish callbacks both append to ticks, so the list should read 3, 2, 1, 0.
        // Most of the countdown happens while time scale is 0, which shows it counts real time.
        ui.StartTimer(ticks.Add, 3, ticks.Add);
        // The callback is deferred to the next frame, so it is false before Frame and true after.
        ui.WaitForFrame(() => framed = true);
        Assert.False(framed);
        PlayerLoop.Frame();
        Assert.True(framed);
        PlayerLoop.Run(1f);
        Assert.InRange(moved, 0.95f, 1.05f);
        Assert.Equal(3, steps);
        Assert.True(counted);
        Time.timeScale = 0; // realtime waits go on, scaled moves stop
        // The delay counts real time, so its 0.5 s passes inside the 2.5 s run even with time
        // scale 0.
        ui.DelayFunction(() => delayed = true, 0.5f);
        PlayerLoop.Run(2.5f);
        Assert.True(delayed);
        Assert.InRange(moved, 0.95f, 1.05f);
        Assert.Equal(new[] { 3, 2, 1, 0 }, ticks);
        Time.timeScale = 1;
        // With time back at 1 the move resumes and ends exactly on 2, without passing the target.
        PlayerLoop.Run(1.2f);
        Assert.Equal(2f, moved);
    }

    [Fact]
    public void FlipMirrorsHingeLimitsAndCameraMovesToItsTarget()
    {
        var arm = new GameObject("arm");
        HingeJoint2D hinge = arm.AddComponent<HingeJoint2D>();
        hinge.useLimits = true;
        hinge.limits = new JointAngleLimits2D { min = -10, max = 40 };
        // Flipping across Vector2.right negates and swaps the limits, turning −10..40 into
        // −40..10, so min stays below max.
        arm.AddComponent<Flippable>().Flip(Vector2.right);
        Assert.Equal((-40f, 10f), (hinge.limits.min, hinge.limits.max));

        var camObject = new GameObject("camera") { tag = "MainCamera" };
        camObject.AddComponent<Camera>().orthographic = true;
        CameraMovement movement = camObject.AddComponent<CameraMovement>();
        // One frame runs first so the camera components have started before SetTarget is called.
        PlayerLoop.Frame();
        // SetTarget moves the camera at once, with no frame needed, and its z ends at 0 rather
        // than the target's 5.
        movement.SetTarget(new Vector3(2, 3, 5));
        Assert.Equal(new Vector3(2, 3, 0), camObject.transform.position);
    }

    [Fact]
    public void JSONArrayKeepsOrderAndAppendsWritesOutOfRange()
    {
        var arr = (JSONArray)JSONNode.Parse("[1, \"two\", [true]]");
        Assert.Equal(3, arr.Count);
        Assert.Equal("two", arr[1].Value);
        Assert.True(arr[2][0].AsBool);
        // Reading past the end gives a node that compares equal to null through the node type's
        // own ==. It does not grow the array: the count later still matches only the writes.
        Assert.True(arr[7] == null);

        // Index 9 is past Count 3, so the value is appended at 3. A string key on an array appends
        // at 4, index 0 replaces in place, and the read-then-write on arr[8] appends a new object
        // at 5.
        arr[9] = new JSONData("four");
        arr["key"] = new JSONData("five");
        arr[0] = new JSONData("one");
        arr[8]["k"] = new JSONData("v");
        // The two empty strings are the nested [true] array and the new object, whose Value is
        // empty.
        Assert.Equal(new[] { "one", "two", "", "four", "five", "" }, arr.Childs.Select(n => n.Value));
        Assert.Equal("v", arr[5]["k"].Value);

        // Removing out of range returns null and changes nothing. Remove(1) returns the removed
        // node and shifts the rest down.
        Assert.Null(arr.Remove(12));
        Assert.Equal("two", arr.Remove(1).Value);
        Assert.Equal("[ \"one\", [ true ], \"four\", \"five\", {\"k\":\"v\"} ]", arr.ToString());
        // The indented output parses back to the same compact text.
        Assert.Equal(arr.ToString(), JSONNode.Parse(arr.ToString("  ")).ToString());

        var stream = new MemoryStream();
        arr.Serialize(new BinaryWriter(stream));
        byte[] bytes = stream.ToArray();
        // BinaryWriter writes a tag byte and then the child count as a little-endian Int32 at
        // offset 1: 5 after the removal.
        Assert.Equal((byte)JSONBinaryTag.Array, bytes[0]);
        Assert.Equal(5, BitConverter.ToInt32(bytes, 1));
    }

    [Fact]
    public void WUILayoutPinsElementsAndRoutesTouches()
    {
        var camObject = new GameObject("camera") { tag = "MainCamera" };
        Camera cam = camObject.AddComponent<Camera>();
        cam.orthographic = true;
        var root = new GameObject("wui");
        // The root stays inactive until the private elements list is filled, so the layout first
        // runs with the list in place.
        root.SetActive(false);
        // 128 px at 100 px per unit makes each sprite 1.28 units wide, half of that being 0.64.
        Sprite sprite = Sprite.Create(new Texture2D(128, 128), new Rect(0, 0, 128, 128), new Vector2(0.5f, 0.5f), 100);
        Func<string, TextAnchor, WUIElement> element = (name, anchor) =>
        {
            var go = new GameObject(name);
            go.transform.SetParent(root.transform);
            go.AddComponent<SpriteRenderer>().sprite = sprite;
            go.AddComponent<BoxCollider2D>().size = new Vector2(1.28f, 1.28f);
            var e = go.AddComponent<WUIElement>();
            e.anchor = anchor;
            e.offset = new Vector2(0.1f, 0.2f);
            return e;
        };
        WUIElement arrow = element("arrowRight", TextAnchor.UpperRight), corner = element("corner", TextAnchor.LowerLeft);
        WUIElement top = element("top", TextAnchor.UpperCenter);
        // The top element keeps the x of 0.7 it was given; only its y is pinned.
        top.transform.localPosition = new Vector3(0.7f, 0, 0);
        Transform wheel = new GameObject("shit").transform;
        wheel.SetParent(root.transform);
        Set(root.AddComponent<WUILayout>(), "elements", new List<WUIElement> { arrow, corner, top });
        root.SetActive(true);

        // The expected half width assumes orthographic size 5 and a 1280×720 screen: 5 × 1280 /
        // 720 ≈ 8.889.
        float halfW = 5f * 1280 / 720;
        // UpperRight gives x = halfW − (0.64 + 0.1) and y = 5 − (0.64 + 0.2) = 4.16. The LowerLeft
        // corner mirrors both.
        Near(new Vector3(halfW - 0.74f, 4.16f, 0), arrow.transform.localPosition);
        Near(new Vector3(-halfW + 0.74f, -4.16f, 0), corner.transform.localPosition);
        Near(new Vector3(0.7f, 4.16f, 0), top.transform.localPosition);

        int downs = 0, ups = 0;
        arrow.onPointerDown.AddListener(() => downs++);
        arrow.onPointerUp.AddListener(() => ups++);
        // The touch goes to the screen point of the arrow's world position, so it lands on its
        // collider.
        Vector2 at = cam.WorldToScreenPoint(arrow.transform.position);
        PlayerLoop.Touch(at, TouchPhase.Began);
        PlayerLoop.Frame();
        // Held for 0.5 s, the arrow turns the "shit" child about 50 degrees.
        PlayerLoop.Run(0.5f);
        Assert.Equal(1, downs);
        Assert.InRange(wheel.eulerAngles.z, 48f, 54f); // held: 100 degrees a second
        PlayerLoop.Touch(at, TouchPhase.Ended);
        // After release, a touch on an empty centre point presses nothing, and the transform stops
        // turning.
        PlayerLoop.Touch(new Vector2(640, 360), TouchPhase.Began); // nothing there
        PlayerLoop.Frame();
        float z = wheel.eulerAngles.z;
        PlayerLoop.Run(0.3f);
        Assert.Equal((1, 1), (downs, ups));
        Assert.Equal(z, wheel.eulerAngles.z);

        // The layout follows a size change within one frame: 4 − 0.84 = 3.16.
        cam.orthographicSize = 4;
        PlayerLoop.Frame();
        Assert.Equal(3.16f, arrow.transform.localPosition.y, 3);
    }

    [Fact]
    public void CurveAnimationPlaysItsCurveInRealTime()
    {
        var go = new GameObject("curve");
        // The object stays inactive so curve and speed are set before the component starts.
        go.SetActive(false);
        var anim = go.AddComponent<CurveAnimation>();
        // The curve is a straight line from 0 to 1 over one unit of its time axis. At speed 0.5 it
        // should take 2 s, and with time scale 0 it can only finish if it runs on real time.
        Set(anim, "curve", new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1)));
        Set(anim, "speed", 0.5f);
        go.SetActive(true);
        Time.timeScale = 0;
        var seen = new List<float>();
        int finished = 0;
        anim.StartAnimation(seen.Add, () => finished++);
        PlayerLoop.Run(1f);
        // Halfway through, after 1 s, the value is about 0.5.
        Assert.InRange(anim.Value, 0.45f, 0.55f);
        Assert.Equal(0, finished);
        // By 2.2 s the finish callback has run once, the last value is exactly 1, and no value
        // ever fell below an earlier one.
        PlayerLoop.Run(1.2f);
        Assert.Equal(1, finished);
        Assert.Equal(1f, seen.Last());
        Assert.Equal(seen.OrderBy(v => v), seen);
        int count = seen.Count;
        // After finishing, no more values are reported.
        PlayerLoop.Run(0.2f);
        Assert.Equal(count, seen.Count);
        // A second run without a finish callback still calls the earlier one, which raises
        // finished to 2.
        anim.StartAnimation(v => { }); // keeps the finish callback
        PlayerLoop.Run(2.2f);
        Assert.Equal(2, finished);
    }

    [Fact]
    public void FpsMeterShowsTheAverageEachInterval()
    {
        var go = new GameObject("fps");
        go.AddComponent<FpsMeter>();
        Text text = go.GetComponent<Text>();
        // With time scale 0 the meter still counts real frames, and the first frame already shows
        // about 60.
        Time.timeScale = 0;
        PlayerLoop.Frame();
        Assert.InRange(float.Parse(text.text), 59.9f, 60.1f);
        text.text = "-";
        // The text is not rewritten within 0.4 s but has been by 0.6 s, so the update interval
        // lies between the two.
        PlayerLoop.Run(0.4f);
        Assert.Equal("-", text.text);
        PlayerLoop.Run(0.2f);
        Assert.InRange(FpsMeter.fps, 59.9f, 60.1f);
        Assert.Equal(FpsMeter.fps.ToString(), text.text);
    }

    [Fact]
    public void PositionSaverAndPositionDataRestorePoses()
    {
        var parent = new GameObject("parent");
        // The parent offset makes world and local poses differ: local (1,2,3) is world (2,2,3).
        parent.transform.position = new Vector3(1, 0, 0);
        var go = new GameObject("part");
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(1, 2, 3);
        go.transform.localEulerAngles = new Vector3(0, 0, 30);
        var body = go.AddComponent<Rigidbody2D>();
        var saver = go.AddComponent<PositionSaver>();
        // Init runs before the saves so the saver knows about the Rigidbody2D.
        saver.Init();
        saver.SaveWorld();
        saver.SaveLocal();
        // These velocities carry the body away during the 0.5 s run.
        body.velocity = new Vector2(3, 0);
        body.angularVelocity = 90;
        PlayerLoop.Run(0.5f);
        // RestoreWorld puts back the world pose and also zeroes linear and angular velocity.
        saver.RestoreWorld();
        Near(new Vector3(2, 2, 3), go.transform.position);
        Assert.Equal(30f, go.transform.eulerAngles.z, 2);
        Assert.Equal((Vector2.zero, 0f), (body.velocity, body.angularVelocity));
        // RestoreLocal reapplies the local pose under the moved parent, so x = 5 + 1 = 6.
        parent.transform.position = new Vector3(5, 0, 0);
        saver.RestoreLocal();
        Near(new Vector3(6, 2, 3), go.transform.position);

        // Without a Rigidbody2D, resetRigidbody is false and the world restore still returns the
        // object to zero.
        var lone = new GameObject("lone").AddComponent<PositionSaver>();
        lone.Init();
        Assert.False(lone.resetRigidbody);
        lone.SaveWorld();
        lone.transform.position = Vector3.one;
        lone.RestoreWorld();
        Near(Vector3.zero, lone.transform.position);

        // Each record restores the local pose (1,2,3) at 30 degrees, except PositionData2, which
        // yields z 0. Each record zeroes only its own body's velocities.
        PositionData flat = new PositionData2(go.transform);
        PositionData body2d = new Rigidbody2DPosition(body, go.transform);
        var rigid = go.AddComponent<Rigidbody>();
        PositionData body3d = new RigidbodyPosition(rigid, go.transform);
        foreach (PositionData data in new[] { flat, body2d, body3d })
        {
            go.transform.localPosition = new Vector3(9, 9, 9);
            go.transform.localEulerAngles = new Vector3(0, 0, 80);
            body.velocity = Vector2.one;
            rigid.velocity = rigid.angularVelocity = Vector3.one;
            data.Restore();
            Near(new Vector3(1, 2, data == flat ? 0 : 3), go.transform.localPosition);
            Assert.Equal(30f, go.transform.localEulerAngles.z, 2);
        }
        Assert.Equal(Vector2.one, body.velocity); // the last restore was the 3D body's
        Near(Vector3.zero, rigid.velocity);
        Near(Vector3.zero, rigid.angularVelocity);
        // Restoring the 2D record zeroes the 2D velocity that the 3D restore left alone.
        body2d.Restore();
        Assert.Equal(Vector2.zero, body.velocity);
    }

    [Fact]
    public void SwapShowsTheReviewButtonWhenTheServerAllows()
    {
        using (var game = new Game())
        {
            // The Popup-tagged object must be gone one frame after DestroyObj.
            var popup = new GameObject("popup") { tag = "Popup" };
            var go = new GameObject("swap");
            // Swap is added while inactive so both buttons are assigned before it starts.
            go.SetActive(false);
            var swap = go.AddComponent<Swap>();
            swap.button1 = new GameObject("rate_later").AddComponent<Image>();
            swap.button2 = new GameObject("rate").AddComponent<Image>();
            go.SetActive(true);
            // After a frame, sharedIns returns this instance, and with the server allowing it,
            // rate is shown while rate_later is hidden.
            PlayerLoop.Frame();
            Assert.Same(swap, Swap.sharedIns());
            Assert.Equal((false, true), (swap.button1.gameObject.activeSelf, swap.button2.gameObject.activeSelf));
            // Buttononclick swaps which of the two buttons is shown.
            swap.Buttononclick();
            Assert.Equal((true, false), (swap.button1.gameObject.activeSelf, swap.button2.gameObject.activeSelf));
            // Offline, Swapping hides rate again even after it was shown by hand.
            PlayerLoop.networkReachable = false;
            swap.button2.gameObject.SetActive(true);
            swap.Swapping();
            Assert.Equal((true, false), (swap.button1.gameObject.activeSelf, swap.button2.gameObject.activeSelf));
            swap.DestroyObj();
            PlayerLoop.Frame();
            // For a destroyed Unity object, == null is true.
            Assert.True(popup == null);
            game.NoExceptions();
        }
    }

    [Fact]
    public void ContinueMenuButtonsCallTheGame()
    {
        using (var game = new Game())
        {
            // The menu and its two named buttons are built under UI so Click can reach them by
            // path.
            var go = new GameObject("ContinueMenu", typeof(RectTransform));
            go.transform.SetParent(PlayerLoop.Find("UI").transform);
            foreach (string name in new[] { "video_button", "iap_button" })
            {
                var button = new GameObject(name, typeof(RectTransform), typeof(Image), typeof(Button));
                button.transform.SetParent(go.transform);
            }
            var menu = go.AddComponent<ContinueMenu>();
            // The menu starts hidden, and a click on a hidden button returns false.
            menu.Init();
            Assert.True(menu.hidden);
            Assert.False(PlayerLoop.Click("UI/ContinueMenu/video_button"));
            // After Show(false) clicks go through, and each button logs its own call on the game.
            menu.Show(false);
            Assert.True(PlayerLoop.Click("UI/ContinueMenu/video_button"));
            Assert.True(game.Logged("ShowRewardedVideo"));
            Assert.True(PlayerLoop.Click("UI/ContinueMenu/iap_button"));
            Assert.True(game.Logged("Buy10Lifes"));
        }
    }

    [Fact]
    public void GameEventRaisesListenersInOrder()
    {
        // Raising with no listeners is allowed. Listeners run in the order added, removal is by
        // delegate, and RemoveAllListeners(null) clears them all, giving 1, 2, 2.
        var e = new GameEvent();
        var calls = new List<int>();
        e.RaiseEvent();
        Action first = () => calls.Add(1), second = () => calls.Add(2);
        e.AddListener(first);
        e.AddListener(second);
        e.RaiseEvent();
        e.RemoveListener(first);
        e.RaiseEvent();
        e.RemoveAllListeners(null);
        e.RaiseEvent();
        Assert.Equal(new[] { 1, 2, 2 }, calls);
    }
}
