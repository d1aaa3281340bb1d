/*
 * Runs the second tutorial. Init flies the drone on autopilot toward point1 with no weapon
 * selected. After 5 seconds ShowShot returns control, freezes the drone and shows the shooting
 * hint. CheckIsShooted then polls every half second until a BulletController exists in the scene.
 */
using UnityEngine;

public class Tutorial02Contoller : ITutorialContoller
{
    public GameObject tank;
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
        WorldManager.instance.fightUI.GetJoystick().ResetTarget();
        WorldManager.instance.fightUI.SetControlEnabled(true);
        WorldManager.instance.fightUI.SetMessage(null);
        tutorial.Show(new Vector2(1050, 120), Vector2.one, Localizator.s("tutorial_canshot"), TutorialHighlight.Direction.FromLeft);

        WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(false);

        // The poll is started only after the drone is frozen, so the player fires from a
        // standstill.
        InvokeRepeating("CheckIsShooted", 0.5f, 0.5f);
    }

    void CheckIsShooted()
    {
        // Any BulletController in the scene counts, whoever fired it. Once one is found, the drone
        // moves again and CancelInvoke stops the poll, so this step runs once.
        var bullet = FindObjectOfType <BulletController>();
        if(bullet != null)
        {
            tutorial.Hide();
            WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(true);

            CancelInvoke();

            WorldManager.instance.fightUI.SetMessage(Localizator.s("tutorial_killtank"));
            Analytics.LogEvent("tutorial_MachineGunShooted");
        }
    }

}
