/*
 * Drives a physics character from an invisible animated avatar. Init collects the Flipper, body
 * parts, position savers and Animator, then links each BodyPart to the avatar child with the same
 * name. Move sets the horizontal velocity of the part named "body" and feeds the walk animation.
 * SavePosition and RestorePosition snapshot and restore the local poses of all position savers.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Flipper))]
public class Controller : MonoBehaviour {
    protected BodyPart _body;
    protected Animator anim;
    protected BodyPart[] parts;
    protected PositionSaver[] positionSavers;
    protected Flipper flipper;    
    public float moveSpeed = 1f;
    public float currentMoveSpeed { get; set; }
    public Vector2 position {
        get {
            return _body.body.position;
        }
    }
    public Rigidbody2D body {
        get {
            return _body.body;
        }
    }
    public int direction;
    public float xVelocity { get; private set; }

    /// <summary>
    /// Init must run before Move, position or body are used, since all of them go through _body.
    /// </summary>
    public virtual void Init() {
        FindComponents();        
    }

    public void SetAnimationTrigger(string trigger) {
        Debug.Log(trigger);
        anim.SetBool("idle", false);
        anim.SetTrigger(trigger);
    }

    void FindComponents() {
        flipper = GetComponent<Flipper>();        
        positionSavers = GetComponentsInChildren<PositionSaver>();
        flipper.Init();
        // Each part is initialized before the "body" lookup and before the avatars are attached.
        parts = GetComponentsInChildren<BodyPart>();
        for (int i = 0; i < parts.Length; i++) {
            parts[i].Init();
        }
        anim = GetComponentInChildren<Animator>();        
        // Finds the part named exactly "body", or null if there is none.
        _body = Array.Find<BodyPart>(parts, p => p.name == "body");
        for (int i = 0; i < positionSavers.Length; i++) {
            positionSavers[i].Init();
        }
        // The pose right after setup is the one RestorePosition returns to.
        SavePosition();
        Transform avatar = transform.FindChild("avatar");
        // The search includes the avatar itself. Every part whose name matches a child gets that
        // child, and avatar sprites are hidden so the avatar only supplies target angles.
        foreach (Transform child in avatar.GetComponentsInChildren<Transform>()) {
            foreach (BodyPart p in parts) {
                if (p.name == child.name) {
                    p.SetAvatar(child);
                }
            }
            SpriteRenderer sprite = child.GetComponent<SpriteRenderer>();
            if (sprite) {
                sprite.enabled = false;                
            }
        }
        currentMoveSpeed = moveSpeed;
    }

    public virtual void SavePosition() {
        for (int i = 0; i < positionSavers.Length; i++) {
            positionSavers[i].SaveLocal();
        }
    }

    public virtual void RestorePosition() {
        for (int i = 0; i < positionSavers.Length; i++) {
            positionSavers[i].RestoreLocal();
        }
    }

    public void Move(float x) {
        xVelocity = x;
        // Speed eases back toward moveSpeed at 10 units per second, so any value set from outside
        // recovers over time.
        currentMoveSpeed = Mathf.MoveTowards(currentMoveSpeed, moveSpeed, Time.deltaTime * 10f);
        // Horizontal speed is currentMoveSpeed × fixedDeltaTime × x × 30. For example, 1 × 0.02 ×
        // 1 × 30 gives 0.6, and the vertical velocity is kept.
        Vector2 pos = Vector2.right * currentMoveSpeed * Time.fixedDeltaTime * x * 30f;
        pos.y = body.velocity.y;
        body.velocity = pos;
        anim.SetFloat("walkAxis", x);
        // With no input, layer 1's "walking" state is restarted at time 0.
        if (x == 0) {
            anim.Play("walking", 1, 0f);
        }
    }
}
