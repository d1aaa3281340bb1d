/*
 * Moves a tracer bullet forward 5 units per frame with a tail stretched behind its head, and
 * deactivates it 5 seconds after each enable. Launch sets the damage, the explosive flag and the
 * aim, then activates the object. Activation runs OnEnable, which resets the travel state from the
 * new position and facing.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    public Transform tail;
    public Transform head;
    private Vector3 startPos;
    private float length;
    private Vector3 step;
    private float stepM;

    public float damage = 1f;

    public bool isExplosive { get; private set; }

    // Use this for initialization

    void OnEnable()
    {
        // The old timer is cancelled first, so a pooled bullet that is re-enabled before its
        // previous Hide fires is not hidden early.
        CancelInvoke();
        Invoke("Hide", 5);
        startPos = transform.position;
        length = 0;
        step = transform.forward * 5;
        // The tail grows by 90% of the step each frame and is capped at 10. For example, its
        // length goes 4.5, then 9, then stays at 10 from the third frame.
        stepM = step.magnitude * 0.9f;

        tail.position = this.transform.position;
        head.position = this.transform.position;
    }

    void Update()
    {
        if (Time.timeScale == 0) {
                    return;
                }
        if (stepM > 0)
        {
            length += stepM;
            var l = Mathf.Min(length, 10f);
            tail.localScale = new Vector3(tail.localScale.x, tail.localScale.y, l);
            transform.position += step;
            tail.position = head.position - transform.forward * l / 2;
        }
    }

    void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void Launch(Vector3 from, Vector3 to, float damage, bool isExplosive = false)
    {
        Dordevel.SoundManager.Play("mg1");
        this.damage = damage;
        this.isExplosive = isExplosive;
        this.transform.position = from;
        this.transform.localScale = new Vector3(0.05f, 0.05f, 1);
        // The aim must be set before SetActive, because OnEnable reads transform.forward to build
        // the step.
        this.transform.LookAt(to);
        this.gameObject.SetActive(true);
    }
}
