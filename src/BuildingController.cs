/*
 * Makes a scene object a destructible target that reports its price, enemy flag and health ratio
 * through IDestroyableEnemy. It takes damage from objects that enter its trigger or hit its
 * collider, spawns explosions through WorldManager and reports its death once. Start sets up the
 * collider and a tick once a second that turns the disableTime countdown, set by Disable, into the
 * isDisabled flag. Bullets and rockets are deactivated on contact and their damage is subtracted.
 * Layer-8 contacts are reported as drone crashes and, when isExplosive is set, cost 50 health
 * through Hit.
 */
using UnityEngine;

public class BuildingController : MonoBehaviour, IDestroyableEnemy
{
    [Tooltip("Является ли врагом")]
    public bool isEnemy = false;
    /// <summary>
    /// Countdown in one-second ticks, written by Disable and decremented by UpdateDisable.
    /// </summary>
    float disableTime = 0;
    bool died = false;
    Collider collider;

    public float startHealth { get; private set; }

    [Tooltip("Здоровье")]
    public float health = 5.0f;
    [Tooltip("Цена за уничтожение")]
    public long price = 100000L;
    [Tooltip("Взрывать здание, если в него влетел дрон или он расстрелян пулями")]
    public bool isExplosive = true;

    public bool isDisabled { get; private set; }

    void Start()
    {
        gameObject.layer = 11;
        // Without a MeshCollider, a BoxCollider is reused or added and made a trigger, so contacts
        // arrive in OnTriggerEnter. An existing MeshCollider is kept as configured.
        if (gameObject.GetComponent<MeshCollider>() == null)
        {
            collider = gameObject.transform.GetOrAddComponent<BoxCollider>();
            collider.isTrigger = true;
        }
        else
        {
            collider = gameObject.transform.GetOrAddComponent<MeshCollider>();
        }

        // Recorded before any damage so GetHealthProc gives a fraction of the starting health:
        // health 5 after a 2-damage bullet gives 3/5 = 0.6.
        startHealth = health;
        // Clears any earlier repeating invoke so only one tick runs.
        CancelInvoke();
        InvokeRepeating("UpdateDisable", 1, 1);
    }

    public long GetPrice()
    {
        return price;
    }

    public bool IsEnemy()
    {
        return isEnemy;
    }

    public float GetHealthProc()
    {
        return health / startHealth;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    /// <summary>
    /// Disable(3) gives three ticks with isDisabled true (3→2→1→0), and the fourth tick clears it.
    /// A fractional time such as 2.5 also lasts three ticks, because the check is only &lt;= 0.
    /// </summary>
    void UpdateDisable()
    {
        if (disableTime <= 0)
        {
            isDisabled = false;
        }
        else
        {
            isDisabled = true;
            disableTime--;
        }
    }

    public void Disable(float time)
    {
        disableTime = time;
    }

    void OnTriggerEnter(Collider other)
    {
        if (WorldManager.IsReady())
        {
            if (gameObject != null && gameObject.activeSelf)
            {

                if (other.gameObject.layer == 8)
                {
                    if (isExplosive)
                        Hit(50);
                    WorldManager.instance.DroneCrashed(other.gameObject.transform.position);
                }

                if (other.gameObject.layer == 9 && other.gameObject.activeSelf)
                {
                    other.gameObject.SetActive(false);
                    BulletController bc = other.GetComponent<BulletController>();
                    if (bc != null)
                    {
                        health -= bc.damage;
                        // Destruction by bullets needs isExplosive. Otherwise the hit only shows a
                        // Small explosion for explosive bullets or a Shot effect for the rest,
                        // even at zero health.
                        if (health <= 0 && isExplosive)
                        {
                            WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Big, other.gameObject.transform.position, Vector3.one);
                            OnDied();
                            Destroy(gameObject);
                        }
                        else if (bc.isExplosive)
                        {
                            WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Small, other.gameObject.transform.position, Vector3.one);
                        }
                        else
                        {
                            WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Shot, other.gameObject.transform.position, Vector3.one);
                        }
                    }
                    RocketController rc = other.GetComponent<RocketController>();
                    if (rc != null)
                    {
                        health -= rc.damage;
                        if (health <= 0 && isExplosive)
                        {
                            WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Big, other.gameObject.transform.position, Vector3.one);
                            OnDied();
                            Destroy(gameObject);
                        }
                        else
                        {
                            WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Small, other.gameObject.transform.position, Vector3.one);
                        }
                    }
                }
            }
        }
    }

    public void Hit(float damage)
    {
        health -= damage;
        // Unlike the bullet and rocket paths, Hit destroys the building at zero health whether or
        // not isExplosive is set. The explosion is placed at this building's collider.
        if (health <= 0)
        {
            WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Big, collider.gameObject.transform.position, Vector3.one);
            OnDied();
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (WorldManager.IsReady())
        {
            if (collision.gameObject.layer == 8)
            {
                if (isExplosive)
                    Hit(50);
                WorldManager.instance.DroneCrashed(collision.gameObject.transform.position);
            }
        }
    }

    void OnDied()
    {
        // Hits later in the same frame, before Destroy takes effect, report nothing more.
        if (died)
            return;
        died = true;
        WorldManager.instance.ObjectDied(this);
    }
}
