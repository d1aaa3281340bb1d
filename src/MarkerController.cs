/*
 * Flies a thrown marker in a straight line at 2 units per frame until it enters any trigger. It
 * then stops, swaps its body for smoke, and one second later asks the world manager to start a
 * plane at its position, passing itself along. A marker that hits nothing is deactivated once it
 * is more than 10000 units out on any axis.
 */
using UnityEngine;

public class MarkerController : MonoBehaviour
{
    public TrailRenderer tr;
    public GameObject markerSmoke;
    public GameObject body;
    private Vector3 step;
    private bool isMoving;
    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale == 0) {
                    return;
                }
        if (this.isMoving)
        {
            transform.position += step;
            if (Mathf.Abs(transform.position.x) > 10000 || Mathf.Abs(transform.position.z) > 10000 || Mathf.Abs(transform.position.y) > 10000)
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void Launch(Vector3 from, Vector3 to)
    {
        Dordevel.SoundManager.Play("marker");
        this.transform.position = from;
        this.transform.LookAt(to);
        this.gameObject.SetActive(true);
        step = (to - from).normalized * 2f;
        this.isMoving = true;

        this.markerSmoke.SetActive(false);
        this.body.SetActive(true);
        // The collider is switched back on here because the previous landing switched it off.
        this.GetComponent<BoxCollider>().enabled = true;

        this.tr.Clear();
    }

    void OnTriggerEnter(Collider col)
    {
        // The collider is disabled first so later triggers cannot reschedule the strike or replay
        // the sound.
        this.GetComponent<BoxCollider>().enabled = false;
        step = Vector3.zero;
        this.isMoving = false;
        this.markerSmoke.SetActive(true);
        this.body.SetActive(false);

        CancelInvoke();
        Invoke("StartPlane", 1f);

        // The integer Random.Range excludes its upper bound, so x is 1 or 2.
        var x = Random.Range(1, 3);
        Dordevel.SoundManager.Play("accept" + x);
    }

    void StartPlane()
    {
        Dordevel.SoundManager.Play("airstrike");
        WorldManager.instance.StartPlane(transform.position, this.gameObject);
    }
}
