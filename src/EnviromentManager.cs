/*
 * Fits the arena to the main camera and animates the two crowds. Init finds child objects by name
 * and sizes them: the background quad takes the camera size, the walls go to plus and minus half
 * its x, and the ground and pushers go to viewport-derived heights. Init must run before
 * SetBackground, which writes through the renderer Init caches. SetBackground swaps the background
 * texture and moves both crowds to that background's positions. Each frame, Update steps the two
 * Crowd bob cycles in turn.
 */
using UnityEngine;

public class EnviromentManager : MonoBehaviour {

    public Transform wallRight { get; private set; }
    public Transform wallLeft { get; private set; }

    public Animator pusherRight { get; private set; }
    public Animator pusherLeft { get; private set; }

    MeshRenderer rend;

    [System.Serializable]
    public class Background
    {
        public Texture2D texture;
        /// <summary>
        /// Viewport coordinates. SetBackground converts them to world space and then replaces z
        /// with 3.
        /// </summary>
        public Vector3 croudLeftPos;
        public Vector3 croudRightPos;
    }

    [System.Serializable]
    public class Crowd
    {
        public Transform transform;

        public float crowdMoveRate = 5;
        public float crowdMoveVariation = 3;

        public float crowdMoveSpeed = 30;
        public float crowdMaxScale = 1;

        public float animationDuration = 1;

        /// <summary>
        /// Delay before the next bob. It starts at 0, so the first bob begins on the first Update
        /// that t reaches it.
        /// </summary>
        float currentRate;

        // time timer
        float t;

        float moveTime;

        Vector3 defScale;
        Vector3 targetScale;

        bool toDef;

        /// <summary>
        /// Only the y scale bobs: the target keeps the starting x and z and uses crowdMaxScale as
        /// an absolute height, not as an offset.
        /// </summary>
        public void SetUp(Transform t)
        {
            transform = t;
            defScale = t.localScale;

            targetScale = new Vector3(defScale.x, crowdMaxScale, defScale.z);
        }

        /// <summary>
        /// Lerping by Time.deltaTime * crowdMoveSpeed closes a fixed share of the gap each frame.
        /// At 60 fps with speed 30 that is half, so a y of 0.8 heading to 1 goes 0.9, 0.95 and so
        /// on, and gets within 0.001 after about eight frames.
        /// </summary>
        public void Update()
        {
            t += Time.deltaTime;
            if (t >= currentRate)
            {
                moveTime += Time.deltaTime;

                if (!toDef)
                {
                    transform.localScale = Vector3.Lerp(transform.localScale, targetScale, Time.deltaTime * crowdMoveSpeed);

                    if (transform.localScale.y >= targetScale.y - 0.001f)
                    {
                        toDef = true;
                    }
                }
                else
                {
                    // This is checked before the lerp, so the reset lands one frame after the
                    // scale gets near default. The next delay is then crowdMoveRate plus a random
                    // share of crowdMoveVariation.
                    if (transform.localScale.y <= defScale.y + 0.001f)
                    {
                        t = 0;
                        moveTime = 0;
                        toDef = false;
                        currentRate = crowdMoveRate + Random.Range(0, crowdMoveVariation);
                    }

                    transform.localScale = Vector3.Lerp(transform.localScale, defScale, Time.deltaTime * crowdMoveSpeed);
                }
            }
        }
    }

    public Background[] backgrounds;
    Background currentBG;


    public Crowd leftCrown;
    public Crowd rightCrowd;

    public void Init()
    {
        rend = transform.FindChild("BG").GetComponent<MeshRenderer>();

        var size = Camera.main.GetSize();
        rend.transform.localScale = size;

        // find walls and setup sizes + positions

        wallRight = transform.FindChild("wallRight");
        wallLeft = transform.FindChild("wallLeft");

        // The ground takes the whole first point. The pushers take only the second point's y, so
        // they keep their own x and z.
        var groundPos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.021f, 0));
           
        var pushPos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.2134259f, 0));


        transform.FindChild("ground").position = groundPos;
        wallRight.localPosition = new Vector3(size.x / 2, 0, 0);
        wallLeft.localPosition = new Vector3(-size.x / 2, 0, 0);

        pusherLeft = wallLeft.GetComponentInChildren<Animator>();
        pusherRight = wallRight.GetComponentInChildren<Animator>();

        pusherLeft.transform.position = new Vector3(pusherLeft.transform.position.x, pushPos.y, pusherLeft.transform.position.z);
        pusherRight.transform.position = new Vector3(pusherRight.transform.position.x, pushPos.y, pusherRight.transform.position.z);


        leftCrown.SetUp(transform.FindChild("crowdLeft"));
        rightCrowd.SetUp(transform.FindChild("crowdRight"));

    }

    public void SetBackground(Background bg)
    {
        currentBG = bg;

        // Writing to sharedMaterial changes the texture for every renderer that shares this
        // material.
        rend.sharedMaterial.mainTexture = currentBG.texture;

        // Each position goes from viewport to screen to world space. The z is overwritten
        // afterwards, so only x and y come from the conversion.
        Vector3 left = Camera.main.ScreenToWorldPoint(Camera.main.ViewportToScreenPoint(currentBG.croudLeftPos));
        left.z = 3;

        leftCrown.transform.position = left;


        Vector3 right = Camera.main.ScreenToWorldPoint(Camera.main.ViewportToScreenPoint(currentBG.croudRightPos));
        right.z = 3;

        rightCrowd.transform.position = right;
    }

    void Update()
    {
        leftCrown.Update();
        rightCrowd.Update();
    }

    public void SetRandomBackground()
    {
        // currentBG is null before the first call, so the first pick is always accepted.
        Background newBackground = backgrounds.Random();

        // Never picks the same background twice in a row, unless it is the only one.
        while (backgrounds.Length > 1 && currentBG == newBackground)
        {
            newBackground = backgrounds.Random();
        }

        SetBackground(newBackground);
    }
}
