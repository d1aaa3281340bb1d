/*
 * Launches pooled objects. Start builds pools from the Weapons/Marker and Weapons/AirStrike
 * prefabs, Shot fires a marker toward from plus direction, and StartPlane sends a plane to a point
 * along with the marker object.
 */
using UnityEngine;

public class MarkerManager : MonoBehaviour
{

    private GOStack markers;
    private GOStack planes;

    // Use this for initialization
    void Start()
    {
        markers = new GOStack(Resources.Load("Weapons/Marker") as GameObject, 2, gameObject);
        planes = new GOStack(Resources.Load("Weapons/AirStrike") as GameObject, 1, gameObject);
    }

    public void Shot(Vector3 from, Vector3 direction)
    {
        GameObject go = markers.Get();
        // When the pool returns null, nothing is launched.
        if (go != null)
        {

            Vector3 targetPoint = from + direction;

            go.GetComponent<MarkerController>().Launch(from, targetPoint);
        }


    }

    public void StartPlane(Vector3 to, GameObject markerGo)
    {
        GameObject go = planes.Get();
        if (go != null)
        {
            go.GetComponent<AirStrikeController>().Launch(to, markerGo);
        }

    }
}
