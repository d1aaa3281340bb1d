using UnityEngine;

/// <summary>
/// The player's drone: its stats from DroneInfo, health, and the hits it takes from enemy bullets.
/// Flying is DronePhysics' job and shooting WeaponController's, both on the same object.
/// </summary>
public class DroneController : IDrone
{
    DroneInfo info;
    float health;
    float maxHealth;
    DronePhysics physics;
    WeaponController machineGun;

    public override void InitDrone(DroneInfo droneInfo)
    {
        info = droneInfo;
        maxHealth = droneInfo.health;
        health = maxHealth;
        gameObject.layer = 8;

        physics = GetComponent<DronePhysics>();
        machineGun = GetComponent<WeaponController>();
        physics.SetSpeed(droneInfo.speed);
        SetBullet();
    }

    /// <summary>
    /// Called by the game area once its countdown outside the area has run out.
    /// </summary>
    public override void OnMissionAreaLeaved()
    {
        if (WorldManager.instance != null)
            WorldManager.instance.DroneCrashed(GetPosition());
    }

    public override void SetPosition(Vector3 position)
    {
        transform.position = position;
    }

    public override Vector3 GetPosition()
    {
        return transform.position;
    }

    public override void SetRotation(Vector3 rotation)
    {
        transform.eulerAngles = rotation;
    }

    public override Vector3 GetRotation()
    {
        return transform.eulerAngles;
    }

    public override Vector3 GetForward()
    {
        return transform.forward;
    }

    public override void SetJoystick(IFightUI ui)
    {
        physics.SetJoystick(ui.GetJoystick());
    }

    /// <summary>
    /// Arms the machine gun with the drone's reload.
    /// </summary>
    public override void SetBullet()
    {
        machineGun.SetReload(GetShotSpeed());
    }

    public override WeaponController GetMachineGun()
    {
        return machineGun;
    }

    public override float GetParam(DroneParam param)
    {
        switch (param)
        {
            case DroneParam.Health:
                return health;
            case DroneParam.MaxHealth:
                return maxHealth;
        }
        return 0;
    }

    /// <summary>
    /// Returns the health left, never below zero.
    /// </summary>
    public override float MakeDamage(float damage)
    {
        health = Mathf.Max(0, health - damage);
        return health;
    }

    public override float GetDistance()
    {
        return physics.distance;
    }

    public override float GetVelocity()
    {
        return physics.velocity;
    }

    /// <summary>
    /// Seconds between two machine-gun shots.
    /// </summary>
    public override float GetShotSpeed()
    {
        return info.reload;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!WorldManager.IsReady())
            return;
        // Only enemy bullets (layer 10) hurt; the drone's own shots start inside it on layer 9.
        if (other.gameObject.layer == 10 && other.gameObject.activeSelf)
        {
            BulletController bullet = other.GetComponent<BulletController>();
            if (bullet != null)
            {
                other.gameObject.SetActive(false);
                WorldManager.instance.DroneHit(bullet.damage);
            }
        }
    }
}
