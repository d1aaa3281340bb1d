/*
 * Fires rockets taken from a GOStack pool that Start builds from the Weapons/Rocket prefab with a
 * count of 50 and this GameObject.
 */
using UnityEngine;

public class RocketManager : MonoBehaviour
{
    /// <summary>
    /// Stays null until Start runs, so calling Shot earlier throws.
    /// </summary>
    GOStack rockets;

	// Use this for initialization
	void Start ()
	{
        rockets = new GOStack(Resources.Load("Weapons/Rocket") as GameObject, 50, gameObject);
	}

    public void Shot(Vector3 from, Vector3 direction, float damage, int layer)
    {
        // If the pool returns null, the shot is silently dropped.
        var rocket = rockets.Get();
        if (rocket != null)
        {
            // direction acts as an offset, not a unit vector: from (0,0,0) with direction (0,0,10)
            // aims at (0,0,10).
            var target = from + direction;
            rocket.layer = layer;
            rocket.GetComponent<RocketController>()
                .Launch(from, target, damage);
        }
    }

    public void Shot(Vector3 from, Transform target, Vector3 direction, float damage, int layer)
    {
        var rocket = rockets.Get();
        if (rocket != null)
        {
            // This overload passes the Transform and the raw direction to Launch without computing
            // a target point.
            rocket.layer = layer;
            rocket.GetComponent<RocketController>()
                .Launch(from, target, direction, damage);
        }
    }
}
