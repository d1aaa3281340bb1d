/*
 * Abstract MonoBehaviour contract for a drone component: callers set up, move, aim, query and
 * damage a drone only through these members, and every concrete drone subclass must implement all
 * of them. SetJoystick links the drone to an IFightUI.
 */
using UnityEngine;

public abstract class IDrone : MonoBehaviour
{
    public abstract void InitDrone(DroneInfo droneInfo);
    public abstract void OnMissionAreaLeaved();
    public abstract void SetPosition(Vector3 position);
    public abstract Vector3 GetPosition();
    public abstract void SetRotation(Vector3 rotation);
    public abstract Vector3 GetRotation();
    public abstract Vector3 GetForward();
    public abstract void SetJoystick(IFightUI ui);
    public abstract void SetBullet();
    public abstract WeaponController GetMachineGun();
    public abstract float GetParam(DroneParam param);
    public abstract float MakeDamage(float damage);
    public abstract float GetDistance();
    public abstract float GetVelocity();
    public abstract float GetShotSpeed();
}
