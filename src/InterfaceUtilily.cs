/*
 * Groups static helpers for a Unity scene around one MonoBehaviour instance that runs coroutines
 * and tracks frame rate, with a small ViewPortPosition component at the end. Awake fills the
 * shared static state: the main instance, a z=0 plane, a "cursor" object, a one-time snapshot of
 * every MeshRenderer and an optional fps label. Screen-to-world work centres on GetMouse, which
 * reads currentInput and, for perspective cameras, hits a ray against the shared plane that
 * MovePlaneZ and TouchToWorld move. The overlap queries, mouse-angle and drag helpers all build on
 * GetMouse. The coroutine and timer methods call StartCoroutine on this instance, so it has to
 * exist and be active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Purchasing;
using UnityEngine.EventSystems;

public class InterfaceUtilily : MonoBehaviour
{
	/// <summary>
	/// Public static hook for a boolean switch event; callers assign it directly.
	/// </summary>
	public static Sender<bool> onSwitchButton;

    #region Static

    /// <summary>
    /// Set in Awake and read through main; the instance-only coroutine helpers are reached through
    /// it.
    /// </summary>
    static InterfaceUtilily _main;
    /// <summary>
    /// Shared by GetMouse, TouchToWorld and MovePlaneZ, so a depth set by one call carries over to
    /// later calls of the others.
    /// </summary>
    static Plane plane;
    /// <summary>
    /// Static scratch values overwritten on each conversion; GetMouse in perspective mode reuses
    /// the last ray if currentInput matches neither case.
    /// </summary>
    static Ray ray;
    static float distance;
    static Vector3 mousePos;
    static Vector3 _standartVector3;
    /// <summary>
    /// Only used when changeTimeScale is set; otherwise Awake forces it back to 1.
    /// </summary>
    [Range(0f, 1f), SerializeField]
    float _timeScale = 1;
    [SerializeField]
    bool changeTimeScale;

	/// <summary>
	/// True in any frame where the scroll axis is non-zero, in either direction.
	/// </summary>
	public static bool scrollingWheel { get { return Input.GetAxis("Mouse ScrollWheel") != 0; } }
	/// <summary>
	/// True while the pointer is over an object handled by the current EventSystem, such as a UI
	/// element.
	/// </summary>
	public static bool onGUI { get { return EventSystem.current.IsPointerOverGameObject(); } }
    public static Transform cursorObject { get; set; }
    public RectTransform mainCanvasRect { get; set; }
    public static InterfaceUtilily main { get { return _main; } }
    public static Vector3 standartVector3 { get { return _standartVector3; } }
    public static bool clampedDrag { get; set; }
    /// <summary>
    /// Chooses whether GetMouse reads the first touch or the mouse position.
    /// </summary>
    public static InputModule currentInput { get; set; }
    public AudioClip clickSound { get; set; }

    public float timeScale
    {
        get { return _timeScale; }
        set
        {
            _timeScale = value;
        }
    }

    /// <summary>
    /// Runs before other objects use the statics, so anything calling GetMouse, UpdateSorting or
    /// the coroutine helpers relies on this Awake having already run.
    /// </summary>
    void Awake()
    {
        _standartVector3 = new Vector3(1, 1, 1);
        _main = GetComponent<InterfaceUtilily>();
        plane = new Plane(Vector3.forward, new Vector3(0, 0, 0));
        // Null when this object has no RectTransform.
        mainCanvasRect = GetComponent<RectTransform>();
        // Reuses a scene object named "cursor" if one exists, otherwise creates an empty one.
        cursorObject = GameObject.Find("cursor") == null ? new GameObject("cursor").transform : GameObject.Find("cursor").transform;
        // Snapshot taken once; renderers created later are not re-sorted by UpdateSorting.
        meshes = FindObjectsOfType<MeshRenderer>();
        // Looks only at direct children; with no "fps" child the counter still runs but nothing is
        // displayed.
        Transform fpsTransform = transform.FindChild("fps");
        fpsText = fpsTransform != null ? fpsTransform.GetComponent<Text>() : null;
        if (!changeTimeScale) _timeScale = 1;
        // Allocates 1024 arrays of 1024 bytes (about 1 MB), drops the reference and forces a full
        // collection before the first frame.
        var x = new object[1024];
        for (var i = 0; i < 1024; i++) x[i] = new byte[1024];
		x = null;
		GC.Collect();
    }


    /// <summary>
    /// The event is static and outlives this instance, so clearing it here drops handlers left by a
    /// destroyed scene.
    /// </summary>
    void OnDestroy()
    {
        onMouseScroll = null;
    }


    /// <summary>
    /// Uses unscaled time so the counter keeps working when timeScale is reduced or zero.
    /// </summary>
    void Update()
    {
        timeleft -= Time.unscaledDeltaTime;
        // Sums instantaneous rates, so fps is the mean of per-frame rates: frames of 0.01 s and
        // 0.03 s give (100 + 33.3) / 2 = 66.7.
        accum += 1.0f / Time.unscaledDeltaTime;
        ++frames;
		// timeleft starts at 0, so the first frame publishes a value right away; after that one
		// comes every updateInterval seconds.
		if (timeleft <= 0.0)
		{
			fps = accum / frames;
			if (fpsText)
			{
				fpsText.text = fps.ToString();
			}

			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}

		// When enabled this reapplies the inspector value each frame, overriding SetTimeScale
		// calls made elsewhere.
		if (changeTimeScale)
		{
			SetTimeScale(_timeScale);
		}
    }

    public static void PauseEditor()
	{

	}

    public static string RusEncoding(string text)
    {
		string toReturn = string.Empty;
        return toReturn;
    }

    /// <summary>
    /// Maps value linearly from [from1, to1] onto [from2, to2]: Remap(5, 0, 10, 0, 100) gives 50;
    /// values outside the input range extrapolate.
    /// </summary>
    public static float Remap(float value, float from1, float to1, float from2, float to2)
    {
        return ((value - from1) / (to1 - from1)) * (to2 - from2) + from2;
    }

    public static int Remap(int value, int from1, int to1, int from2, int to2)
    {
        // Computed in float and truncated toward zero: Remap(1, 0, 3, 0, 10) is 3.33, returned as
        // 3.
        return (int)(((float)value - (float)from1) / ((float)to1 - (float)from1) * ((float)to2 - (float)from2) + from2);
    }

    public static float Remap(float value, float from, float to)
    {
        // Treats value as a 0..1 fraction between from and to: Remap(0.25, 10, 20) gives 12.5.
        return value * (to - from) + from;
    }

    public static string ConvertLoRelativePath(string absolutepath)
    {
        // Expects a path that begins with Application.dataPath; it cuts that prefix off and puts
        // "Assets" in its place.
        return "Assets" + absolutepath.Substring(Application.dataPath.Length);
    }

    /// <summary>
    /// Rotates hue by H degrees and scales saturation by S and brightness by V with a matrix built
    /// on the 0.299/0.587/0.114 luma weights; alpha passes through.
    /// </summary>
    public static Color TransformHSV(Color input, float H, float S, float V)
    {
        // With H=0, S=1, V=1 these are 1 and 0, and each row reduces to its own channel, so the
        // colour comes back unchanged.
        float VSU = V * S * Mathf.Cos(H * Mathf.PI / 180);
        float VSW = V * S * Mathf.Sin(H * Mathf.PI / 180);
        return new Color(
            (.299f * V + .701f * VSU + .168f * VSW) * input.r
            + (.587f * V - .587f * VSU + .330f * VSW) * input.g
            + (.114f * V - .114f * VSU - .497f * VSW) * input.b,
            (.299f * V - .299f * VSU - .328f * VSW) * input.r
            + (.587f * V + .413f * VSU + .035f * VSW) * input.g
            + (.114f * V - .114f * VSU + .292f * VSW) * input.b,
            (.299f * V - .300f * VSU + 1.25f * VSW) * input.r
            + (.587f * V - .588f * VSU - 1.05f * VSW) * input.g
            + (.114f * V + .886f * VSU - .203f * VSW) * input.b,
            input.a
        );
    }

    /// <summary>
    /// Only renderers from the Awake snapshot are touched; destroyed ones are skipped by the null
    /// check.
    /// </summary>
    public static void UpdateSorting()
    {
        foreach (MeshRenderer m in meshes)
        {
            if (!m) continue;
            // Nearer z gives a higher order: z = 0.5 becomes -500, z = -2 becomes 2000, and
            // anything at 30 or beyond is put at -1000.
            if (Mathf.Abs(m.transform.position.z) < 30)
                m.sortingOrder = (int)(m.transform.position.z * -1000);
            else
                m.sortingOrder = -1000;
        }
    }

    /// <summary>
    /// Sprite pivot is in pixels, so dividing by the sprite rect gives the normalized pivot: (32,
    /// 16) in a 64x64 sprite becomes (0.5, 0.25).
    /// </summary>
    public static void ChangePivotFromSprite(Sprite sprite, RectTransform rect)
    {
        Vector2 pivot = sprite.pivot;
        pivot.x /= sprite.rect.width;
        pivot.y /= sprite.rect.height;
        rect.pivot = pivot;
    }

    /// <summary>
    /// Same normalization as ChangePivotFromSprite, but applied to both anchors so the rect is
    /// anchored at a single point.
    /// </summary>
    public static void ChangeAnchorFromSprite(Sprite sprite, RectTransform rect)
    {
        Vector2 anchor = sprite.pivot;
        anchor.x /= sprite.rect.width;
        anchor.y /= sprite.rect.height;
        rect.anchorMax = anchor;
        rect.anchorMin = anchor;
    }

    public static void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public static Color RandomColor(float a = 1)
    {
        return new Color(UnityEngine.Random.Range(0f, 1f),
                        UnityEngine.Random.Range(0f, 1f),
                        UnityEngine.Random.Range(0f, 1f),
                        a);
    }

    /// <summary>
    /// The returned z is always replaced by the argument, whichever camera mode produced the x and
    /// y.
    /// </summary>
    public static Vector3 GetMouse(float z = 0)
    {
        // A perspective camera needs a ray hit against the shared plane to get a world point; an
        // orthographic camera maps the screen point directly.
        if (!Camera.main.orthographic)
        {
            switch (currentInput)
            {
                case InputModule.Touch:
                    ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    break;
                case InputModule.Mouse:
                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    break;
            }

            // The hit depth follows the plane's current position, which MovePlaneZ or TouchToWorld
            // may have moved away from z=0.
            plane.Raycast(ray, out distance);
            mousePos = ray.GetPoint(distance);
            mousePos.z = z;
            return mousePos;
        }
        else
        {
            switch (currentInput)
            {
                case InputModule.Touch:
                    mousePos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                    mousePos.z = z;
                    return mousePos;
                case InputModule.Mouse:
                    mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    mousePos.z = z;
                    return mousePos;
                // Any input module other than Touch or Mouse gives the origin.
                default:
                    return Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Moves the shared plane to depth z before the raycast, and leaves it there for later GetMouse
    /// calls.
    /// </summary>
    public static Vector3 TouchToWorld(Vector3 position, float z = 0)
    {
        ray = Camera.main.ScreenPointToRay(position);
        MovePlaneZ(z);
        plane.Raycast(ray, out distance);
        mousePos = ray.GetPoint(distance);
        mousePos.z = z;
        return mousePos;
    }

    /// <summary>
    /// Climbs the parents up to the root: a child "Hand" under "Body" under "Player" gives
    /// "/Player/Body/Hand".
    /// </summary>
    public static string GetGameObjectPath(GameObject obj)
    {
        string path = "/" + obj.name;
        while (obj.transform.parent != null)
        {
            obj = obj.transform.parent.gameObject;
            path = "/" + obj.name + path;
        }
        return path;
    }

    public static void WriteLine(string format, object obj1)
    {
        MonoBehaviour.print(string.Format(format, obj1));
    }

    public static void WriteLine(string format, object obj1, object obj2)
    {
        MonoBehaviour.print(string.Format(format, obj1, obj2));
    }

    public static void WriteLine(string format, object obj1, object obj2, object obj3)
    {
        MonoBehaviour.print(string.Format(format, obj1, obj2, obj3));
    }

    public static void WriteLine(string format, object obj1, object obj2, object obj3, object obj4)
    {
        MonoBehaviour.print(string.Format(format, obj1, obj2, obj3, obj4));
    }

    /// <summary>
    /// Adds or subtracts whole turns: -30 gives 330, 725 gives 5.
    /// </summary>
    public static float To360Angle(float angle) // accepted any angle value and returns 0.360 angle
    {
        while (angle < 0) angle += 360;
        while (angle >= 360) angle -= 360;
        return angle;
    }

    /// <summary>
    /// Folds into [0, 90) in steps of 90: 100 gives 10, -10 gives 80.
    /// </summary>
    public static float To90Angle(float angle) // accepted any angle value and returns 0.90 angle
    {
        while (angle < 0) angle += 90;
        while (angle >= 90) angle -= 90;
        return angle;
    }

    /// <summary>
    /// Result lies in [-180, 180): 190 gives -170, 180 gives -180.
    /// </summary>
    public static float To180Angle(float angle) // accepted any angle value and returns -180.180 angle
    {
        while (angle < -180) angle += 360;
        while (angle >= 180) angle -= 360;
        return angle;
    }

    /// <summary>
    /// Folds into [-offset, offset) in steps of one offset: ToAngle(250, 100) goes 150 then 50, and
    /// ToAngle(-250, 100) gives -50. A zero offset returns the input, which would otherwise loop
    /// without end.
    /// </summary>
    public static float ToAngle(float angle, float offset)
    {
        if (offset == 0) return angle;
        while (angle < -offset) angle += offset;
        while (angle >= offset) angle -= offset;
        return angle;
    }

    /// <summary>
    /// Empty arrays give default(T); the integer Random.Range excludes its upper bound, so every
    /// index is reachable.
    /// </summary>
    public static T RandomItem<T>(T[] array)
    {
        if (array.Length == 0) return default(T);
        return array.Length > 1 ? array[UnityEngine.Random.Range(0, array.Length)] : array[0];
    }

    public static T RandomEnum<T>()
    {
        // Picks by name, so each declared name has the same chance whatever its value.
        string[] rand = Enum.GetNames(typeof(T));
        return (T)Enum.Parse(typeof(T), rand[UnityEngine.Random.Range(0, rand.Length)]);
    }

    public static T RandomItem<T>(List<T> array)
    {
        if (array.Count == 0) return default(T);
        return array.Count > 1 ? array[UnityEngine.Random.Range(0, array.Count)] : array[0];
    }

    /// <summary>
    /// A one-element array is returned without calling the filter; with more elements, only items
    /// the filter accepts are candidates, and if none pass the result is default.
    /// </summary>
    public static T RandomItem<T>(T[] array, FilterHandler<T> isMatchesFilter) where T : Component
    {
        if (array.Length == 0) return default(T);
        if (array.Length < 2) return array[0];
        List<T> list = new List<T>(array);
        var result = list.FindAll(i => isMatchesFilter(i));
        return result.Count == 0 ? default(T) : result[UnityEngine.Random.Range(0, result.Count)];
    }

    /// <summary>
    /// Same rules as the array overload: one element is returned unfiltered, and no match gives
    /// default.
    /// </summary>
    public static T RandomItem<T>(List<T> array, FilterHandler<T> isMatchesFilter) where T : Component
    {
        if (array.Count == 0) return default(T);
        if (array.Count < 2) return array[0];
        var result = array.FindAll(i => isMatchesFilter(i));
        return result.Count == 0 ? default(T) : result[UnityEngine.Random.Range(0, result.Count)];
    }

    /// <summary>
    /// Pythagoras: hypotenuse 5 and cathetus 3 give 4; a cathetus longer than the hypotenuse gives
    /// NaN.
    /// </summary>
    public static float CathetusLenght(float hypotenuse, float cathetus)
    {
        return (float)Math.Sqrt(hypotenuse * hypotenuse - cathetus * cathetus);
    }

    /// <summary>
    /// Scales the physics step with the time scale so there are still 50 steps per scaled second:
    /// scale 0.5 gives fixedDeltaTime 0.01.
    /// </summary>
    public static void SetTimeScale(float scale)
    {
        Time.timeScale = scale;
        Time.fixedDeltaTime = scale * 1 / 50f;
    }

    /// <summary>
    /// Keeps the offset between object and grab point: mouse pressed at (2,3) on an object at
    /// (5,5), mouse now at (4,3), gives (7,5). z comes from GetMouse, so it is 0.
    /// </summary>
    public static Vector3 SmoothDrag(Vector3 clickedMouse, Vector3 clickedObject)
    {
        Vector3 result = GetMouse();
        result.x = clickedObject.x + (GetMouse().x - clickedMouse.x);
        result.y = clickedObject.y + (GetMouse().y - clickedMouse.y);
        return result;
    }

    /// <summary>
    /// Same drag rule for a supplied mouse position, but z is taken from the object so it keeps its
    /// depth.
    /// </summary>
    public static Vector3 SmoothDrag(Vector3 clickedMouse, Vector3 clickedObject, Vector3 mouse)
    {
        mouse.x = clickedObject.x + (mouse.x - clickedMouse.x);
        mouse.y = clickedObject.y + (mouse.y - clickedMouse.y);
        mouse.z = clickedObject.z;
        return mouse;
    }

    public static void RemoveMouseScroll()
    {
        onMouseScroll = null;
    }

    public static bool Chance(int percent)
    {
        // Range(0,100) yields 0..99, so 0 is never true and 100 always.
        return (UnityEngine.Random.Range(0, 100) < percent);
    }

    /// <summary>
    /// Fractional percents round up in effect, because the roll is an integer: 12.3 passes on rolls
    /// 0..12, a 13% chance.
    /// </summary>
    public static bool Chance(float percent)
    {
        return (UnityEngine.Random.Range(0, 100) < percent);
    }

    /// <summary>
    /// Moves the shared plane used by GetMouse and TouchToWorld; the normal stays along +z.
    /// </summary>
    public static void MovePlaneZ(float depth)
    {
        plane.SetNormalAndPosition(Vector3.forward, new Vector3(0, 0, depth));
    }

    /// <summary>
    /// The copy is placed at the source's world position and rotation; Unity adds "(Clone)" to its
    /// name, and the second overload replaces that name.
    /// </summary>
    public static GameObject Copy(GameObject source)
    {
        return Instantiate(source, source.transform.position, source.transform.rotation);
    }

    public static GameObject Copy(GameObject source, string name)
    {
        GameObject copy = Instantiate(source, source.transform.position, source.transform.rotation);
        copy.name = name;
        return copy;
    }

    /// <summary>
    /// Returns components on the loaded prefab assets themselves, not on scene instances; prefabs
    /// without T are skipped.
    /// </summary>
    public static List<T> LoadAssetsOfType<T>(string path)
    {
        GameObject[] gmObjects = Resources.LoadAll<GameObject>(path);
        List<T> list = new List<T>();
        foreach (GameObject obj in gmObjects)
            if (obj.GetComponent<T>() != null)
                list.Add(obj.GetComponent<T>());

        return list;
    }

    /// <summary>
    /// 3725 gives "01:02:05", 125 gives "02:05", 7 gives "0:07"; the hour part is only shown from
    /// 3600 up.
    /// </summary>
    public static string SecondsTo_hh_mm_ss(int seconds)
    {
        if (seconds >= 3600)
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        else if (seconds >= 60)
            return string.Format("{0:00}:{1:00}", seconds / 60 % 60, seconds % 60);
        else
            return string.Format("0:{0:00}", seconds);
    }

    /// <summary>
    /// Instances keep the prefab name instead of "(Clone)" and are parented to a new object named
    /// after path.
    /// </summary>
    public static List<T> InstantiateAssetsOfType<T>(string path)
    {
        GameObject[] gmObjects = Resources.LoadAll<GameObject>(path);
        GameObject continer = new GameObject(path);
        List<T> list = new List<T>();
        foreach (GameObject obj in gmObjects)
        {
            if (obj.GetComponent<T>() != null)
            {
                GameObject instance = UnityEngine.Object.Instantiate(obj);
                instance.name = obj.name;
                instance.transform.SetParent(continer.transform);
                list.Add(instance.GetComponent<T>());
            }
        }
        // Deactivating the container after parenting leaves every instance inactive in the
        // hierarchy until it is moved out or the container is re-enabled.
        continer.SetActive(false);
        return list;
    }

    /// <summary>
    /// Angle in degrees from +x, counter-clockwise, of the direction from origin to target: (0,0)
    /// to (0,1) gives 90. Atan2 already returns -180..180, so normalizing only turns 180 into -180.
    /// </summary>
    public static float EulerToTarget(Vector2 origin, Vector2 target, bool normalize = false)
    {
        target.x = target.x - origin.x;
        target.y = target.y - origin.y;
        var result = Mathf.Atan2(target.y, target.x) * Mathf.Rad2Deg;
        return normalize ? To180Angle(result) : result;
    }

    /// <summary>
    /// Same angle as EulerToTarget with the current GetMouse point as the target.
    /// </summary>
    public static float EulerToMouse(Vector2 origin, bool normalize = false)
    {
        Vector3 mouse = GetMouse();
        mouse.x = mouse.x - origin.x;
        mouse.y = mouse.y - origin.y;
        var result = Mathf.Atan2(mouse.y, mouse.x) * Mathf.Rad2Deg;
        return normalize ? To180Angle(result) : result;
    }

    /// <summary>
    /// Sorts the caller's list in place by squared distance to target, so its order changes as a
    /// side effect; the nearest ends up first.
    /// </summary>
    public static T ClosestItem<T>(List<T> items, Transform target) where T : MonoBehaviour
    {
        if (items.Count == 0) return null;
        if (items.Count == 1) return items[0];
        items.Sort((p1, p2) =>
        {
            var distance1 = p1.transform.position - target.position;
            return distance1.sqrMagnitude.CompareTo((p2.transform.position - target.position).sqrMagnitude);
        });

        return items[0];
    }

    /// <summary>
    /// Uses the same ascending sort as ClosestItem, also in place, and takes the last item.
    /// </summary>
    public static T FarestItem<T>(List<T> items, Transform target) where T : MonoBehaviour
    {
        if (items.Count == 0) return null;
        if (items.Count == 1) return items[0];
        items.Sort((p1, p2) =>
        {
            var distance1 = p1.transform.position - target.position;
            return distance1.sqrMagnitude.CompareTo((p2.transform.position - target.position).sqrMagnitude);
        });

        return items[items.Count - 1];
    }

    /// <summary>
    /// Only x and y are shifted; the target's z is kept.
    /// </summary>
    public static Vector3 Offset(Vector3 targetPosition, Vector3 offset)
    {
        targetPosition.x += offset.x;
        targetPosition.y += offset.y;
        return targetPosition;
    }

    /// <summary>
    /// 2,500,000 gives "2.5M", 1500 gives "1.5K", 42.6 gives "43", and exactly 0 gives an empty
    /// string; M and K are written out as literal characters.
    /// </summary>
    public static string NormalizeFloat(float target)
    {
        if (target >= 1e6f)
        {
            target /= 1e6f;
            return target.ToString("0.0M");
        }
        if (target >= 1000)
        {
            target /= 1000;
            return target.ToString("0.0K");
        }
        else if (target == 0)
        {
            return string.Empty;
        }
        else
            return target.ToString("0");
    }

    /// <summary>
    /// Static, so handlers stay across instances until OnDestroy or RemoveMouseScroll clears them.
    /// </summary>
    public static event MouseScroll onMouseScroll;

    /// <summary>
    /// Physics2D.OverlapPoint returns a single collider, so if that collider lacks T the result is
    /// default even when another collider under the mouse has it.
    /// </summary>
    public static T OverlapPoint<T>()
    {
        var source = Physics2D.OverlapPoint(GetMouse());
        if (source != null)
            return source.GetComponent<T>();
        return default(T);
    }

    /// <summary>
    /// Matches only when that single collider has both the component and the tag.
    /// </summary>
    public static T OverlapPoint<T>(string tag)
    {
        var source = Physics2D.OverlapPoint(GetMouse());
        if
            (
                source != null &&
                source.GetComponent<T>() != null &&
                source.CompareTag(tag)
            ) return source.GetComponent<T>();
        return default(T);
    }

    public static T OverlapPoint<T>(int layer)
    {
        var source = Physics2D.OverlapPoint(GetMouse());
        if
            (
                source != null &&
                source.GetComponent<T>() != null &&
                source.gameObject.layer == layer
            ) return source.GetComponent<T>();
        return default(T);
    }

    /// <summary>
    /// The condition is called only for a non-null component.
    /// </summary>
    public static T OverlapPoint<T>(CoroutineCondition<T> condition)
    {
        var source = Physics2D.OverlapPoint(GetMouse());
        if (source != null)
        {
            var result = source.GetComponent<T>();
            if (result != null && condition(result))
                return result;
        }
        return default(T);
    }

    public static T OverlapFirstPoint<T>(Vector3 pos)
    {
        var overlap = Physics2D.OverlapPoint(pos);
        var source = overlap != null ? overlap.GetComponent<T>() : default(T);
        if
            (
                source != null
            ) return source;
        return default(T);
    }

    public static T OverlapFirstPoint<T>()
    {
        var overlap = Physics2D.OverlapPoint(GetMouse());
        var source = overlap != null ? overlap.GetComponent<T>() : default(T);
        if
            (
                source != null
            ) return source;
        return default(T);
    }

    /// <summary>
    /// Unlike the mouse overloads, this one checks every collider at the point and returns the
    /// first that has T.
    /// </summary>
    public static T OverlapPoint<T>(Vector3 pos)
    {
        var overlap = Physics2D.OverlapPointAll(pos);
        foreach (var o in overlap)
        {
            var source = o.GetComponent<T>();
            if (source != null)
                return source;
        }
        return default(T);
    }

    public static T OverlapPoint<T>(Vector3 pos, CoroutineCondition<T> condition)
    {
        var overlap = Physics2D.OverlapPointAll(pos);
        foreach (var o in overlap)
        {
            var source = o.GetComponent<T>();
            if (source != null && condition(source))
                return source;
        }
        return default(T);
    }

    /// <summary>
    /// This is an iterator, so the mouse is read and the overlap query runs when enumeration
    /// starts, not when the method is called.
    /// </summary>
    public static IEnumerable<T> OverlapPointAll<T>()
    {
        var overlap = Physics2D.OverlapPointAll(GetMouse());
        foreach (var o in overlap)
        {
            var source = o.GetComponent<T>();
            if (source != null)
                yield return source;
        }
    }

    public static IEnumerable<T> OverlapPointAll<T>(CoroutineCondition<T> condition)
    {
        var overlap = Physics2D.OverlapPointAll(GetMouse());
        foreach (var o in overlap)
        {
            var source = o.GetComponent<T>();
            if (source != null && condition(source))
                yield return source;
        }
    }

    public static IEnumerable<T> OverlapPointAll<T>(Vector2 pos)
    {
        var overlap = Physics2D.OverlapPointAll(pos);
        foreach (var o in overlap)
        {
            var source = o.GetComponent<T>();
            if (source != null)
                yield return source;
        }
    }

    public static IEnumerable<T> OverlapPointAll<T>(Vector2 pos, CoroutineCondition<T> condition)
    {
        var overlap = Physics2D.OverlapPointAll(pos);
        foreach (var o in overlap)
        {
            var source = o.GetComponent<T>();
            if (source != null && condition(source))
                yield return source;
        }
    }

    /// <summary>
    /// Changes original in place and returns it. Only the first index where edited differs is
    /// handled, because of the break. Example with sum 1, original [0.5, 0.3, 0.2], edited [0.7,
    /// 0.3, 0.2]: index 0 becomes 0.7, and the 0.2 gain is split as 0.1 off each of the others,
    /// giving [0.7, 0.2, 0.1].
    /// </summary>
    public static float[] KeepSum(float sum, float[] edited, float[] original)
    {
        for (int i = 0; i < original.Length; i++)
        {
            if (edited[i] != original[i])
            {
                float reminder = edited[i] - original[i];
                original[i] += reminder;

                // The change is split evenly over the other entries; an entry smaller than its
                // share is left unchanged and its value is added to the share.
                reminder = reminder / (edited.Length - 1);
                int maxIteration = 10;
                for (int j = 0; j < original.Length; j++)
                {
                    if (j != i)
                        if (original[j] >= reminder)
                            original[j] -= reminder;
                        else
                            reminder += original[j];
                }

                reminder = Mathf.Abs(sum - FindSum(original));
                // Up to 10 correction passes spread the remaining absolute gap over the positive
                // entries whose value differs from the edited one.
                while (reminder > 0.0001f && maxIteration > 0)
                {
                    float[] filtered = Array.FindAll(original, n =>
                    {
                        return n != original[i] && n > 0;
                    });

                    reminder = reminder / (filtered.Length + 1);

                    for (int j = 0; j < filtered.Length; j++)
                    {
                        // Each filtered value is found by its first matching index in original.
                        int index = Array.FindIndex(original, n => n == filtered[j]);
                        if (original[index] >= reminder)
                            original[index] -= reminder;
                        else
                            reminder += original[index];
                    }

                    reminder = Mathf.Abs(sum - FindSum(original));
                    maxIteration--;
                }
                break;
            }
        }
        return original;
    }

    public static float FindSum(float[] numbers)
    {
        float result = 0;
        for (int i = 0; i < numbers.Length; i++)
            result += numbers[i];
        return result;
    }

    public static int FindSum(int[] numbers)
    {
        int result = 0;
        for (int i = 0; i < numbers.Length; i++)
            result += numbers[i];
        return result;
    }

    public static float FindSum(List<float> numbers)
    {
        float result = 0;
        for (int i = 0; i < numbers.Count; i++)
            result += numbers[i];
        return result;
    }

    public static int FindSum(List<int> numbers)
    {
        int result = 0;
        for (int i = 0; i < numbers.Count; i++)
            result += numbers[i];
        return result;
    }

    /// <summary>
    /// Circle is centred on GetMouse; the first collider that has T wins.
    /// </summary>
    public static T OverlapCircle<T>(float radius)
    {
        var overlap = Physics2D.OverlapCircleAll(GetMouse(), radius);
        foreach (var o in overlap)
        {
            var source = o.GetComponent<T>();
            if (source != null)
                return source;
        }
        return default(T);
    }

    public static T OverlapCircle<T>(float radius, Vector3 pos)
    {
        var overlap = Physics2D.OverlapCircleAll(pos, radius);
        foreach (var o in overlap)
        {
            var source = o.GetComponent<T>();
            if (source != null)
                return source;
        }
        return default(T);
    }

    /// <summary>
    /// Iterator like OverlapPointAll: the mouse position is read only when enumeration begins.
    /// </summary>
    public static IEnumerable<T> OverlapCircleAll<T>(float radius)
    {
        var overlap = Physics2D.OverlapCircleAll(GetMouse(), radius);
        foreach (var o in overlap)
        {
            var source = o.GetComponent<T>();
            if (source != null)
                yield return source;
        }
    }

    public static IEnumerable<T> OverlapCircleAll<T>(float radius, Vector2 pos)
    {
        var overlap = Physics2D.OverlapCircleAll(pos, radius);
        foreach (var o in overlap)
        {
            var source = o.GetComponent<T>();
            if (source != null)
                yield return source;
        }
    }

    /// <summary>
    /// GetComponentInParent also checks the target itself; every type is tested, with no early
    /// exit, and an empty array gives false.
    /// </summary>
    public static bool HasExeptionType(GameObject target, Type[] exeptions)
    {
        bool has = false;
        foreach (Type t in exeptions)
        {
            if (target.GetComponent(t) != null || target.GetComponentInParent(t) != null)
                has = true;
        }
        return has;
    }

    /// <summary>
    /// Unity keeps Ray.direction normalized, so the cross-product length is the perpendicular
    /// distance to the infinite line: origin 0, direction +x and point (3,4,0) give 4.
    /// </summary>
    public static float DistanceToLine(Ray ray, Vector3 point)
    {
        return Vector3.Cross(ray.direction, point - ray.origin).magnitude;
    }

    public static void Debug(string message)
    {

    }

    static Vector2 pressedMouse;
    static string tempString;
    static CoroutineAction tx;
    static Sender<int> ty;

    /// <summary>
    /// Meant to be called every frame. The press point is held in a static field, so all callers
    /// share it. The line is drawn with Debug.DrawLine while the button is held, and true is
    /// returned only on the release frame, with A and B filled in.
    /// </summary>
    public static bool DrawABLine(ref Vector3 A, ref Vector3 B, int button = 0)
    {

        Vector3 mouse = GetMouse();
        if (Input.GetMouseButtonDown(button))
        {
            pressedMouse = mouse;
        }
        if (Input.GetMouseButton(button))
            UnityEngine.Debug.DrawLine(pressedMouse, mouse);

        if (Input.GetMouseButtonUp(button))
        {
            A = pressedMouse;
            B = mouse;
            return true;
        }

        return false;
    }

    #endregion

    #region IEnumerator

    #region Coroutine

    /// <summary>
    /// Runs e once per frame while condition holds; the instance must be active, because the
    /// coroutine is owned by it.
    /// </summary>
    public void RunCoroutine(CoroutineAction e, CoroutineCondition condition)
    {
        StartCoroutine(Coroutine(e, condition, () => { }));
    }

    /// <summary>
    /// This overload's reach callback calls setter(to) one more time.
    /// </summary>
    public void MoveTowards(float from, float to, Sender<float> setter, float speed)
    {
        StartCoroutine(MovingTowards(from, to, setter, () => setter(to), speed));
    }

    public void MoveTowards(float from, float to, Sender<float> setter, CoroutineAction onReach, float speed)
    {
        StartCoroutine(MovingTowards(from, to, setter, onReach, speed));
    }

    public void RunCoroutine(IEnumerator corourtine)
    {
        StartCoroutine(corourtine);
    }

    public void RunCoroutine(CoroutineAction e, CoroutineCondition condition, CoroutineAction onFinish)
    {
        StartCoroutine(Coroutine(e, condition, onFinish));
    }

    private IEnumerator Coroutine(CoroutineAction e, CoroutineCondition condition, CoroutineAction onFinish)
    {
        // The condition is checked before each step; if it is false at the start, onFinish runs at
        // once inside StartCoroutine.
        while (condition())
        {
            e();
            yield return null;
        }
        onFinish();
    }

    /// <summary>
    /// Speed is in units per second of scaled time, so with timeScale 0 the value never moves.
    /// Mathf.MoveTowards clamps at to, so the exact equality test ends the loop.
    /// </summary>
    private IEnumerator MovingTowards(float from, float to, Sender<float> setter, CoroutineAction onReach, float speed)
    {
        while (from != to)
        {
            from = Mathf.MoveTowards(from, to, speed * Time.deltaTime);
            setter(from);
            yield return null;
        }
        onReach();
    }

    public void DelayFunction(CoroutineAction delayed, float time)
    {
        StartCoroutine(Delaying(delayed, time));
    }

    public void WaitForFrame(CoroutineAction delayed)
    {
        StartCoroutine(WaitingForFrame(delayed));
    }

    private IEnumerator Delaying(CoroutineAction delayed, float time)
    {
        // Real-time wait, not affected by timeScale.
        yield return new WaitForSecondsRealtime(time);
        delayed();
    }

    private IEnumerator WaitingForFrame(CoroutineAction delayed)
    {
        // Runs the callback after rendering of the current frame.
        yield return new WaitForEndOfFrame();
        delayed();
    }

    #endregion

    #region Timer

    public void StartTimer(Sender<int> onClick, int time, Sender<int> onFinish)
    {
        StartCoroutine(Timer(onClick, onFinish, time));
    }

    public void StartTimer(Sender<int> onClick, int time)
    {
        StartCoroutine(Timer(onClick, (a) => { }, time));
    }

    /// <summary>
    /// Calls e with time, time-1 … 1, roughly one real second apart, then onFinish(0): time 3 gives
    /// e(3), e(2), e(1) and onFinish(0). A start at 0 or below calls only onFinish with that value.
    /// </summary>
    private IEnumerator Timer(Sender<int> e, Sender<int> onFinish, int time)
    {
        while (time > 0)
        {
            e(time);
            yield return new WaitForSecondsRealtime(1);
            time--;
            // Adds one more frame to each tick, so ticks are slightly longer than a second.
            yield return null;
        }
        onFinish(time);
    }

    #endregion

    #endregion


    #region FPS
    /// <summary>
    /// Seconds between fps updates; also the reset value for timeleft.
    /// </summary>
    public float updateInterval = 0.5f;
    private float accum = 0;
    private int frames = 0;
    private float timeleft;
    /// <summary>
    /// Static label found in Awake; null leaves fps computed but not shown.
    /// </summary>
    private static Text fpsText;

    public static float fps
    {
        get;
        private set;
    }
    private static MeshRenderer[] meshes;
    #endregion

    private static bool switched;
}

public class ViewPortPosition : MonoBehaviour
{
    public Vector3 pos;
    void Update()
    {
        // Goes from world to screen to viewport, so x and y run from 0 at bottom-left to 1 at
        // top-right; z is the distance from the main camera in world units. It is recomputed every
        // frame.
        pos = Camera.main.ScreenToViewportPoint(Camera.main.WorldToScreenPoint(transform.position));
    }
}
