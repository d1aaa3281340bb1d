/*
 * Drives a destroyable unit along a waypoint route and handles stuns, stopping near the drone,
 * incoming projectiles and death. Start hides the waypoint markers, records the starting health
 * and physics parts, and picks the first waypoint. FixedUpdate turns toward the current target at
 * angSpeed, then drives to it, after which SetNextWaypoint picks the next one. While the drone is
 * within stopRadius, motion pauses and then resumes. While a disable timer runs, nothing moves.
 * Hit subtracts damage, spawns effects, and on death reports to the world manager before
 * destroying the object.
 */
using UnityEngine;

public class VechicleController : MonoBehaviour, IDestroyableEnemy
{
	[Tooltip ("Объекты-метки. При запуске они исчезают")]
	public Transform[] waypoints;
	[Tooltip ("Зациклить движение")]
	public bool loopWaypoints;
	[Tooltip ("Скорость объекта в unit/с")]
	public float speed;
	[Tooltip ("Скорость поворота объекта в град/с")]
	public float angSpeed = 180;
	[Tooltip ("Как точно нужно заехать в waypoint, чтобы считать, что доехали до него")]
	public float accuracy = 10;
	[Tooltip ("Коррекция угла модели (если модель повернута лицом не туда)")]
	public float angleCorr;
	[Tooltip ("Радиус, при попадании дрона в который юнит останавливается")]
	public float stopRadius;
	/// <summary>
	/// This is set in Start from stopRadius and compared with the squared distance to the drone.
	/// </summary>
	private float stopRadiusSqr;
	[Tooltip ("Здоровье")]
	public float health = 2;
	/// <summary>
	/// Seconds of stun left: Disable sets it and FixedUpdate counts it down.
	/// </summary>
	private float disableTime;
    [Tooltip("Цена за уничтожение")]
    public long price = 100000;
    [Tooltip("Является ли врагом")]
    public bool isEnemy = true;
	private BoxCollider collider;

    
	private Rigidbody rb;

	private bool isMoving;
	private bool isRotating;

	/// <summary>
	/// These flags record which phase the drone's approach interrupted, so that phase resumes once
	/// the drone leaves.
	/// </summary>
	private bool needRestoreMoving;
	private bool needRestoreRotate;
    
    public float startHealth { get; private set; }

    /// <summary>
    /// The value -1 makes the first SetNextWaypoint call advance to index 0.
    /// </summary>
    private int currentWaypoint = -1;

	private Vector3 step = Vector3.zero;
	private Vector3 target = Vector3.zero;

    public bool isDisabled { get; private set; }


	// Use this for initialization
	void Start ()
	{
        // Layer 11 is the layer MissionAreaCollider reports to its callback.
        this.gameObject.layer = 11;
		this.stopRadiusSqr = this.stopRadius * this.stopRadius;
        // Starting health comes from the inspector value, so GetHealthProc and the health label
        // start at 1.
        this.startHealth = this.health;
        this.collider = this.gameObject.transform.GetOrAddComponent<BoxCollider>();
        this.rb = this.gameObject.transform.GetOrAddComponent<Rigidbody>();
		foreach (var item in waypoints)
	    {
	        if (item != null)
	        {
	            item.gameObject.SetActive(false);
	        }
	    }
	    SetNextWaypoint();
	}

    public long GetPrice()
	{
        return this.price;
	}

    public bool IsEnemy()
    {
        return this.isEnemy;
    }

    public float GetHealthProc()
    {
        return health / startHealth;
    }

    public GameObject GetGameObject()
	{
 		return gameObject;
 	}

    void SetNextWaypoint()
    {

        // The unit advances while waypoints remain, or always when looping. With 3 waypoints and
        // looping, the indices run 0, 1, 2, 0, and so on; without looping, the unit stops after
        // index 2.
        if (currentWaypoint < waypoints.Length - 1 || loopWaypoints)
        {
            // An empty waypoint list stops the unit, even when looping is on.
            if (waypoints.Length > 0)
            {
                if (loopWaypoints && currentWaypoint >= waypoints.Length - 1)
                {
                    currentWaypoint = 0;
                } else
                {
                    currentWaypoint++;
                }

                if (waypoints[currentWaypoint] != null)
                {
                    target = waypoints[currentWaypoint].position;
                    // The target keeps the unit's current height, so steering and arrival work
                    // only on x and z.
                    target = new Vector3(target.x, transform.position.y, target.z);
                    step = (target - transform.position).normalized * speed;
                   
                    if (this.rb != null)
                    {
                        this.rb.velocity = Vector3.zero;
                        this.rb.angularVelocity = Vector3.zero;
                    }
                    
                    // Each new waypoint begins with a turn, and driving starts only when the turn
                    // finishes.
                    isMoving = false;
                    isRotating = true;
                }

                else
                {
                    // A null waypoint entry stops the route at that point instead of being
                    // skipped.
                    step = Vector3.zero;
                    isMoving = false;
                    isRotating = false;
                }
            }
            else
            {
                step = Vector3.zero;
                isMoving = false;
                isRotating = false;
            }
        }
        else
        {
            step = Vector3.zero;
            isMoving = false;
            isRotating = false;
        }
    }

    void FixedUpdate()
    {
        // While the disable timer is positive, the unit does not drive, turn or react to the
        // drone.
        if (this.disableTime <= 0)
        {
            this.isDisabled = false;
            
            if (isMoving)
            {
                bool arrived = false;
                // Arrival is a square test with x and z each within accuracy; for example, with
                // accuracy 10, an offset of (8, 0, 9) counts as arrived.
                if (Mathf.Abs(transform.position.x - target.x) < accuracy)
                {
                    if (Mathf.Abs(transform.position.z - target.z) < accuracy)
                    {
                        if (this.rb != null)
                        {
                            this.rb.velocity = Vector3.zero;
                            this.rb.angularVelocity = Vector3.zero;
                        }

                        SetNextWaypoint();
                        arrived = true;
                    }
                }
                if (!arrived)
                {
                    if (this.rb != null)
                    {
                        // With a rigidbody, the force is re-aimed at the target every step and the
                        // body accelerates, so speed acts as a force here; without one, speed is a
                        // distance per fixed step.
                        step = (target - rb.position).normalized * speed;
                        this.rb.AddForce(step);
                        // Facing follows the velocity, with the model's correction, only above
                        // a speed of 1, so the heading stays stable when nearly stopped.
                        if (this.rb.velocity.sqrMagnitude > 1)
                        {
                            var rotation = rb.rotation;
                            rotation.eulerAngles = new Vector3(rotation.eulerAngles.x, Mathf.Atan2(this.rb.velocity.x, this.rb.velocity.z) * Mathf.Rad2Deg + angleCorr, rotation.eulerAngles.z);
                            this.rb.MoveRotation(rotation);
                        }
                    } else
                    {
                        transform.position = transform.position + step;
                    }
                }
            }
            if (isRotating)
            {
                if (this.rb != null)
                {
                    var rotation = rb.rotation;
                    var targetYaw = Mathf.Atan2(target.x - transform.position.x, target.z - transform.position.z) * Mathf.Rad2Deg + angleCorr;
                    // The unit turns by angSpeed * fixedDeltaTime in the direction of the shorter
                    // arc; for example, 180 degrees per second at a 0.02 second step is 3.6
                    // degrees per step.
                    rotation.eulerAngles += new Vector3(0, Mathf.DeltaAngle(rotation.eulerAngles.y, targetYaw) > 0 ? angSpeed * Time.fixedDeltaTime : -angSpeed * Time.fixedDeltaTime, 0);
                    // When the remaining angle is less than one step, the yaw snaps to the target
                    // and driving begins.
                    if (Mathf.Abs(Mathf.DeltaAngle(rotation.eulerAngles.y, targetYaw)) < angSpeed * Time.fixedDeltaTime)
                    {
                        this.isRotating = false;
                        this.isMoving = true;
                        rotation.eulerAngles = new Vector3(rotation.eulerAngles.x, targetYaw, rotation.eulerAngles.z);
                    }
                    this.rb.MoveRotation(rotation);
                } else
                {
                    // Without a rigidbody, the turn finishes in a single step.
                    this.isRotating = false;
                    this.isMoving = true;
                    transform.LookAt(target);
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, angleCorr, transform.eulerAngles.z);
                }
           
            
            }
            if (this.stopRadius > 0)
            {
                if (WorldManager.instance.GetDrone() != null && (WorldManager.instance.GetDrone().transform.position - this.transform.position).sqrMagnitude < this.stopRadiusSqr) {
                        // A phase is saved only while the unit is moving or turning, so later
                        // frames inside the radius, with both flags already false, keep the saved
                        // values.
                        if (isMoving || isRotating) {
                            needRestoreMoving = isMoving;
                            needRestoreRotate = isRotating;
                            this.isMoving = false;
                            this.isRotating = false;
                        }

                        Debug.DrawLine(this.transform.position, WorldManager.instance.droneObject.transform.position, Color.green);

                } else {
                        // When the drone leaves the radius, at most one phase is restored per
                        // frame, and moving takes priority over turning.
                        if (needRestoreMoving) {
                            needRestoreMoving = false;
                            this.isMoving = true;
                        } else if (needRestoreRotate) {
                            needRestoreRotate = false;
                            this.isRotating = true;
                        } else {
                            if (WorldManager.instance.droneObject) {
                                Debug.DrawLine (this.transform.position, WorldManager.instance.droneObject.transform.position, Color.red);
                            }
						}
                }
            }
        } else
        {
            this.isDisabled = true;
            // Inside FixedUpdate, Time.deltaTime equals the fixed step, so Disable(15) holds the
            // unit for about 15 seconds.
            this.disableTime -= Time.deltaTime;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (WorldManager.IsReady() == false)
            return;
        if (this.gameObject == null)
            return;
        // Being rammed by the drone costs this unit 50 health and reports a crash at the first
        // contact point.
        if (collision.gameObject.layer == 8)
        {
            Hit(50, true);
            var contact = collision.contacts[0];
            WorldManager.instance.DroneCrashed(contact.point);            
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (WorldManager.IsReady() == false)
            return;
        if (this.gameObject == null)
            return;
        if (this.gameObject.activeSelf == false)
            return;
        if (other.gameObject.layer == 9 || other.gameObject.layer == 10)
        {
            // A projectile is deactivated before it deals damage, so one that has already hit
            // something this step is skipped.
            if (other.gameObject.activeSelf)
            {
                other.gameObject.SetActive(false);
                var bullet = other.GetComponent<BulletController>();
                if (bullet != null)
                {
                    Hit(bullet.damage, bullet.isExplosive, true);
                }

                var rocket = other.GetComponent<RocketController>();
                if (rocket != null)
                {
                    // Rockets always pass isBigBullet true, so a hit they survive shows the small
                    // explosion rather than the shot effect.
                    Hit(rocket.damage, true, true);
                }
            }
        }
    }

    
	/// <summary>
	/// When health reaches zero or below, ObjectDied is reported once and the object is destroyed;
	/// further hits in the same frame, before the destroy takes effect, are ignored.
	/// </summary>
	public void Hit(float damage, bool isBigBullet = true, bool expl = true)
	{
		if (this.health <= 0)
			return;
		this.health -= damage;
		if (this.health <= 0)
		{
            // The bomb and the air strike pass expl as false, so no effect spawns here for their
            // hits.
            if (expl)
                WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Big, this.collider.gameObject.transform.position, Vector3.one);
           
            OnDied();
            Destroy(gameObject);
		}
		else
        {
            if (expl)
            {
                if (isBigBullet)
                {
			        WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Small, this.collider.gameObject.transform.position, Vector3.one);
			    }
			    else
			    {
				    WorldManager.instance.MakeExplosion(ExplosionManager.Explosion.Shot, this.collider.gameObject.transform.position, Vector3.one);
			    }
            }
		}
	}

	public void Disable(float time)
	{
		// The timer is overwritten rather than added to, so a second pulse resets it to the full
		// duration.
		this.disableTime = time;
	}

	void OnDied()
	{
		WorldManager.instance.ObjectDied(this);
    }
}
