/*
 * Snapshots a transform's local pose, taken at construction and on Save, and writes it back on
 * Restore.
 */
using UnityEngine;

public sealed class PositionData2 : PositionData
{
    /// <summary>
    /// Stored as Vector2, so z is dropped on Save and Restore sets local z to 0.
    /// </summary>
    public Vector2 localPos;

    public Vector3 localEuler;

    public Transform target;

    public PositionData2(Transform target)
    {
        this.target = target;
        Save();
    }

    public override void Restore()
    {
        target.localPosition = localPos;
        target.localEulerAngles = localEuler;
    }

    public override void Save()
    {
        localEuler = target.localEulerAngles;
        localPos = target.localPosition;
    }
}
