/*
 * Runs the third tutorial. After an autopilot leg toward point1, ShowShot grants rocket, explosive
 * and shotgun ammo, selects RocketSimple and highlights switchBtn. The callback given with that
 * highlight shows the extra-weapon hint and starts CheckIsShooted. CheckIsShooted polls every half
 * second for a rocket or a bullet, then releases the drone and shows the kill-all message.
 */
using UnityEngine;

public class Tutorial03Contoller : ITutorialContoller
{
    public GameObject tank;
    public GameObject helicopter;
    public GameObject house;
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

        // Ammo is set before ReadAmmo and UpdateUI so the refreshed UI shows the new counts and
        // the RocketSimple selection.
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.RocketSimple, 100);
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.Explosive, 200);
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.Shotgun, 200);

        WorldManager.instance.fightUI.SetWeapon(Constants.Weapons.RocketSimple);
        WorldManager.instance.fightUI.ReadAmmo();
        WorldManager.instance.fightUI.UpdateUI();

        WorldManager.instance.fightUI.GetJoystick().ResetTarget();
        WorldManager.instance.fightUI.SetControlEnabled(true);
        WorldManager.instance.fightUI.SetMessage(null);

        WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(false);

        // Polling starts only inside this callback, so no shot is checked until the highlight
        // invokes it.
        tutorial.Show(new Vector2(1140, 305), Vector2.one * 1f, Localizator.s("tutorial_canswitch"), TutorialHighlight.Direction.FromLeft, switchBtn,()=>{
            Analytics.LogEvent("tutorial_addshot");
            tutorial.Show(new Vector2(1138, 226), Vector2.one*1f, Localizator.s("tutorial_addshot"), TutorialHighlight.Direction.FromLeft);
            InvokeRepeating("CheckIsShooted", 0.5f, 0.5f);
        });
    }

    void CheckIsShooted()
    {
        var rocket = FindObjectOfType<RocketController>();
        var bullet = FindObjectOfType<BulletController>();
        // Either a RocketController or a BulletController is enough. Firing the preselected rocket
        // therefore passes the step without switching weapons.
        if (rocket != null || bullet!=null)
        {
            Analytics.LogEvent("tutorial_AddWeaponShooted");
            WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(true);

            tutorial.Hide();
            WorldManager.instance.fightUI.SetMessage(Localizator.s("tutorial_killall"));


            CancelInvoke();
        }
    }

}
