using UnityEngine;

/// <summary>
/// Flips every Flippable beneath this object together; Init must run before Flip.
/// </summary>
public class Flipper : MonoBehaviour {

	Flippable[] nodes;
	public bool flipped;
	public Vector2 flipDirection = Vector2.left;
	int currentDirection = 1;

	public void Init ()
	{
		nodes = GetComponentsInChildren<Flippable> ();
	}

	public void Flip ()
	{
		flipped = !flipped;
		for (int i = 0; i < nodes.Length; i++) {
			nodes [i].Flip (flipDirection);
		}
		currentDirection *= -1;
	}

	//if current dir is not same as the requested direction, change
	public bool SetDirection (int dir)
	{
		if (currentDirection != dir) {
			Flip ();
			return true;
		}
		return false;
	}
}
