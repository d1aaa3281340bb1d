/*
 * On its first unpaused frame, records once whether the object also carries a building controller
 * or a vehicle controller, and exposes the results as flags; before that frame both flags read
 * false.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {

    private bool isInited;

    public bool isBuilding { get; private set; }
    public bool isVechicle { get; private set; }

	// Update is called once per frame
	void Update () {
	    if (Time.timeScale == 0) {
                    return;
                }
	    if (!this.isInited)
	    {
	        this.isInited = true;
	        this.isBuilding = GetComponent<BuildingController>() != null;
	        this.isVechicle = GetComponent<VechicleController>() != null;
	    }
	}
}
