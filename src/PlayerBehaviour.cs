/*
 * Connects a Fighter to the HUD input: moves follow the play screen's xAxis while the fighter is
 * alive, and attacks toggle its arm and play a random swing sound.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerBehaviour{
    public Fighter fighter { get; private set; }

    public void SetUp(Fighter fighter) {
         this.fighter = fighter;
    }
    public void TryAttack() {
        fighter.ToggleArmDirection();
        // Integer Random.Range excludes 3, so the index is 0, 1 or 2.
        int index = UnityEngine.Random.Range(0, 3);
        GameManager.Instance.sound.Play(GameManager.Instance.sound.flailSwing[index], 1);
    }

    public void ProcessInput() {
        if (!fighter.dead) {
            int direction = GameManager.Instance.UI.playScreen.xAxis;
            fighter.Move(direction);
        }
    }
}
