using UnityEngine;

/// <summary>
/// A pooled rocket: flies straight, or turns toward its target while that is still there, and
/// hides once it has flown its range. Whatever it hits reads its damage.
/// </summary>
public class RocketController : MonoBehaviour
{
    public float damage;
    [Tooltip("Скорость в unit/с")]
    public float speed = 120;
    [Tooltip("Дальность полета")]
    public float range = 600;
    [Tooltip("Скорость доворота на цель")]
    public float homing = 4;

    Transform target;
    Vector3 direction;
    float flown;

    public void Launch(Vector3 from, Vector3 point, float damage)
    {
        Launch(from, null, point - from, damage);
    }

    public void Launch(Vector3 from, Transform target, Vector3 direction, float damage)
    {
        Dordevel.SoundManager.Play("rocket", false, true);
        this.damage = damage;
        this.target = target;
        this.direction = direction.normalized;
        flown = 0;

        transform.position = from;
        transform.LookAt(from + this.direction);
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (Time.timeScale == 0)
            return;

        if (target != null && target.gameObject.activeInHierarchy)
        {
            Vector3 toTarget = (target.position - transform.position).normalized;
            direction = Vector3.Lerp(direction, toTarget, Mathf.Min(1, homing * Time.deltaTime)).normalized;
        }

        float step = speed * Time.deltaTime;
        transform.position += direction * step;
        transform.LookAt(transform.position + direction);
        flown += step;

        if (flown > range)
            gameObject.SetActive(false);
    }
}
