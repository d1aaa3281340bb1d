using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The on-screen stick. The touch point is its centre and dragging away from it gives the
/// direction, full at radius pixels: x turns, y climbs. With a target set it steers the drone
/// toward that point instead (the tutorials' autopilot).
/// </summary>
public class VirtualJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    [Tooltip("Ручка джойстика")]
    public RectTransform stick;
    [Tooltip("Отклонение в пикселях для полного хода")]
    public float radius = 100;
    [Tooltip("Угол до цели, с которого автопилот рулит на полный ход")]
    public float autopilotAngle = 30;

    Vector2 origin;
    Vector2 direction;
    bool hasTarget;
    Vector3 target;
    Action onChanged;

    public void OnPointerDown(PointerEventData eventData)
    {
        origin = eventData.position;
        SetDirection(Vector2.zero);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 d = (eventData.position - origin) / radius;
        if (d.sqrMagnitude > 1)
            d = d.normalized;
        SetDirection(d);

        if (onChanged != null)
            onChanged();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        SetDirection(Vector2.zero);
    }

    void OnDisable()
    {
        SetDirection(Vector2.zero);
    }

    void SetDirection(Vector2 d)
    {
        direction = d;
        if (stick != null)
            stick.anchoredPosition = d * radius;
    }

    /// <summary>
    /// The player's direction (y flipped with the inverse setting), or the autopilot's while a
    /// target is set.
    /// </summary>
    public Vector2 GetDirection()
    {
        if (hasTarget)
            return GetDirectionToTarget();
        if (WindowPauseController.IsInverse())
            return new Vector2(direction.x, -direction.y);
        return direction;
    }

    Vector2 GetDirectionToTarget()
    {
        IDrone drone = WorldManager.instance != null ? WorldManager.instance.GetDrone() : null;
        if (drone == null)
            return Vector2.zero;

        Vector3 to = target - drone.GetPosition();
        float turn = Mathf.DeltaAngle(drone.GetRotation().y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
        float climb = Mathf.Atan2(to.y, new Vector2(to.x, to.z).magnitude) * Mathf.Rad2Deg;
        return new Vector2(Mathf.Clamp(turn / autopilotAngle, -1, 1), Mathf.Clamp(climb / autopilotAngle, -1, 1));
    }

    public void SetTarget(Vector3 point)
    {
        target = point;
        hasTarget = true;
    }

    public void ResetTarget()
    {
        hasTarget = false;
        SetDirection(Vector2.zero);
    }

    /// <summary>
    /// The action runs each time the player moves the stick; null removes it.
    /// </summary>
    public void SetOnChanged(Action action)
    {
        onChanged = action;
    }
}
