using UnityEngine;

/// <summary>
/// Tunable AI profile shared as an asset; SetUp rebinds it to whichever fighter uses it, so one
/// instance drives only the last fighter set up.
/// </summary>
[System.Serializable]
public class EnemyBehaviour : ScriptableObject
{
    public int difficulty;

    public float distanceToPlayer;

    public float fighterBodyPosX;

    /// <summary>
    /// currentX is the smoothed move axis fed to fighter.Move; targetX is where it heads: -1 toward
    /// the player, 1 away, 0 stop.
    /// </summary>
    float currentX = -1, targetX = -1, moveTimer, currentAttackDistance, moodTimer, currentMoodChangeRate;
    public enum Mood
    {
        Agressive, Passive, Scared, Normal, Mimicing
    };
    bool isAnimating;


    float scareTimer;

    public float level;

    public Fighter fighter { get; private set; }

    Fighter player;

    public Mood mood = Mood.Normal;
    // ---- AI variables that are to be filled in Inspector -----


    // -- Distance things --

    // How far can the fighter be from the player before it attacks
    public float maxDistance = 3.0f;
    // How close can the fighter be to attack
    public float minDistance = 0.8f;
    // The actual distance of the attack - increase this value to make the enemy miss the player
    public float attackDistance = 1.0f;
    public float attackDistanceMultipiller = 0.1f;
    // The distance required for the enemy to defend from a swing
    public float defenceDistance = 1.6f;
    float currentDefenceDist;

    public float attackDistanceVaritation = 0.3f;
    float currentAttackDistanceVar;

    // -- Max distances --

    // The fighter tries to keep its position in world limits
    public float maxWorldXPos = 2.5f;

    // -- Movement --

    // how often the fighter changes its position
    public float moodChangeRate = 1.5f;
    public float moodChangeRateVariation = 1.0f;

    // How long does the arm stay outwards while attacking - Useful for playing the enemy while it attacks
    [Range(0, 1)]
    public float attackTime = 0.5f;

    // How long does the preparation take after each attack
    [Range(0, 1)]
    public float prepareTime = 0.5f;
    [Range(0, 20)]
    public float hitSpeed = 10;

    // How fast does the weapon lift after each attack - Useful for making the enemy harder, or when using a heavier/lighter weapon
    [Range(0, 20)]
    public float prepareSpeed = 5;

    public void SetUp(Fighter fighter)
    {
        this.fighter = fighter;
        // Example: attackDistance 1.0 and variation 0.3 give a starting reach between 0.7 and 1.3.
        currentAttackDistance = attackDistance + Random.Range(-attackDistanceVaritation, attackDistanceVaritation);
        currentX = -1;

        // Retreat limit: half the camera width less 0.25, so the fighter stops backing up just
        // short of the right edge.
        fighterBodyPosX = Camera.main.GetSize().x / 2 - 0.25f;
    }

    bool IsToFarFromPlayer()
    {
        return distanceToPlayer > maxDistance;
    }
    bool IsToCloseToPlayer()
    {
        return distanceToPlayer < minDistance;
    }

    /// <summary>
    /// Runs once per Update, but timers advance by fixedDeltaTime, so moveTimer and moodTimer grow
    /// per call, not per second.
    /// </summary>
    public void ProcessAI()
    {
        fighter.hitSpeed = hitSpeed;
        // Higher level adds random spread on top of the base values; at level 2, prepareSpeed
        // gains up to 10.
        fighter.prepareSpeed = prepareSpeed + Random.Range(0, level * 5);
        fighter.attackTime = attackTime + Random.Range(0, level * 0.5f);
        fighter.prepareTime = prepareTime + Random.Range(0, level * 0.5f);

        currentDefenceDist = defenceDistance + Random.Range(0, level * 0.5f);
        currentAttackDistanceVar = attackDistanceVaritation + Random.Range(0, level * 0.5f);

        moveTimer += Time.fixedDeltaTime;
        moodTimer += Time.fixedDeltaTime;

        // Smoothing uses the targetX left from the previous call; the mood handlers below only set
        // a new target for the next one.
        SetAxisTarget();
        player = GameManager.Instance.player;

        distanceToPlayer = Vector2.Distance(player.position, fighter.position);

        // Passive uses NormalMood and Mimicing uses AggressiveMood, so PassiveMood and
        // MimicingMood are never reached from here.
        switch (mood)
        {
            case Mood.Agressive:
                AggressiveMood();
                break;
            case Mood.Passive:
                NormalMood();
                break;
            case Mood.Scared:
                ScaredMood();
                break;
            case Mood.Normal:
                NormalMood();
                break;
            case Mood.Mimicing:
                AggressiveMood();
                break;
        }
        // Attacking runs after movement so Dodge can overwrite the target the mood chose.
        ProcessAttacking();

        // Once the player is dead the fighter is stopped whatever the mood asked for.
        if (player.dead)
        {
            Stop();
        }

        if (!fighter.dead)
        {
            fighter.Move(currentX);
        }
    }

    /// <summary>
    /// Later checks overwrite earlier ones, so the distance limits at the end take priority.
    /// </summary>
    void NormalMood()
    {
        if (!player.prepared)
        {
            MoveToPlayer();
        }
        if (!fighter.attacking && !fighter.prepared)
        {
            // return when attacked
            MoveAwayFromPlayer();

        }
        if (fighter.prepared)
        {
            MoveToPlayer();
        }

        if (IsToFarFromPlayer())   // if player is far away
        {
            MoveToPlayer();
        }
        if (IsToCloseToPlayer())    // if player is too close
        {
            MoveAwayFromPlayer();
        }
    }

    void MimicingMood()
    {
        if (distanceToPlayer < attackDistance)
        {
            MoveAwayFromPlayer();
        }

        if (player.xVelocity > 0)
        {
            MoveAwayFromPlayer();
        }
        if (player.xVelocity < 0 && !IsToCloseToPlayer())
        {
            MoveToPlayer();
        }
        if (player.xVelocity == 0)
        {
            Stop();
        }
    }


    void AggressiveMood()
    {
        // isAnimating is never reset here, so the taunt trigger fires at most once per SetUp of
        // this asset.
        if (!isAnimating && distanceToPlayer > currentDefenceDist && !player.dead)
        {
            fighter.SetAnimationTrigger("comeHere");
            isAnimating = true;
        }
        if (!player.isHitting)
        {
            MoveToPlayer();
        }

        if (!fighter.attacking && !fighter.prepared && distanceToPlayer < currentDefenceDist)
        {
            MoveAwayFromPlayer();
        }

        if (IsToCloseToPlayer())
        {
            MoveAwayFromPlayer();
        }

        if (fighter.attacking)
        {
            MoveToPlayer();
        }
    }

    void PassiveMood()
    {
        if (!player.attacking)
        {
            Stop();
        }
        if (!fighter.attacking && !fighter.prepared)
        {
            // return when attacked
            MoveAwayFromPlayer();
        }

        if (fighter.prepared && !player.prepared)
        {
            MoveToPlayer();
        }

        if (IsToCloseToPlayer())    // if player is too close
        {
            MoveAwayFromPlayer();
        }

        if (IsToFarFromPlayer())   // if player is far away
        {
            MoveToPlayer();
        }

        if (currentAttackDistance > distanceToPlayer)
        {
            MoveAwayFromPlayer();
        }
    }

    void ScaredMood()
    {
        if (attackDistance > distanceToPlayer)
        {
            MoveAwayFromPlayer();
        }

        if (player.attacking && distanceToPlayer < defenceDistance)
        {
            MoveAwayFromPlayer();
        }
        if (!fighter.prepared && !fighter.attacking)
        {
            // return when attacked
            MoveAwayFromPlayer();
        }
        if (IsToCloseToPlayer())    // if player is too close
        {
            MoveAwayFromPlayer();
        }

        if (IsToFarFromPlayer())   // if player is far away
        {
            MoveToPlayer();
        }

        // Beyond defence range the fighter follows the player's motion: backs off while the player
        // comes on, closes while the player moves back, stops while the player stands.
        if (distanceToPlayer > defenceDistance + 0.2f)
        {
            if (player.xVelocity > 0)
            {
                MoveAwayFromPlayer();
            }
            else if (player.xVelocity < 0)
            {

                MoveToPlayer();
            }
            else
            {
                Stop();
            }
        }
    }

    void ProcessAttacking()
    {
        if (player.dead)
        {
            return;
        }

        fighter.Prepare();

        if (fighter.prepared)
        {

            // Only the last assignment counts: the reach used is attackDistance plus a random
            // offset within the per-frame variation.
            currentAttackDistance = player.xVelocity > 0 ?
            attackDistance + attackDistanceMultipiller :
            attackDistance - attackDistanceMultipiller;

            if (player.xVelocity == 0)
            {
                currentAttackDistance = attackDistance;
            }

            currentAttackDistance = attackDistance + Random.Range(-currentAttackDistanceVar, currentAttackDistanceVar);

            // Attack only once the swing is prepared and the player is inside this frame's
            // randomized reach.
            if (distanceToPlayer < currentAttackDistance)
            {
                fighter.Attack();
            }
        }

        // if player is attacking, we defend
        Dodge();
    }

    void Dodge()
    {
        if (player.isHitting && distanceToPlayer < defenceDistance)
        {
            // Difficulty 3 dodges at 2.0; every other difficulty at 1.6.
            fighter.currentMoveSpeed = difficulty == 3 ? 2.0f : 1.6f;
            MoveAwayFromPlayer();
        }
    }


    public void Stop()
    {
        targetX = 0;
    }

    /// <summary>
    /// Stops instead of advancing when already closer than minDistance and the player is not moving
    /// right.
    /// </summary>
    public void MoveToPlayer()
    {
        if (minDistance > distanceToPlayer && player && player.xVelocity <= 0)
        {
            targetX = 0;
            return;
        }
        targetX = -1;
    }

    void MoveAwayFromPlayer()
    {

        // Retreat only while left of the edge limit set in SetUp; past it the fighter holds still.
        if (fighter.body.position.x < fighterBodyPosX)
        {
            targetX = 1;

            return;
        }

        targetX = 0;
    }

    void SetAxisTarget()
    {
        // Axis moves at most 10 units per second of fixed time, so a full swing from -1 to 1 takes
        // 0.2 s.
        currentX = Mathf.MoveTowards(currentX, targetX, Time.fixedDeltaTime * 10);
    }
}
