/*
 * Handles ground contacts. A collision with a layer 8 object reports a drone crash at that
 * object's position. A trigger entered by a layer 9 object spawns an impact effect and deactivates
 * the object. Bullets choose the effect from their explosive flag, and any other layer 9 object
 * gets the small explosion.
 */
using UnityEngine;

public class LandCollider : MonoBehaviour {
    private void OnCollisionEnter(Collision collision)
    {
        // Both handlers do nothing until the world manager reports ready.
        if (WorldManager.IsReady() == false)
            return;
        if (collision.gameObject.layer == 8)
        {
            var contact = collision.contacts[0];
            WorldManager.instance.DroneCrashed(collision.gameObject.transform.position);            
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (WorldManager.IsReady() == false)
            return;
        if (other.gameObject.layer == 9)
        {
            var bullet = other.GetComponent<BulletController>();
            if (bullet != null)
            {
                if (bullet.isExplosive)
                {
                    WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Small, other.gameObject.transform.position, Vector3.one);
                } else
                {
                    WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Shot, other.gameObject.transform.position, Vector3.one);
                }
            } else
                WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Small, other.gameObject.transform.position, Vector3.one);

            // Every layer 9 object is deactivated here, so a projectile is used up when it touches
            // the ground.
            other.gameObject.SetActive(false);
            
           
        }
    }
}
