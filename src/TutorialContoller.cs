/*
 * Scripted in-fight tutorial driven by Invoke timers: autopilot steers the drone toward point1,
 * point2 and later points while controls are locked, and control returns to the player at fixed
 * moments with highlight hints. The chain runs Init, EnableControls after 5 s, CorrectCourse 2 s
 * after the first joystick change, CorrectCourse2 after 12 s, ShowShot after 10 s, then polls
 * every 0.5 s until tank is destroyed, steers to point3 and point4, polls again until helicopter
 * is gone, and sends the drone to point5. Invoke finds methods by name string, so renaming any of
 * them stops the chain.
 */
using UnityEngine;
using Dordevel;

public class TutorialContoller : ITutorialContoller
{
    public Transform point1;
    public Transform point2;
    public Transform point3;
    public Transform point4;
    public Transform point5;

    public GameObject tank;
    public GameObject helicopter;
    public GameObject switchBtn;
 

    public TutorialHighlight tutorial { get; private set; }

    public override void Init()
    {
        tutorial = WorldManager.instance.fightUI.GetTutorial();

        Invoke("EnableControls", 5);

        WorldManager.instance.fightUI.SetControlEnabled(false);
        WorldManager.instance.fightUI.SetMessage(Localizator.s("autopilot"));
        WorldManager.instance.fightUI.GetJoystick().SetTarget(point1.position);

        // Ammo is reset and then re-read so the fight UI shows the reset values.
        PlayerInfo.ResetAmmo();
        WorldManager.instance.fightUI.ReadAmmo();
    }

    private void EnableControls()
    {
        tutorial.Show(new Vector2(203, 195), Vector2.one * 1.5f, Localizator.s("tutorial_fight_1"), TutorialHighlight.Direction.FromRight);


        WorldManager.instance.fightUI.SetControlEnabled(true);
        WorldManager.instance.fightUI.SetMessage(null);
        WorldManager.instance.fightUI.GetJoystick().ResetTarget();
        WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(false);

        // The handler removes itself on the first joystick change, so CorrectCourse is scheduled
        // only once.
        WorldManager.instance.fightUI.GetJoystick().SetOnChanged(() =>
        {
            WorldManager.instance.fightUI.GetJoystick().SetOnChanged(null);
            tutorial.Hide();

            WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(true);
            Invoke("CorrectCourse", 2);
        });

        Analytics.LogEvent("tutorial_6");
    }

    private void CorrectCourse()
    {
        WorldManager.instance.GetDrone().GetMachineGun().OnFireUp();

        WorldManager.instance.fightUI.SetControlEnabled(false);
        WorldManager.instance.fightUI.SetMessage(Localizator.s("autopilot"));
        WorldManager.instance.fightUI.GetJoystick().SetTarget(point1.position);

        Invoke("CorrectCourse2", 12);
    }
    private void CorrectCourse2()
    {
        WorldManager.instance.fightUI.GetJoystick().SetTarget(point2.position);
        Invoke("ShowShot", 10);
    }
    private void ShowShot()
    {
        WorldManager.instance.fightUI.GetJoystick().ResetTarget();

        WorldManager.instance.fightUI.SetControlEnabled(true);
        WorldManager.instance.fightUI.SetMessage(null);

        tutorial.Show(new Vector2(1050, 120), Vector2.one * 1.0f, Localizator.s("tutorial_fight_2"), TutorialHighlight.Direction.FromLeft);
        WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(false);

        InvokeRepeating("CheckIsTarget1Died", 0.5f, 0.5f);
        Analytics.LogEvent("tutorial_7");
    }

    private void CheckIsTarget1Died()
    {
        // A destroyed Unity object compares equal to null, so this passes once the tank is
        // destroyed.
        if (tank == null)
        {
            tutorial.Hide();
            WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(true);

            // CancelInvoke with no arguments stops every pending Invoke on this component,
            // including this repeating check.
            CancelInvoke();


            WorldManager.instance.fightUI.GetJoystick().SetTarget(point3.position);

            WorldManager.instance.fightUI.SetControlEnabled(false);
            WorldManager.instance.fightUI.SetMessage(Localizator.s("autopilot"));


            WorldManager.instance.GetDrone().GetMachineGun().OnFireUp();

            Invoke("CorrectCourse3", 10);
        }
    }

    private void CorrectCourse3()
    {
        WorldManager.instance.fightUI.GetJoystick().SetTarget(point4.position);
        Invoke("ShowShot2", 7);
    }

    private void ShowShot2()
    {
        WorldManager.instance.fightUI.GetJoystick().ResetTarget();

        WorldManager.instance.fightUI.SetControlEnabled(true);
        WorldManager.instance.fightUI.SetMessage(null);


        // Gives 10 simple rockets, re-reads ammo and selects Bomb; the tutorial_fight_3 hint is
        // tied to switchBtn, and its callback shows tutorial_fight_4.
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.RocketSimple, 10);

        WorldManager.instance.fightUI.ReadAmmo();
        WorldManager.instance.fightUI.SetWeapon(Constants.Weapons.Bomb);
        WorldManager.instance.fightUI.UpdateUI();
        WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(false);


        InvokeRepeating("CheckIsTarget2Died", 0.5f, 0.5f);

        tutorial.Show(new Vector2(1140, 305), Vector2.one * 1f, Localizator.s("tutorial_fight_3"), TutorialHighlight.Direction.FromLeft, switchBtn, () =>
        {
            tutorial.Show(new Vector2(1138, 226), Vector2.one * 1f, Localizator.s("tutorial_fight_4"), TutorialHighlight.Direction.FromLeft);
            Analytics.LogEvent("tutorial_9");
        });
        Analytics.LogEvent("tutorial_8");
    }

    private void CheckIsTarget2Died()
    {
        if (helicopter == null)
        {
            tutorial.Hide();

            WorldManager.instance.fightUI.GetJoystick().SetTarget(point5.position);
            WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(true);
            // No further step is scheduled; the drone heads to point5 with the controls ShowShot2
            // left enabled.
            CancelInvoke();
            Analytics.LogEvent("tutorial_finished");
        }
    }

    private void SetDirectionTarget(Vector3 point)
    {
        WorldManager.instance.fightUI.GetJoystick().SetTarget(point);
    }


}
