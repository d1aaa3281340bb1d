/*
 * Runs the fourth tutorial, which covers the camera button and bombing. Init grants 100 bombs and
 * selects Bomb while the autopilot flies to point1. After 7 seconds ShowShot freezes the drone and
 * chains two hints on camBtn, then a bomb hint. Only then does it start CheckIsShooted, which
 * waits for a BombController to appear.
 */
using UnityEngine;

public class Tutorial04Contoller : ITutorialContoller
{
    public GameObject camBtn;
    public Transform point1;

    public TutorialHighlight tutorial { get; private set; }
    WindowPauseController pauseWindow;

	public override void Init()
	{
        tutorial = WorldManager.instance.fightUI.GetTutorial();

        Invoke("ShowShot", 7f);

        WorldManager.instance.fightUI.SetControlEnabled(false);
        WorldManager.instance.fightUI.SetMessage(Localizator.s("autopilot"));
        WorldManager.instance.fightUI.GetJoystick().SetTarget(point1.position);

        PlayerInfo.ResetAmmo();
        // Bomb ammo is set after ResetAmmo so the reset cannot clear it.
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.Bomb, 100);

        WorldManager.instance.fightUI.SetWeapon(Constants.Weapons.Bomb);
        WorldManager.instance.fightUI.ReadAmmo();
        WorldManager.instance.fightUI.UpdateUI();
    }

    void ShowShot()
    {

        WorldManager.instance.fightUI.GetJoystick().ResetTarget();
        WorldManager.instance.fightUI.SetControlEnabled(true);
        WorldManager.instance.fightUI.SetMessage(null);

        WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(false);

        tutorial.Show(new Vector2(1127, 665), Vector2.one * 1f, Localizator.s("tutorial_camera1"), TutorialHighlight.Direction.FromLeft, camBtn, ()=>{
            Analytics.LogEvent("tutorial_camera2");
            // Nested callbacks on the same button and position enforce a strict order: camera1,
            // then camera2, then the bomb hint. Each step's callback shows the next one.
            tutorial.Show(new Vector2(1127, 665), Vector2.one * 1f, Localizator.s("tutorial_camera2"), TutorialHighlight.Direction.FromLeft, camBtn, () => {
                Analytics.LogEvent("tutorial_bombshot");
                tutorial.Show(new Vector2(1138, 226), Vector2.one * 1f, Localizator.s("tutorial_bombshot"), TutorialHighlight.Direction.FromLeft);
                InvokeRepeating("CheckIsShooted", 0.5f, 0.5f);
            });
        });
    }

    void CheckIsShooted()
    {
        // A BombController in the scene counts as a drop. The drone then moves again, the
        // kill-house message appears and all pending invokes stop.
        var bomb = FindObjectOfType<BombController>();
        if (bomb != null)
        {
            WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(true);

            tutorial.Hide();
            WorldManager.instance.fightUI.SetMessage(Localizator.s("tutorial_killhouse"));

            CancelInvoke();
            Analytics.LogEvent("tutorial_bombdropped");
        }
    }

}
