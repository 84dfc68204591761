/*
 * Keeps separate world-space and local-space pose snapshots of this object, restores whichever one
 * is asked for, and can then zero the Rigidbody2D velocities.
 */
using UnityEngine;

public class PositionSaver : MonoBehaviour
{
    private Transform _transform;
    private Rigidbody2D _body2d;
    public bool resetRigidbody = true;
    private Vector3 savedPosition;
    private Quaternion savedRotation;
    private Vector3 savedLocalPosition;
    private Quaternion savedLocalRotation;

    /// <summary>
    /// Must run before any Save or Restore call, since those use the cached transform; clears
    /// resetRigidbody when no Rigidbody2D is found at that time.
    /// </summary>
    public void Init()
    {
        _transform = transform;
        _body2d = GetComponent<Rigidbody2D>();
        if (_body2d == null)
        {
            resetRigidbody = false;
        }
    }

    public void SaveWorld()
    {
        savedPosition = _transform.position;
        savedRotation = _transform.rotation;
    }

    public void RestoreLocal()
    {
        // Uses the last SaveLocal snapshot, which is independent of the SaveWorld one.
        _transform.localRotation = savedLocalRotation;
        _transform.localPosition = savedLocalPosition;
        if (resetRigidbody)
        {
            ResetRigidbody();
        }
    }

    private void ResetRigidbody()
    {
        _body2d.angularVelocity = 0;
        _body2d.velocity = Vector2.zero;
    }

    public void RestoreWorld()
    {
        _transform.position = savedPosition;
        _transform.rotation = savedRotation;
        if (resetRigidbody)
        {
            ResetRigidbody();
        }
    }

    public void SaveLocal()
    {
        savedLocalPosition = _transform.localPosition;
        savedLocalRotation = _transform.localRotation;
    }
}
