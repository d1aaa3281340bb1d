/*
 * Drops a physics bomb along the drone's facing. On its first collision with anything not on layer
 * 8, the bomb explodes and applies linear falloff damage to vehicles and buildings within 40
 * units. The loop over contacts breaks after the first one, so each collision gives one explosion
 * and one damage pass before the bomb deactivates.
 */
using UnityEngine;

public class BombController : MonoBehaviour
{
    private float maxDamageAtRadius = 40;
    private float damage = 100;
    
    public void Launch(Vector3 from)
    {
        Dordevel.SoundManager.Play("bomb");
        this.transform.position = from;
        this.transform.forward = WorldManager.instance.GetDrone().transform.forward;

        this.gameObject.SetActive(true);
        // The bomb starts at speed 1 along the drone's forward direction. Angular velocity is
        // cleared so a reused bomb does not keep its old spin.
        GetComponent<Rigidbody>().velocity = WorldManager.instance.GetDrone().transform.forward.normalized;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Layer 8 is the layer that other handlers answer with DroneCrashed, so the bomb passes
        // through objects on it without exploding.
        if (collision.gameObject.layer != 8)
        {
            Dordevel.SoundManager.Play("bomb");
            foreach (var contact in collision.contacts)
            {
                WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Big, contact.point, 2 * Vector3.one);

                //VechicleController
                foreach (var item in WorldManager.instance.GetVechicles())
                {
                    if (item != null)
                    {
                        // Distance is measured from the bomb's own position, not from the contact
                        // point; for example, a unit 10 units away takes 100 * (40 - 10) / 40 =
                        // 75.
                        var m = (item.transform.position - this.transform.position).magnitude;
                        if (m <= this.maxDamageAtRadius)
                        {
                            item.Hit(this.damage * (this.maxDamageAtRadius - m) / this.maxDamageAtRadius, false, false);
                        }
                    }
                }

                //BuildingController
                foreach (var item in WorldManager.instance.GetBuildings())
                {
                    if (item != null)
                    {
                        var m = (item.transform.position - this.transform.position).magnitude;
                        if (m <= this.maxDamageAtRadius)
                        {
                            item.Hit(this.damage * (this.maxDamageAtRadius - m) / this.maxDamageAtRadius);
                        }
                    }
                }

                this.gameObject.SetActive(false);
                break;
            }
        }
    }
}
