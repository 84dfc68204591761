/*
 * Swaps a fighter's face sprite between neutral and knocked-down. Init must run first to cache the
 * SpriteRenderer both swaps write to.
 */
using UnityEngine;

public class Face : MonoBehaviour {

    public Sprite neutral;
    public Sprite knockedDown;

    SpriteRenderer spriteRenderer;

    public void Init()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

	public void SetNeutralFace()
    {
        spriteRenderer.sprite = neutral;
    }

    public void SetKnockedDownFace()
    {
        spriteRenderer.sprite = knockedDown;
    }
}
