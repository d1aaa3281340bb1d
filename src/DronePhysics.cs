using UnityEngine;

/// <summary>
/// Flies the drone along its forward at its speed, steered by the stick: x turns it, y sets the
/// climb (up) or dive (down) angle, and a centred stick levels it out.
/// </summary>
public class DronePhysics : MonoBehaviour
{
    [Tooltip("Скорость поворота в град/с при полном отклонении джойстика")]
    public float turnSpeed = 60;
    [Tooltip("Наибольший угол набора высоты и снижения")]
    public float maxPitch = 35;
    [Tooltip("Скорость изменения угла тангажа в град/с")]
    public float pitchSpeed = 90;

    public float distance { get; private set; }
    public float velocity { get; private set; }

    VirtualJoystick joystick;
    Rigidbody rb;
    float speed;
    bool isMoving = true;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    public void SetSpeed(float speed)
    {
        this.speed = speed;
    }

    public void SetJoystick(VirtualJoystick joystick)
    {
        this.joystick = joystick;
    }

    /// <summary>
    /// False holds the drone in place (it can still turn), true lets it fly on.
    /// </summary>
    public void SetMoving(bool isMoving)
    {
        this.isMoving = isMoving;
    }

    void FixedUpdate()
    {
        if (Time.timeScale == 0)
        {
            if (rb != null)
                rb.velocity = Vector3.zero;
            return;
        }

        float dt = Time.fixedDeltaTime;
        Vector2 direction = joystick != null ? joystick.GetDirection() : Vector2.zero;
        float yaw = transform.eulerAngles.y + direction.x * turnSpeed * dt;
        // A positive x angle points the nose down, so stick up gives a negative pitch.
        float pitch = Mathf.MoveTowards(Mathf.DeltaAngle(0, transform.eulerAngles.x), -direction.y * maxPitch, pitchSpeed * dt);
        Quaternion rotation = Quaternion.Euler(pitch, yaw, 0);
        Vector3 move = isMoving ? rotation * Vector3.forward * speed : Vector3.zero;

        if (rb != null)
        {
            rb.MoveRotation(rotation);
            rb.velocity = move;
            rb.angularVelocity = Vector3.zero;
        }
        else
        {
            transform.rotation = rotation;
            transform.position += move * dt;
        }

        velocity = move.magnitude;
        distance += velocity * dt;
    }
}
