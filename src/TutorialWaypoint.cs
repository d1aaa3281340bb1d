using UnityEngine;

/// <summary>
/// A ring of the first tutorial's route: it is gone once the drone flies through it.
/// </summary>
public class TutorialWaypoint : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 8)
            Destroy(gameObject);
    }
}
