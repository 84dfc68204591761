/*
 * Stores a local position and Euler rotation so they can be saved and later restored.
 */
using UnityEngine;

public interface ILocalPositionSaver
{
	Vector3 savedLocalEuler { get; set; }

	Vector3 savedLocalPosition { get; set; }

	void SaveLocalPosition();

	void RestoreLocalPosition();
}
