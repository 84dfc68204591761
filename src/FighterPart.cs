/*
 * Marks a body part dead when its fighter dies. If relaxOnKill is set and a hinge exists, it
 * replaces the hinge limits with the relaxed pair. KillFighter kills the parent Fighter cached at
 * Init.
 */
using UnityEngine;

public class FighterPart : BodyPart {

    Fighter fighter;

    public bool relaxOnKill;

    public float relaxedLimitMin;
    public float relaxedLimitMax;

    public override void Init()
    {
        base.Init();
        fighter = GetComponentInParent<Fighter>();
    }

    public void Kill()
    {
        dead = true;

        if (hinge && relaxOnKill)
        {
            hinge.limits = new JointAngleLimits2D() { max = relaxedLimitMax, min = relaxedLimitMin };
        }
    }

    public void KillFighter()
    {
        fighter.Kill();
    }
}
