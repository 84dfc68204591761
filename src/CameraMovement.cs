using UnityEngine;

/// <summary>
/// Moves an orthographic camera to a target point, keeping its own z and clamping x so the view can
/// extend at most half a screen width past minX and maxX.
/// </summary>
public class CameraMovement : MonoBehaviour {
    private Transform _transform;
    private Vector3 _vel;
    private Camera _cam;
    private float _camWidth;
    public float minX;
    public float maxX;
    public float smoothDamp = 0.3f;

    public Vector3 camPosition {
        get {
            return _transform.position;
        }
    }

	void Start () {
        _cam = GetComponent<Camera>();
        // Half the view's width in world units. For example, size 5 with aspect 1.6 gives 8.
        _camWidth = _cam.orthographicSize * _cam.aspect;
        _transform = transform;
    }

    public void SetTarget(Vector3 target) {
        target.z = _transform.position.z;
        // With minX 0, maxX 20 and half-width 8, x is clamped to the range -8 to 28. Start must
        // run first, or _transform is null.
        target.x = Mathf.Clamp(target.x, minX - _camWidth, _camWidth + maxX);
        _transform.position = target;
    }
}
