/*
 * Runs the fifth tutorial, which covers air support. Init flies the drone on autopilot toward
 * point1 with no weapon. After 5 seconds ShowShot grants rockets and air-support charges, freezes
 * the drone and highlights switchBtn. Its callback shows the marker hint and starts
 * CheckIsShooted, which waits for a MarkerController before releasing the drone.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial05Contoller : ITutorialContoller
{
    public GameObject switchBtn;
    public Transform point1;

    public TutorialHighlight tutorial { get; private set; }
    WindowPauseController pauseWindow;

	public override void Init()
	{
        tutorial = WorldManager.instance.fightUI.GetTutorial();

        Invoke("ShowShot", 5f);

        WorldManager.instance.fightUI.SetControlEnabled(false);
        WorldManager.instance.fightUI.SetMessage(Localizator.s("autopilot"));
        WorldManager.instance.fightUI.GetJoystick().SetTarget(point1.position);

        PlayerInfo.ResetAmmo();
        WorldManager.instance.fightUI.ReadAmmo();
        WorldManager.instance.fightUI.SetWeapon(Constants.Weapons.None);
        WorldManager.instance.fightUI.UpdateUI();
    }

    void ShowShot()
    {
        // Grants 100 rockets and 30 air-support charges but selects RocketSimple. The hint on
        // switchBtn then asks the player to change weapons.
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.RocketSimple, 100);
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.AirSupport, 30);

        WorldManager.instance.fightUI.SetWeapon(Constants.Weapons.RocketSimple);
        WorldManager.instance.fightUI.ReadAmmo();
        WorldManager.instance.fightUI.UpdateUI();

        WorldManager.instance.fightUI.GetJoystick().ResetTarget();
        WorldManager.instance.fightUI.SetControlEnabled(true);
        WorldManager.instance.fightUI.SetMessage(null);

        WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(false);

        tutorial.Show(new Vector2(1140, 305), Vector2.one*1f, Localizator.s("tutorial_chooseair"), TutorialHighlight.Direction.FromLeft, switchBtn, ()=> {
            Analytics.LogEvent("tutorial_setmarker");
            tutorial.Show(new Vector2(1138, 226), Vector2.one * 1f, Localizator.s("tutorial_setmarker"), TutorialHighlight.Direction.FromLeft);
            // Polling begins only after the switch-button callback runs.
            InvokeRepeating("CheckIsShooted", 0.5f, 0.5f);
        });
    }

    void CheckIsShooted()
    {
        // Any MarkerController in the scene counts as success. The poll then stops via
        // CancelInvoke, and the kill-all message replaces the hint.
        var marker = FindObjectOfType<MarkerController>();
        if (marker != null)
        {
            WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(true);

            tutorial.Hide();
            CancelInvoke();
            Analytics.LogEvent("tutorial_airstrikemade");
            WorldManager.instance.fightUI.SetMessage(Localizator.s("tutorial_killall"));
        }
    }

}
