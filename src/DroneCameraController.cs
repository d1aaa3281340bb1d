/*
 * Positions the fight camera from the drone's position and heading. It does this in LateUpdate,
 * which runs after every Update of the frame. SetDrone turns following on and snaps the camera
 * into place, and ToggleCam and SetMainCam switch the view and snap again. SetFollowing(false)
 * freezes the camera where it stands, while SetPosition and SetRotation still move it directly.
 */
using UnityEngine;

/// <summary>
/// The fight camera: behind and above the drone (Main), or under it looking straight down with the
/// drone's heading at the top of the screen (Bottom, for bombing).
/// </summary>
public class DroneCameraController : IDroneCamera
{
    public enum CamType
    {
        Main,
        Bottom
    }

    [Tooltip("Расстояние позади дрона")]
    public float distance = 12;
    [Tooltip("Высота над дроном")]
    public float height = 4;
    [Tooltip("Куда смотрит камера: точка впереди дрона")]
    public float lookAhead = 20;
    [Tooltip("Скорость следования")]
    public float followSpeed = 8;
    [Tooltip("Нижняя камера: расстояние под дроном")]
    public float bottomHeight = 2;

    IDrone drone;
    Camera cam;
    bool isFollowing;
    CamType currentCam = CamType.Main;

    void Awake()
    {
        cam = GetComponent<Camera>();
    }

    public override void SetDrone(IDrone drone)
    {
        this.drone = drone;
        SetFollowing(true);
        Snap();
    }

    public override void SetPosition(Vector3 position)
    {
        transform.position = position;
    }

    public override void SetRotation(Vector3 rotation)
    {
        transform.eulerAngles = rotation;
    }

    void LateUpdate()
    {
        // Following pauses while the drone object is inactive in the hierarchy, as it is after the
        // drone is lost, so the camera holds its last place.
        if (isFollowing && drone != null && drone.gameObject.activeInHierarchy)
            FollowTarget(Time.deltaTime);
    }

    /// <summary>
    /// The main view eases toward its place behind the drone; the bottom view stays fixed to it.
    /// </summary>
    protected override void FollowTarget(float deltaTime)
    {
        Vector3 dronePosition = drone.GetPosition();
        Vector3 forward = drone.GetForward();

        if (currentCam == CamType.Bottom)
        {
            SetPosition(dronePosition + Vector3.down * bottomHeight);
            SetRotation(new Vector3(90, drone.GetRotation().y, 0));
        }
        else
        {
            Vector3 place = dronePosition - forward * distance + Vector3.up * height;
            // Each frame the camera closes followSpeed × deltaTime of the gap, capped at 1. At
            // followSpeed 8 and 60 fps that is about 0.13 of the gap per frame. A frame of 0.125 s
            // or longer lands exactly on the place.
            SetPosition(Vector3.Lerp(transform.position, place, Mathf.Min(1, followSpeed * deltaTime)));
            transform.LookAt(dronePosition + forward * lookAhead);
        }
    }

    void Snap()
    {
        if (drone != null)
        {
            // Snap runs whether or not following is on.
            transform.position = drone.GetPosition() - drone.GetForward() * distance + Vector3.up * height;
            // With deltaTime 0 the main view's lerp factor is 0, so the position set just above
            // stays and only the LookAt applies. In the bottom view the camera jumps straight
            // under the drone.
            FollowTarget(0);
        }
    }

    public override void SetFollowing(bool following)
    {
        isFollowing = following;
    }

    public override bool GetFollowing()
    {
        return isFollowing;
    }

    public override Camera GetCamera()
    {
        return cam;
    }

    public override CamType GetCurrentCam()
    {
        return currentCam;
    }

    public override void ToggleCam()
    {
        // Switching views snaps at once instead of easing from the old view.
        currentCam = currentCam == CamType.Main ? CamType.Bottom : CamType.Main;
        Snap();
    }

    public override void SetMainCam()
    {
        currentCam = CamType.Main;
        Snap();
    }
}
