/*
 * Makes a unit fire bullets at the nearest target within attackRadius, at most once every
 * reloadTime seconds. It stops while the time scale is 0 or while an attached BuildingController
 * is disabled. The listed targets take priority, and the player drone is chosen only when none of
 * them is in range.
 */
using UnityEngine;

/// <summary>
/// Класс контроля оружия движущихся юнитов
/// - танков
/// - катера <br/>
/// </summary>
public class MachineGunTower : MonoBehaviour
{
    [Tooltip("Радиус, при попадании дрона в который юнит начинает стрелять")]
    public float attackRadius = 100;
    float attackRadiusSqr;
    [Tooltip("Позиция пулемета")]
    public Transform gunPosition;
    [Tooltip("Время перезарядки")]
    public float reloadTime = .2f;
    [Tooltip("Цели (если не указано - только дрон)")]
    public GameObject[] targets;
    [Tooltip("Минимальный урон")]
    public float minDamage = .2f;
    [Tooltip("Максимальный урон")]
    public float maxDamage = .2f;

    float nextShot = 0;
    BuildingController building;

	void Start()
	{
        attackRadiusSqr = attackRadius * attackRadius;
        building = GetComponent<BuildingController>();
    }

	void Update()
	{
        if (Time.timeScale == 0)
            return;

		if (building != null)
			if (building.isDisabled)
				return;

        GameObject target = GetActiveNearestTarget();
        // The reload timer advances only when a shot is fired, so a target entering range after a
        // quiet spell is shot at once.
        if (target != null && nextShot < Time.time) {
            Shot(target);
            nextShot = Time.time + reloadTime;
        }
    }

    GameObject GetActiveNearestTarget() {
        // Starting at the squared radius leaves out anything farther than attackRadius. The <=
        // comparison means a later target at an equal distance wins.
        float minSqrDist = attackRadiusSqr;
		GameObject target = null;
        foreach (var t in targets)
        {
            if (t != null)
            {
                float sqrDist = (t.transform.position - transform.position).sqrMagnitude;
				if (sqrDist <= minSqrDist)
				{
					minSqrDist = sqrDist;
					target = t;
				}
            }
        }
		// если так и не нашли нужной цели, проверим условия для дрона
		if (target == null)
			if (WorldManager.instance.GetDrone() != null && (WorldManager.instance.droneObject.transform.position - transform.position).sqrMagnitude <= minSqrDist)
				return WorldManager.instance.droneObject;
			else
				return null;

		return target != null ? target.gameObject : null;
    }

    void Shot(GameObject target) {
        if (target != null) {

            // Damage is drawn uniformly between minDamage and maxDamage, or equals minDamage when
            // they match.
            float dmg = minDamage != maxDamage ? UnityEngine.Random.Range(minDamage, maxDamage) : minDamage;

            WorldManager.instance.ShotBullet(gunPosition.position, (target.transform.position - gunPosition.position), dmg, 10, false);
        }
    }
}
