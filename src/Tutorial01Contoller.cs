/*
 * Runs the first tutorial as a timed chain of Invoke and InvokeRepeating steps. Init flies the
 * drone on autopilot toward point1. After 5 seconds EnableControls returns control and waits for
 * the first joystick input. 4 seconds later ShowPauseHint points at pauseBtn. CheckIsPauseClosed
 * then polls until the pause window closes, and CheckWaypoints polls until no TutorialWaypoint
 * remains, then completes the mission.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial01Contoller : ITutorialContoller {
            
    public GameObject pauseBtn;
    public Transform point1;

    public TutorialHighlight tutorial { get; private set; }
    WindowPauseController pauseWindow;
    /// <summary>
    /// Holds the waypoint count captured when the pause window closes. Progress is this value minus
    /// the waypoints still in the scene.
    /// </summary>
    int initialWCount;

	public override void Init()
	{
        tutorial = WorldManager.instance.fightUI.GetTutorial();

        // Invoke finds the method by its name string, so renaming EnableControls requires changing
        // this string too.
        Invoke("EnableControls", 5f);

        WorldManager.instance.fightUI.SetControlEnabled(false);
        WorldManager.instance.fightUI.SetMessage(Localizator.s("autopilot"));
        WorldManager.instance.fightUI.GetJoystick().SetTarget(point1.position);

        PlayerInfo.ResetAmmo();
        WorldManager.instance.fightUI.ReadAmmo();
    }

    void EnableControls()
    {
        tutorial.Show(new Vector2(203, 195), Vector2.one * 1.5f, Localizator.s("tutorial_flight_control"), TutorialHighlight.Direction.FromRight);
        Analytics.LogEvent("tutorial_flight_control");

        WorldManager.instance.fightUI.SetControlEnabled(true);
        WorldManager.instance.fightUI.SetMessage(null);
        WorldManager.instance.fightUI.GetJoystick().ResetTarget();

        // Freezes the drone so it waits in place until the joystick handler below unfreezes it.
        WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(false);

        // Runs once, because the handler unsubscribes itself on the first joystick change. It then
        // unfreezes the drone and shows the pause hint after 4 seconds.
        WorldManager.instance.fightUI.GetJoystick().SetOnChanged(()=> {

            WorldManager.instance.fightUI.GetJoystick().SetOnChanged(null);
            tutorial.Hide();
            WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(true);

            Invoke("ShowPauseHint", 4f);

        });

    }

    void ShowPauseHint()
    {

        Analytics.LogEvent("tutorial_settings");
        // The callback passed with pauseBtn shows the next hint. The drone is frozen right after
        // this call and stays frozen until CheckIsPauseClosed runs its branch.
        tutorial.Show(new Vector2(1217, 662), Vector2.one, Localizator.s("tutorial_settings"), TutorialHighlight.Direction.FromLeft, pauseBtn,()=> {

            tutorial.Show(new Vector2(732, 317), Vector2.one * 0.8f, Localizator.s("tutorial_setinverse"), TutorialHighlight.Direction.FromTop);
            Analytics.LogEvent("tutorial_setinverse");

            pauseWindow = FindObjectOfType<WindowPauseController>();
            // The buttons are hidden here and restored by CheckIsPauseClosed once the window is
            // inactive.
            pauseWindow.HideButtons();

          
            InvokeRepeating("CheckIsPauseClosed", 0.5f, 0.5f);
        });
        WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(false);
    }

    void CheckIsPauseClosed()
    {
        // A window that is destroyed and one that is deactivated both count as closed.
        if(pauseWindow ==null || !pauseWindow.gameObject.activeSelf)
        {

            if (pauseWindow != null)
                pauseWindow.ShowButtons();

            WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(true);
            tutorial.Hide();
            // CancelInvoke with no arguments stops every pending invoke on this component,
            // including this repeating poll, before the waypoint poll starts.
            CancelInvoke();

            var wps = FindObjectsOfType<TutorialWaypoint>();
            initialWCount = wps.Length;
            // Right after capture the count reads zero of the total, e.g. 0/5 with five waypoints.
            WorldManager.instance.fightUI.SetMessage(Localizator.s("tutorial_flightall") + ": " + (initialWCount - wps.Length) + "/" + initialWCount);
            Analytics.LogEvent("tutorial_IsPauseClosed");

            InvokeRepeating("CheckWaypoints", 1f, 1f);
        }
    }

    void CheckWaypoints()
    {
        // Recounts the live waypoints every second. With 5 at start and 3 left, the message shows
        // 2/5. At zero it completes the mission and stops polling.
        var wps = FindObjectsOfType<TutorialWaypoint>();
        WorldManager.instance.fightUI.SetMessage(Localizator.s("tutorial_flightall") + ": " + (initialWCount - wps.Length) + "/" + initialWCount);
        if(wps.Length == 0)
        {
            WorldManager.instance.MissionComplete();
            CancelInvoke();
        }
    }

}
