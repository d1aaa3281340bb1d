/*
 * Loads the EMP prefab into a pool of three at scene start, and launches one pooled pulse from the
 * given position on each shot.
 */
using UnityEngine;

public class EMPManager : MonoBehaviour
{
    GOStack pulses;

    void Start()
    {
        pulses = new GOStack(Resources.Load("Weapons/EMP") as GameObject, 3, this.gameObject);
    }

    public void Shot(Vector3 from)
    {
        GameObject pulse = pulses.Get();

        if (pulse != null)
        {
            pulse.GetComponent<EMController>().Launch(from);
        }
    }
}
