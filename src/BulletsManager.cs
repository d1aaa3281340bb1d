/*
 * Keeps three pools of fifty bullets each (player, explosive and enemy) and fires one bullet per
 * Shot call. Layer 10 always takes an enemy bullet, whatever isExplosive says; on other layers the
 * flag picks the pool.
 */
using UnityEngine;

public class BulletsManager : MonoBehaviour
{	
	GOStack bullets;
	GOStack enemyBullets;
    GOStack bulletsExplosive;

	void Start()
	{
		bullets = new GOStack(Resources.Load("Weapons/Bullet") as GameObject, 50, this.gameObject);
        bulletsExplosive = new GOStack(Resources.Load("Weapons/BulletExplosive") as GameObject, 50, this.gameObject);
		enemyBullets = new GOStack(Resources.Load("Weapons/BulletEnemy") as GameObject, 50, this.gameObject);
	}

	public void Shot(Vector3 from, Vector3 direction, float damage, int layer, bool isExplosive = false)
	{
		GameObject blt = null;
		if (layer == 10) //enemy layer
			blt = enemyBullets!=null ? enemyBullets.Get() : null;
        else
        {
            if (!isExplosive)
                blt = bullets != null ? bullets.Get() : null;
            else
                blt = bulletsExplosive != null ? bulletsExplosive.Get() : null;
        }

        if (blt != null)
        {
            // The bullet aims at a point one direction vector ahead of from, and it takes the
            // caller's layer before launch.
            Vector3 to = from + direction;
            blt.gameObject.layer = layer;
			blt.GetComponent<BulletController>().Launch(from, to, damage, isExplosive);
        }
	}
}
