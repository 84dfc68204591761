/*
 * Snapshots a transform's local position and rotation, taken at construction and on each Save, and
 * writes them back on Restore.
 */
using UnityEngine;
public class PositionData3 : PositionData
{
    public Vector3 localPos;

    public Quaternion localRotation;

    public Transform target;

    public PositionData3(Transform target)
    {
        this.target = target;
        Save();
    }

    public override void Restore()
    {
        target.localPosition = localPos;
        target.localRotation = localRotation;
    }

    public override void Save()
    {
        localRotation = target.localRotation;
        localPos = target.localPosition;
    }
}
