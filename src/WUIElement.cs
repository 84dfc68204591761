/*
 * Positions a sprite-based element against an edge or corner of the main camera's view and turns
 * touch phases into down, up and held events. An owner must call Init first, because Init creates
 * the three events and does the first layout. After that the owner calls UpdateElement once per
 * frame, which raises the held event while a touch is active and lays the element out again. It
 * calls RaiseTouchEvent whenever a pointer phase lands on the element, and only Began, Ended and
 * Canceled change the held state.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// responsive UI element
/// -> instead using GUI
/// -> instead build it and stylize it in game, it stretches itself
/// -> behave as a button
/// </summary>
public class WUIElement : MonoBehaviour
{
    /// <summary>
    /// Chooses which view edges DoLayout pins the element to; a centre value leaves that axis where
    /// it already is.
    /// </summary>
    public TextAnchor anchor;
    /// <summary>
    /// Extra gap from the pinned edges in world units; for every anchor a positive value moves the
    /// element inward, toward the view's centre.
    /// </summary>
    public Vector2 offset;

    // whether action is maintenning or it is just a press
    private bool _isTouching;

    // events
    public GameEvent onPointerDown { get; private set; }
    public GameEvent onPointerUp { get; private set; }
    public GameEvent onPointerStay { get; private set; }

    #region interface

    public void Init()
    {
        onPointerDown = new GameEvent();
        onPointerUp = new GameEvent();
        onPointerStay = new GameEvent();
        DoLayout();

        // it is just temp, easy way of doing it
        if (name == "arrowRight")
            onPointerStay.AddListener(() => transform.parent.FindChild("shit").Rotate(Vector3.forward, Time.deltaTime * 100f));
        if (name == "arrowLeft")
            onPointerStay.AddListener(() => transform.parent.FindChild("shit").Rotate(Vector3.forward, Time.deltaTime * -100f));
    }

    public void UpdateElement()
    {
        // raise event
        if (_isTouching)
            onPointerStay.RaiseEvent();

        // update layout
        DoLayout();
    }

    /// <summary>
    /// Raises the touch event.
    /// </summary>
    /// <param name="phase">Phase.</param>
    public void RaiseTouchEvent(TouchPhase phase)
    {
        Debug.Log(phase);
        // Moved and Stationary leave the held state as it is, so a finger sliding over the element
        // still counts as holding it.
        switch (phase)
        {
            case TouchPhase.Began:
                onPointerDown.RaiseEvent();
                _isTouching = true;
                break;
            case TouchPhase.Moved:
                break;
            case TouchPhase.Stationary:
                break;
            case TouchPhase.Ended:
                onPointerUp.RaiseEvent();
                _isTouching = false;
                break;
            case TouchPhase.Canceled:
                onPointerUp.RaiseEvent();
                _isTouching = false;
                break;
        }
    }
    #endregion

    public void DoLayout()
    {
        Sprite sprite = this.GetComponent<SpriteRenderer>().sprite;

        // Half the sprite's world size is its pixel size divided by pixels per unit, halved, then
        // scaled; Abs keeps a mirrored element's size positive. Example: 200 px at 100 per unit
        // and scale 0.5 gives a half width of 0.5.
        float halfWidth = sprite.rect.width / sprite.pixelsPerUnit / 2;
        float halfHeight = sprite.rect.height / sprite.pixelsPerUnit / 2;

        halfWidth *= Mathf.Abs(transform.localScale.x);
        halfHeight *= Mathf.Abs(transform.localScale.y);

        Vector2 gameSize = Camera.main.GetSize() / 2;
        Vector3 pos = transform.localPosition;

        switch (anchor)
        {
            case TextAnchor.UpperLeft:
                // Example: a view 10 units wide gives gameSize.x 5, so with half width 0.5 and
                // offset.x 0.2 the centre lands at -4.3 and the left edge sits 0.2 inside the
                // view.
                pos.x = -gameSize.x + halfWidth + offset.x;
                pos.y = gameSize.y - halfHeight - offset.y;
                break;
            case TextAnchor.UpperCenter:
                pos.y = gameSize.y - halfHeight - offset.y;
                break;
            case TextAnchor.UpperRight:
                pos.x = gameSize.x - halfWidth - offset.x;
                pos.y = gameSize.y - halfHeight - offset.y;
                break;
            
            case TextAnchor.MiddleLeft:
                pos.x = -gameSize.x + halfWidth + offset.x;
                break;
            case TextAnchor.MiddleCenter:
                break;
            case TextAnchor.MiddleRight:
                pos.x = gameSize.x - halfWidth - offset.x;
                break;

            case TextAnchor.LowerLeft:
                pos.x = -gameSize.x + halfWidth + offset.x;
                pos.y = -gameSize.y + halfHeight + offset.y;
                break;
            case TextAnchor.LowerCenter:
                pos.y = -gameSize.y + halfHeight + offset.y;
                break;
            case TextAnchor.LowerRight:
                pos.y = -gameSize.y + halfHeight + offset.y;
                pos.x = gameSize.x - halfWidth - offset.x;
                break;
        }

        // The value is a local position, so the result is relative to the parent.
        transform.localPosition = pos;
    }
}
