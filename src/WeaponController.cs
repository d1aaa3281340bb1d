/*
 * Turns fire presses into shots through WorldManager's bullet, rocket, bomb, EMP and marker
 * managers, all fired on PLAYER_LAYER. Held fire is a flag that Update polls. The machine gun and
 * the explosive gun each keep their own next-shot time, so releasing and pressing again cannot
 * beat the rate. SetUI must be called before any special weapon fires, since ammo is spent and
 * read through it.
 */
using UnityEngine;

/// <summary>
/// The drone's guns. The machine gun fires at the reload rate while held; a special weapon fires
/// once per press, except the explosive gun, which keeps firing while held. Every special shot
/// spends its ammo through the fight UI.
/// </summary>
public class WeaponController : MonoBehaviour
{
    [Tooltip("Точка вылета снарядов (если не указано - перед дроном)")]
    public Transform gunPoint;
    [Tooltip("Урон пули пулемета")]
    public float bulletDamage = 1;
    [Tooltip("Урон ракеты")]
    public float rocketDamage = 10;
    [Tooltip("Урон дробины")]
    public float shotgunDamage = 1;
    [Tooltip("Дробин в выстреле")]
    public int shotgunPellets = 8;
    [Tooltip("Разброс дроби в градусах")]
    public float shotgunSpread = 6;
    [Tooltip("Урон разрывной пули")]
    public float explosiveDamage = 3;
    [Tooltip("Время перезарядки разрывных пуль")]
    public float explosiveReload = 0.3f;
    [Tooltip("Дальность прицеливания")]
    public float range = 300;

    const int PLAYER_LAYER = 9;

    IFightUI ui;
    /// <summary>
    /// Stays at 1 second between shots until SetReload is called.
    /// </summary>
    float reload = 1;
    bool isFiring;
    bool isFiringExplosive;
    float nextShot;
    float nextExplosiveShot;

    public void SetUI(IFightUI ui)
    {
        this.ui = ui;
    }

    /// <summary>
    /// Seconds between two machine-gun shots.
    /// </summary>
    public void SetReload(float reload)
    {
        this.reload = reload;
    }

    public void OnFireDown()
    {
        isFiring = true;
        // A press fires at once only after the cooldown has passed. A press during the cooldown
        // just sets the flag, and Update fires when the cooldown ends.
        if (Time.time >= nextShot)
            ShotMachineGun();
    }

    public void OnFireUp()
    {
        isFiring = false;
    }

    public void OnFireDownSpec(Constants.Weapons weapon, Transform lockedTarget)
    {
        // OnFireDownSpec fires without reading the ammo count, so the caller decides whether a
        // shot is allowed. Every weapon but Explosive spends its ammo before the shot.
        Vector3 from = GetMuzzle();
        Vector3 forward = transform.forward;
        WorldManager world = WorldManager.instance;

        switch (weapon)
        {
            case Constants.Weapons.RocketSimple:
                ui.SpendAmmo(weapon);
                world.rockets.Shot(from, forward * range, rocketDamage, PLAYER_LAYER);
                break;
            case Constants.Weapons.RocketAuto:
                ui.SpendAmmo(weapon);
                // With no locked target, the homing rocket flies straight along the nose like a
                // simple rocket.
                if (lockedTarget != null)
                    world.rockets.Shot(from, lockedTarget, forward, rocketDamage, PLAYER_LAYER);
                else
                    world.rockets.Shot(from, forward * range, rocketDamage, PLAYER_LAYER);
                break;
            case Constants.Weapons.Shotgun:
                ui.SpendAmmo(weapon);
                for (int i = 0; i < shotgunPellets; i++)
                {
                    // Each pellet gets its own random pitch and yaw within plus or minus
                    // shotgunSpread degrees, 6 by default. The spread is applied in the drone's
                    // frame before the forward vector, so the cone turns with the drone.
                    Quaternion spread = Quaternion.Euler(Random.Range(-shotgunSpread, shotgunSpread), Random.Range(-shotgunSpread, shotgunSpread), 0);
                    world.ShotBullet(from, transform.rotation * spread * Vector3.forward * range, shotgunDamage, PLAYER_LAYER);
                }
                break;
            case Constants.Weapons.Explosive:
                // Explosive only raises the flag here. The first round fires now if its cooldown
                // has passed, and the rest come from Update while the flag holds.
                isFiringExplosive = true;
                if (Time.time >= nextExplosiveShot)
                    ShotExplosive();
                break;
            case Constants.Weapons.Bomb:
                ui.SpendAmmo(weapon);
                // Bombs start 2 units straight below the drone, not at the muzzle, and EMP goes
                // off at the drone itself.
                world.bombs.Shot(transform.position + Vector3.down * 2);
                break;
            case Constants.Weapons.Electromagnet:
                ui.SpendAmmo(weapon);
                world.emp.Shot(transform.position);
                break;
            case Constants.Weapons.AirSupport:
                ui.SpendAmmo(weapon);
                world.markers.Shot(from, forward * range);
                break;
        }
    }

    /// <summary>
    /// Stops the held explosive gun, whichever weapon is released.
    /// </summary>
    public void OnFireUpSpec(Constants.Weapons weapon)
    {
        isFiringExplosive = false;
    }

    void Update()
    {
        // At time scale 0 no shots fire. The flags stay set, so fire that is still held resumes
        // after the pause.
        if (Time.timeScale == 0)
            return;

        if (isFiring && Time.time >= nextShot)
            ShotMachineGun();

        if (isFiringExplosive && Time.time >= nextExplosiveShot)
        {
            // Before each further explosive round, Update checks the count for that weapon. At 0
            // the flag drops, and the button must be pressed again.
            if (ui.GetAmmo()[(int)Constants.Weapons.Explosive] > 0)
                ShotExplosive();
            else
                isFiringExplosive = false;
        }
    }

    void ShotMachineGun()
    {
        WorldManager.instance.ShotBullet(GetMuzzle(), transform.forward * range, bulletDamage, PLAYER_LAYER);
        // The next shot is timed from this one, so the machine gun fires at most once per frame
        // and at most once per reload seconds.
        nextShot = Time.time + reload;
    }

    void ShotExplosive()
    {
        ui.SpendAmmo(Constants.Weapons.Explosive);
        WorldManager.instance.ShotBullet(GetMuzzle(), transform.forward * range, explosiveDamage, PLAYER_LAYER, true);
        // The explosive gun's own cooldown, 0.3 s by default, does not depend on the reload value
        // set by SetReload.
        nextExplosiveShot = Time.time + explosiveReload;
    }

    /// <summary>
    /// Without a gun point shots start 4 units ahead, clear of the drone's own collider (the marker
    /// stops at the first collider it touches).
    /// </summary>
    Vector3 GetMuzzle()
    {
        return gunPoint != null ? gunPoint.position : transform.position + transform.forward * 4;
    }
}
