/*
 * Runs one fighter's frame loop and its timed attack cycle. Update rerolls an enemy's difficulty
 * once a second, pushes the fighter off its own wall, eases the hand angle and scrubs the attack
 * animation layer by it, then hands over to EnemyBehaviour.ProcessAI or
 * PlayerBehaviour.ProcessInput. The attack cycle passes through Prepare, then StartAttack after
 * prepareTime, then Attack, then FinishAttack after attackTime, each step linked by Invoke timers.
 * SetWeapon reads type, and Enemy is the default, so MakeIntoPlayer must run before SetWeapon for
 * a player's weapon to get player settings.
 */
using UnityEngine;

public class Fighter : Controller
{
    public Sprite icon;

    public Sprite faceIcon;

    public bool male = false;

    public enum Type
    {
        Enemy, Player
    }

    /// <summary>
    /// Set by ToggleArmDirection and cleared by HitGround. The enemy AI dodges while the opposing
    /// fighter has this set.
    /// </summary>
    public bool isHitting { get; set; }

    public Vector2 meleePosition {
        get {
            return weapon.body.position; } }
    public Vector2 meleeVelocity {
        get {
            return weapon.body.velocity; } }

    public Weapon weapon { get; private set; }

    public bool dead { get; private set; }
    public bool prepared { get; private set; }
    public bool preparing { get; private set; }
    public bool attacking { get; private set; }


    public Type type { get; private set; }

    public Rigidbody2D chainBody { get; private set; }
    public Transform weaponPosition { get; private set; }
    public HingeJoint2D handleHinge { get; private set; }

    public EnemyBehaviour enemyBehaviour;
    public PlayerBehaviour playerBehaviour;

    public float weaponSpriteAngle = 0;

    public float missChance = 0.3f;

    public float attackTime = 1.0f;
    public float prepareTime = 1.0f;

    public float hitSpeed = 1500;
    public float prepareSpeed = 1000;
    protected float handRotateSpeed;
    /// <summary>
    /// Target pose: 1 is raised and 0 is the end of a swing. handAngle eases toward it and is used
    /// as the normalized time of the attack clip.
    /// </summary>
    protected float currentHandAngle = 1;
    protected float handAngle = 1;

    protected Transform handAvatar;

    protected Face face;

    bool _playAttackAnim;
    public bool playAttackAnim {
        get {
            return _playAttackAnim;
        }
        // Layer 2 carries the attack animation, so it shows only while this is true.
        set {
            anim.SetLayerWeight(2, value ? 1 : 0);
            _playAttackAnim = value;
        }
    }

    protected bool pushed;

    public bool isTough;

    public float distanceToWall;

    public override void Init()
    {
        base.Init();

        weapon = GetComponentInChildren<Weapon>();

        face = GetComponentInChildren<Face>();
        face.Init();
        // Get others
        handAvatar = anim.transform.FindChild("upper_arm_r");

        var ch = transform.FindChild("chain");

        handleHinge = ch.transform.FindChild("handle").GetComponent<HingeJoint2D>();
        chainBody = ch.transform.FindChild("last").GetComponent<Rigidbody2D>();
        weaponPosition = ch.transform.FindChild("weaponPos");
    }

    public void MakeIntoEnemy()
    {
        // Starting prepared lets a fresh enemy attack without first waiting through a prepare
        // cycle.
        prepared = true;

        type = Type.Enemy;
        flipper.SetDirection(-1);
        enemyBehaviour.SetUp(this);

        foreach (var p in parts)
        {
            // After the first check moves a part to Enemy, the head check no longer matches, so
            // each part changes layer at most once.
            if (p.gameObject.layer == LayerMask.NameToLayer("Player"))
                p.gameObject.layer = LayerMask.NameToLayer("Enemy");

            if (p.gameObject.layer == LayerMask.NameToLayer("PlayerHead"))
                p.gameObject.layer = LayerMask.NameToLayer("EnemyHead");

            if (p.tag == "Player")
                p.tag = "Enemy";
        }

        SavePosition();
    }

    public void MakeIntoPlayer()
    {
        prepared = true;

        playerBehaviour.SetUp(this);
        type = Type.Player;
        flipper.SetDirection(1);
        // The player also gets an EnemyBehaviour from the database. Update never runs its AI for a
        // player, but ToggleArmDirection reads its attackTime.
        enemyBehaviour = GameManager.Instance.database.playerBehaviour;
        enemyBehaviour.SetUp(this);


        foreach (var p in parts)
        {
            if (p.gameObject.layer == LayerMask.NameToLayer("Enemy"))
                p.gameObject.layer = LayerMask.NameToLayer("Player");

            if (p.gameObject.layer == LayerMask.NameToLayer("EnemyHead"))
                p.gameObject.layer = LayerMask.NameToLayer("PlayerHead");

            if (p.tag == "Enemy")
                p.tag = "Player";
        }

        SavePosition();
    }

    public void SetDifficulty(int difficulty)
    {
        // Keeps the index inside the list. With four behaviours, 7 becomes 3 and -1 becomes 0.
        // SetUp then rerolls the behaviour's attack distance.
        difficulty = Mathf.Clamp(difficulty, 0, GameManager.Instance.database.enemyBehaviours.Count - 1);

        enemyBehaviour = GameManager.Instance.database.enemyBehaviours[difficulty];
        enemyBehaviour.SetUp(this);
    }

    void RestoreWeapon()
    {
        if (weapon)
        {
            weapon.transform.SetParent(transform);
            weapon.hinge.connectedBody = chainBody;
            weapon.Restore();
            weapon.transform.position = weaponPosition.position;
            weapon.transform.localEulerAngles = Vector3.zero;
        }
    }

    protected void Update()
    {
        if (type == Type.Enemy)
        {
            _t += Time.deltaTime;

            if (_t >= diffChangeRate)
            {
                _t = 0;
                // Outside a tournament the stage is random from 0 to 12, because the integer
                // Random.Range excludes its max.
                SetDifficulty(GetDifficulty(GameManager.Instance.isTournament ? GameManager.Instance.currentTournament.currentStage : Random.Range(0, 13)));
            }
        }


        // An enemy is measured against the right wall and the player against the left wall, the
        // wall each one backs into.
        var wall = type == Type.Enemy ? GameManager.Instance.enviroment.wallRight : GameManager.Instance.enviroment.wallLeft;

        distanceToWall = Vector2.Distance(wall.position, body.position);

        // Coming within 0.6 units of the wall while alive fires that side's pusher once. pushed
        // stays set for 0.3 seconds, during which Update forces Move toward the centre.
        if (!pushed && distanceToWall < 0.6f && !dead)
        {
            pushed = true;

            if (type == Type.Enemy)
            {
                GameManager.Instance.enviroment.pusherRight.SetTrigger("push");
            }
            else
            {
                GameManager.Instance.enviroment.pusherLeft.SetTrigger("push");
            }

            Invoke("SetNotPushed", 0.3f);
        }

        // The hand moves at handRotateSpeed units per second: hitSpeed while swinging,
        // prepareSpeed while raising. With the AI's hitSpeed of 10, a full swing from 1 to 0 takes
        // 0.1 s.
        handAngle = Mathf.MoveTowards(handAngle, currentHandAngle, Time.deltaTime * handRotateSpeed);

        if (playAttackAnim)
        {
            anim.Play("attack", 2, handAngle);
        }


        switch (type)
        {
            case Type.Enemy:
                enemyBehaviour.ProcessAI();
                break;
            case Type.Player:
                playerBehaviour.ProcessInput();
                break;
        }

        if (pushed)
        {
            // This runs after the behaviour's own movement, so while pushed it is the last Move
            // call of the frame.
            Move(type == Type.Enemy ? -2 : 2);
        }
    }

    public override void RestorePosition()
    {
        base.RestorePosition();
        RestoreWeapon();
    }

    /// <summary>
    /// Called by name through Invoke, so renaming this method silently stops the push from ever
    /// clearing.
    /// </summary>
    void SetNotPushed()
    {
        pushed = false;
    }

    /// <summary>
    /// A repeat of the current weapon does nothing. Otherwise the old weapon is hidden, and the new
    /// one is set to hit the opposing tag and put on this side's melee layer. RestoreWeapon then
    /// reattaches it to the chain.
    /// </summary>
    public void SetWeapon(Weapon newWeapon)
    {
        if (weapon != newWeapon)
        {
            if (weapon)
                weapon.gameObject.SetActive(false);
            weapon = newWeapon;
            weapon.fighter = this;

            if (type == Type.Player)
            {
                weapon.hitTag = "Enemy";
                weapon.gameObject.layer = LayerMask.NameToLayer("PlayerMelee");
                weapon.activeLayer = "PlayerMelee";
            }
            else
            {
                weapon.hitTag = "Player";
                weapon.gameObject.layer = LayerMask.NameToLayer("EnemyMelee");
                weapon.activeLayer = "EnemyMelee";
            }
            RestoreWeapon();
        }
    }

    public void Activate()
    {

        weapon.gameObject.SetActive(true);

        gameObject.SetActive(true);

        currentHandAngle = 1f;
        RestoreWeapon();

        playAttackAnim = true;
    }

    /// <summary>
    /// The first fighter to die raises its win or loss event. The second finds the other already
    /// dead and raises onDraw instead. Turning off isKinematic hands the body over to physics.
    /// </summary>
    public virtual void Kill()
    {
        handleHinge.enabled = false;

        if (type == Type.Enemy)
        {
            if (GameManager.Instance.player.dead)
                EventManager.onDraw.RaiseEvent();
            else
                EventManager.onEnemyKilled.RaiseEvent();
        }
        else
        {
            if (GameManager.Instance.enemy.dead)
                EventManager.onDraw.RaiseEvent();
            else
                EventManager.onPlayerKilled.RaiseEvent();
        }

        face.SetKnockedDownFace();

        _body.body.isKinematic = false;


        dead = true;
        // The weapon collider is passed true with probability about 1 - missChance, about 70% at
        // the default of 0.3.
        weapon.SetCollider(Random.value > missChance);
        
        foreach (FighterPart bp in parts)
        {
            bp.Kill();
        }
    }

    float _t;
    float diffChangeRate = 1;

    /// <summary>
    /// Thresholds are cumulative. For level 3, a value of 0.5 lies between 0.35 and 0.75 and
    /// returns 1. From level 5 up, 0 is never returned.
    /// </summary>
    int GetDifficulty(int level)
    {
        var value = Random.value;

        switch (level)
        {
            case 0:
                if (value < 0.1f) return 3;
                if (value < 0.3f) return 2;
                if (value < 0.4f) return 1;

                return 0;
            case 1:
                if (value < 0.15f) return 3;
                if (value < 0.3f) return 2;
                if (value < 0.5f) return 1;

                return 0;
            case 2:
                if (value < 0.15f) return 3;
                if (value < 0.3f) return 2;
                if (value < 0.7f) return 1;

                return 0;
            case 3:
                if (value < 0.18f) return 3;
                if (value < 0.35f) return 2;
                if (value < 0.75f) return 1;

                return 0;
            case 4:
                if (value < 0.20f) return 3;
                if (value < 0.40f) return 2;
                if (value < 0.80f) return 1;

                return 0;
            case 5:
                if (value < 0.30f) return 3;
                if (value < 0.45f) return 2;

                return 1;
            case 6:
                if (value < 0.35f) return 3;
                if (value < 0.50f) return 2;

                return 1;
            case 7:
                if (value < 0.40f) return 3;
                if (value < 0.55f) return 2;

                return 1;
            case 8:
                if (value < 0.45f) return 3;
                if (value < 0.60f) return 2;

                return 1;
            case 9:
                if (value < 0.50f) return 3;
                if (value < 0.75f) return 2;

                return 1;
            case 10:
                if (value < 0.65f) return 3;
                if (value < 0.85f) return 2;

                return 1;
            case 11:
                if (value < 0.70f) return 3;
                if (value < 0.9f) return 2;

                return 1;
            case 12:
                if (value < 0.8f) return 3;
                if (value < 0.9f) return 2;

                return 1;
            default:
                    return InterfaceUtilily.Remap(Random.Range(0, level), 0, 12, 0, 4);
        }
    }
   
    public virtual void Reset()
    {
        foreach (var bp in parts)
        {
            bp.dead = false;
        }

        handleHinge.enabled = true;

        RestorePosition();

        dead = false;
        attacking = false;
        prepared = true;

        // Cancels pending Prepare, StartAttack, FinishAttack and SetNotPushed timers, so a stale
        // timer cannot flip state after the reset.
        CancelInvoke();

        face.SetNeutralFace();

        handRotateSpeed = prepareSpeed;

        currentHandAngle = 1;

        playAttackAnim = true;

        if (anim.isInitialized)
        {
            anim.SetBool("idle", true);
        }

        switch (type)
        {
            case Type.Enemy:
                // Sets the AI's movement target toward the player.
                enemyBehaviour.MoveToPlayer();
                break;
            case Type.Player:
                break;
        }
    }

    /// <summary>
    /// The guard makes repeat calls during a swing do nothing. FinishAttack, after attackTime,
    /// clears both attacking and preparing, which reopens Prepare.
    /// </summary>
    public void Attack()
    {
        if (!attacking)
        {
            attacking = true;
            currentHandAngle = 0;

            handRotateSpeed = hitSpeed;

            prepared = false;
            Invoke("FinishAttack", attackTime);
        }
    }

    /// <summary>
    /// Swings only from a raised target while prepared, then schedules Prepare after the
    /// behaviour's attackTime rather than this fighter's own. In any other state it starts
    /// preparing, unless a prepare is already pending.
    /// </summary>
    public void ToggleArmDirection()
    {
        if (currentHandAngle == 1 && prepared)
        {
            Attack();
            prepared = false;
            Invoke("Prepare", enemyBehaviour.attackTime);
            isHitting = true;
        }
        else
            if (!preparing)
            Prepare();
    }

    public void HitGround()
    {
        isHitting = false;
    }

    void FinishAttack()
    {
        attacking = false;
        preparing = false;
    }

    void StartAttack()
    {
        prepared = true;
    }

    /// <summary>
    /// preparing stays true until FinishAttack clears it. The AI calls this every frame, yet only
    /// one prepare is scheduled per swing: prepared becomes true after prepareTime, and the AI may
    /// then Attack.
    /// </summary>
    public void Prepare()
    {
        if (!preparing) {
            preparing = true;
            prepared = false;

            handRotateSpeed = prepareSpeed;
            Invoke("StartAttack", prepareTime);
            currentHandAngle = 1;
        }
    }
}
