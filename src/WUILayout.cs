/*
 * Each frame polls mouse button 0 and every touch, maps the screen point through the main camera
 * into world space and finds the 2D colliders at that point. It passes the phase to each listed
 * element whose GameObject owns one of those colliders, then gives every element its per-frame
 * update. Awake initialises the elements first, because their events are only created there.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
/// <summary>
/// part of WUI (world object UI)
/// </summary>
public class WUILayout : MonoBehaviour
{
    [SerializeField]
    List<WUIElement> elements;
    public bool doLayout;

    Camera cam;

    /// <summary>
    /// A reused hit buffer: at most 10 colliders per point are reported and any further ones are
    /// dropped.
    /// </summary>
    Collider2D[] cachedColliders = new Collider2D[10];

    #region MonoBehaviour

    void Awake()
    {
        cam = Camera.main;

        for (int i = 0; i < elements.Count; i++)
            elements[i].Init();
    }

    void Update()
    {
        ListenEvents();

        for (int i = 0; i < elements.Count; i++)
            elements[i].UpdateElement();
    }
    #endregion

    void CheckOverlap(Vector2 point, TouchPhase phase)
    {
        int num = Physics2D.OverlapPointNonAlloc(point, cachedColliders);
        for (int i = 0; i < num; i++)
        {
            // get the colliders from position
            GameObject go = cachedColliders[i].gameObject;

            // raise all elements touch event if matches
            for (int j = 0; j < elements.Count; j++)
            {
                WUIElement element = elements[j];
                if (element.gameObject == go)
                    element.RaiseTouchEvent(phase);
            }
        }
    }

    void ListenEvents()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 point = cam.ScreenToWorldPoint(Input.mousePosition);
            CheckOverlap(point, TouchPhase.Began);
        }

        if (Input.GetMouseButtonUp(0))
        {
            Vector3 point = cam.ScreenToWorldPoint(Input.mousePosition);
            CheckOverlap(point, TouchPhase.Ended);
        }

        int count = Input.touchCount;
        for (int i = 0; i < count; i++)
        {
            Touch t = Input.GetTouch(i);
            // Stationary touches are skipped; the mouse path only ever produces Began and Ended.
            if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Moved)
            {
                Vector3 point = cam.ScreenToWorldPoint(t.position);
                CheckOverlap(point, t.phase);
            }
        }
    }
}
