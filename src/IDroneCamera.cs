/*
 * Abstract MonoBehaviour contract for a camera bound to a drone through SetDrone, with follow
 * on/off control and switching between camera types from DroneCameraController.CamType.
 */
using UnityEngine;

public abstract class IDroneCamera : MonoBehaviour
{
    public abstract void SetDrone(IDrone drone);
    public abstract void SetPosition(Vector3 position);
    public abstract void SetRotation(Vector3 rotation);
    /// <summary>
    /// Protected, unlike the other members, so only the camera class hierarchy can call it.
    /// </summary>
    protected abstract void FollowTarget(float deltaTime);
    public abstract void SetFollowing(bool following);
    public abstract bool GetFollowing();
    public abstract Camera GetCamera();
    public abstract DroneCameraController.CamType GetCurrentCam();
    public abstract void ToggleCam();
    public abstract void SetMainCam();
}
