/*
 * Something backed by a 2D rigidbody that can be dragged with a gain factor.
 */
using UnityEngine;

public interface IDragable
{
	Rigidbody2D body { get; set; }

	void Drag(float gain);
}
