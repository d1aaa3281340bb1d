/*
 * Makes a vehicle or building fire at the nearest target within its attack radius, at random
 * intervals, while it is not disabled. Each unpaused frame it picks the closest listed target in
 * range, and falls back to the drone only when no listed target is in range. It shoots once the
 * reload time has passed. A shot rolls against the hit chance. A hit damages the drone through the
 * world manager or damages a target's vehicle controller, and the drone gets a cloud effect on
 * both hits and misses.
 */
using UnityEngine;

public class ShootingEnemyController : MonoBehaviour {
    [Tooltip("Радиус, при попадании дрона в который юнит начинает стрелять")]
    public float attackRadius;
    private float attackRadiusSqr;
    [Tooltip("Цели (если не указано - только дрон)")]
    public GameObject[] targets;

    private float nextShot;

    private VechicleController vechicle;
    private BuildingController building;

    [Tooltip("Вероятность, что юнит нанесет урон [0..1]")]
    public float attackSucces = 1;
    [Tooltip("Минимальный урон")]
    public float minDamage = 1;
    [Tooltip("Максимальный урон")]
    public float maxDamage = 1;
    [Tooltip("Время перезарядки - минимум")]
    public float minReloadTime = 1;
    [Tooltip("Время перезарядки - максимум")]
    public float maxReloadTime = 1;

    // Use this for initialization
    void Start () {
        // The squared radius is computed once here, so later changes to attackRadius affect only
        // the greater-than-zero check in Update, not the range tests.
        attackRadiusSqr = attackRadius * attackRadius;
        vechicle = GetComponent<VechicleController>();
        building = GetComponent<BuildingController>();
    }
	
	// Update is called once per frame
	void Update () {
	    if (Time.timeScale == 0) {
                    return;
                }
	    if (this.vechicle != null)
	    {
	        if (this.vechicle.isDisabled)
	            return;
	    }

	    if (this.building != null)
	    {
	        if (this.building.isDisabled)
	            return;
	    }

	    // A radius of zero or less turns shooting off.
	    if (this.attackRadius > 0)
	    {
            var target = GetActiveNearestTarget();
            // nextShot starts at 0, so the first shot fires as soon as a target comes into range.
            if (target != null && nextShot < Time.time)
            {
                Shot(target);
                // Float Random.Range includes both ends; for example, reload times of 1 and 3 give
                // a delay between 1 and 3 seconds.
                nextShot = Time.time + Random.Range(minReloadTime, maxReloadTime);
            }
        }
    }

    private GameObject GetActiveNearestTarget()
    {
        float minSqrDist = this.attackRadiusSqr;
        GameObject result = null;
        foreach (var item in targets)
        {
            if (item != null)
            {
                var sqrDist = (item.transform.position - this.transform.position).sqrMagnitude;
                // minSqrDist starts at the squared radius and shrinks to each closer hit, so only
                // targets in range qualify, and among equally close targets the last one wins.
                if (sqrDist <= minSqrDist)
                {
                    minSqrDist = sqrDist;
                    result = item;
                }
            }
        }
        if (result == null) {
                if (WorldManager.instance.GetDrone() != null)
                {
                    // minSqrDist still equals the squared radius here because no listed target
                    // matched, so the drone is tested against the full radius.
                    if ((WorldManager.instance.droneObject.transform.position - this.transform.position).sqrMagnitude <= minSqrDist)
                        return WorldManager.instance.droneObject;
                    else
                        return null;
                }

                return null;
			} else {
				return result;
			}
    }

    private void Shot(GameObject target)
    {
        if (target != null)
        {
            var r = Random.Range(0f, 1f);
            if (r < this.attackSucces)
            {
                // When the two bounds are equal, no random roll is made; otherwise the damage is
                // drawn uniformly between them.
                float dmg = minDamage == maxDamage ? minDamage : Random.Range(minDamage, maxDamage);
                if (target == WorldManager.instance.droneObject)
                {
                    WorldManager.instance.DroneHit(dmg);
                    WorldManager.instance.DroneCloudExplosion(true);
                } else
                {
                    // A non-drone target without a vehicle controller takes no damage, but the
                    // shot still starts a reload.
                    var v = target.GetComponent<VechicleController>();
                    if (v != null)
                    {
                        v.Hit(dmg);
                    }
                }
            } else
            {
                if (target == WorldManager.instance.droneObject)
                {
                    WorldManager.instance.DroneCloudExplosion(false);
                }
            }
        }
    }
}
