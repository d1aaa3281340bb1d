/*
 * Flies an aircraft at a fixed altitude toward a ground point, then strikes that point with damage
 * that falls off with distance. Launch places the plane to one side of the drone, sets its heading
 * and per-frame step, and stores the marker. Update moves the plane each unpaused frame. Once the
 * plane is within 10 units of the point above the target, Update hides the marker and schedules
 * MakeExplosionB one second later. MakeExplosionB damages vehicles and buildings within 100 units,
 * then deactivates the plane and stops its movement.
 */
using UnityEngine;

public class AirStrikeController : MonoBehaviour {
	private Vector3 step;
	public float height = 150;
	private bool isMoving;
	private Vector3 to;
    private Vector3 groundTarget;

	private bool isShoot;

    private GameObject marker;

    private float maxDamageAtRadius = 100;
    private float maxDamage = 600;

    // Update is called once per frame
	void Update () {
        if (Time.timeScale == 0) {
                    return;
                }
		if (this.isMoving) {
			transform.position += step;
			if (!this.isShoot) {
				// A squared distance under 100 means within 10 units. Setting isShoot makes this
				// trigger only once per launch, even while the plane keeps flying until the
				// strike.
				if ((transform.position - this.to).sqrMagnitude < 100) {
					this.isShoot = true;
					CancelInvoke ();
					Invoke ("MakeExplosionB", 1f);
                    this.marker.SetActive(false);
				}
			}
		}
	}

	public void Launch (Vector3 to, GameObject marker)
    {
        if (WorldManager.instance.GetDrone() != null) {
            this.groundTarget = to;
            to = new Vector3(to.x, this.height, to.z);
            Vector3 from = WorldManager.instance.GetDrone().GetPosition();
            from = new Vector3(from.x, this.height, from.z);
            var targetToDrone = from - to;
            // The start point steps back from the drone by height along the target-to-drone
            // direction, then sideways by the whole target-to-drone vector turned -90 degrees
            // about Y. For example, with the target at x=0 and the drone at x=100, the plane
            // starts at (250, height, 100).
            Vector3 start = targetToDrone.normalized * this.height + from + Quaternion.Euler(0, -90, 0) * targetToDrone;
            start = new Vector3(start.x, this.height, start.z);
            this.transform.eulerAngles = new Vector3(0, Mathf.Atan2(to.x - start.x, to.z - start.z) * Mathf.Rad2Deg, 0);
            this.transform.position = start;
            // The plane flies at 5 units per frame on the horizontal plane, so the run takes
            // longer the farther the drone is from the target.
            this.step = (to - start).normalized * 5;
            this.step = new Vector3(this.step.x, 0, this.step.z);
			this.to = to;

            this.marker = marker;

            this.isMoving = true;

            this.gameObject.SetActive(true);
		    this.isShoot = false;
        }
    }

    public void MakeExplosionB()
    {
		WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Big, this.groundTarget, Vector3.one * 5);
        //VechicleController
        foreach (var item in WorldManager.instance.GetVechicles())
        {
            if (item != null)
            {
                var m = (item.transform.position - this.groundTarget).magnitude;
                if (m <= this.maxDamageAtRadius)
                {
                    // Damage scales linearly from 600 at the target down to 0 at 100 units; for
                    // example, 50 units away gives 600 * 50 / 100 = 300.
                    item.Hit(this.maxDamage * (this.maxDamageAtRadius - m) / this.maxDamageAtRadius, false, false);
                }
            }
        }

        //BuildingController
        foreach (var item in WorldManager.instance.GetBuildings())
        {
            if (item != null)
            {
                var m = (item.transform.position - this.groundTarget).magnitude;
                if (m <= this.maxDamageAtRadius)
                {
                    item.Hit(this.maxDamage * (this.maxDamageAtRadius - m) / this.maxDamageAtRadius);
                }
            }
        }
		this.gameObject.SetActive(false);
        isMoving = false;
    }
}
