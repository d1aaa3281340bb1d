/*
 * Plays the fight scenes through the engine host the way a player would, then checks what the
 * scene, the player prefs and the bonus tally show afterwards. Every test starts a fresh game and
 * loads a mission or tutorial by its index. Time moves only through Wait or Step. Input goes in as
 * pointer presses and drags on named UI objects, and most helpers read back through the
 * WorldManager singleton of whichever scene is loaded. The first group of tests follows whole
 * player tasks. The second calls game methods directly to pin down their rules: kill payment,
 * bonus clamping, ammo, mission results and a final end state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static BonusesManager;
using Param = PlayerInfo.Param;
using Weapons = Constants.Weapons;

namespace Tests
{
    // The fight scenes played as a user plays them: stick, fire buttons, clicks and waits.
    public class FightTests
    {
        /// <summary>
        /// Indices into Constants.missionScenes for the four missions. The tests use indices 0 to 5
        /// for the six tutorials, and index 5 is Tutorial06.
        /// </summary>
        const int Mission01 = 6, Mission02 = 7, Mission03 = 8, Mission04 = 9;

        // Enters the scene at index scene as the menu's start does; seed changes the prefs first.
        static void Fight(int scene, Action seed = null)
        {
            // Starts the game first, so the seed action changes the prefs before the scene reads
            // them at load.
            Game.Start(seed: seed);
            // Set before LoadScene, so the loaded scene finds the index already in place, as it
            // would after the menu.
            Constants.currentScene = scene;
            EngineHost.LoadScene(Constants.missionScenes[scene]);
            // One frame runs the scene's start-up, so WorldManager.instance and the UI exist
            // before the test touches them.
            EngineHost.Step();
        }

        // Simulated seconds, 50 frames each.
        static void Wait(float seconds) => EngineHost.Wait(seconds);

        /// <summary>
        /// Read anew on each use, so after Fight loads another scene it gives that scene's manager.
        /// </summary>
        static WorldManager World => WorldManager.instance;
        /// <summary>
        /// The drone object's transform stays reachable after the drone is lost, which AssertLost
        /// relies on to check activeSelf.
        /// </summary>
        static Transform Drone => World.droneObject.transform;

        /// <summary>
        /// Moves the drone at once. A positive pitch tilts the nose down, so the tests use it for
        /// dives.
        /// </summary>
        static void Place(Vector3 position, float yaw = 0, float pitch = 0)
        {
            Drone.position = position;
            // Roll is always reset to zero. Pitch is the x angle and yaw the y angle.
            Drone.eulerAngles = new Vector3(pitch, yaw, 0);
        }

        // The stick dragged from its centre by (x, y) pixels.
        static void Stick(float x, float y)
        {
            var stick = Game.Find("stick");
            // Presses at the stick's centre, then drags by the offset. The stick stays held until
            // Release sends the pointer up, so its input lasts through the Waits that follow.
            EngineHost.PointerDown(stick, Vector2.zero);
            // Positive x turns right. Positive y climbs, unless the inverse setting is on, as the
            // pause test shows.
            EngineHost.Drag(stick, new Vector2(x, y));
            EngineHost.Step();
        }

        static void Release() => Up("stick");

        /// <summary>
        /// Each press and release is followed by one frame, so the button's handler has run before
        /// the next assert.
        /// </summary>
        static void Down(string name) { EngineHost.PointerDown(Game.Find(name)); EngineHost.Step(); }

        static void Up(string name) { EngineHost.PointerUp(Game.Find(name)); EngineHost.Step(); }

        // One press of the special weapon button.
        static void Shoot() { Down("button_weapon"); Up("button_weapon"); }

        /// <summary>
        /// The weapon enum value is the index into the array that GetAmmo returns.
        /// </summary>
        static int Ammo(Weapons weapon) => World.fightUI.GetAmmo()[(int)weapon];

        static T Get<T>(string name) where T : Component => EngineHost.FindAny(name).GetComponent<T>();

        static T[] All<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();

        /// <summary>
        /// A destroyed target is no longer found by name, so a null result stands for its
        /// destruction.
        /// </summary>
        static bool Gone(string name) => EngineHost.Find(name) == null;

        // The weapon the switch button shows.
        static string Selected() => Get<Image>("switch_icon").sprite.name.Replace("button_", "");

        /// <summary>
        /// Gives null while the highlight is hidden, so tests can assert that no hint is showing
        /// with Assert.Null.
        /// </summary>
        static string Hint() => Game.Shown("tutorial_highlight") ? Game.Text("tutorial_highlight_hint") : null;

        static string Message() => Game.Shown("message") ? Game.Text("message") : null;

        /// <summary>
        /// A lost drone shows three ways: GetDrone gives null, the drone object is inactive, and
        /// the failure popup title appears.
        /// </summary>
        static void AssertLost()
        {
            Assert.Null(World.GetDrone());
            Assert.False(Drone.gameObject.activeSelf);
            Assert.Equal("Mission failed", Game.Text("popup_title"));
        }

        // Waits up to max seconds for the mission to end as complete.
        static void Completes(float max)
        {
            // Polls in half-second steps, so it returns at most half a second after completion. A
            // max of 1 allows two polls, taking 0 and 0.5.
            for (float t = 0; t < max && !World.isMissionComplete; t += 0.5f)
                Wait(0.5f);
            Assert.True(World.isMissionComplete, "the mission completes");
            Assert.True(Game.Shown("mission_complete"));
        }

        // ---- The jobs ----

        [Fact]
        public void StartMissionFromMenu()
        {
            // Goes through the same menu the player uses, with no seed, so the fuel and scene
            // checks show the defaults the menu path produces.
            Game.Start();
            Game.Click("button_start");
            Game.Click("button_next");
            Game.Click("button_next");
            Game.Click("mission7");
            Game.Click("button_next");
            // Three frames let the scene switch finish and the mission UI build before the asserts
            // run.
            EngineHost.Step(3);

            Assert.Equal("Mission01", EngineHost.ActiveSceneName);
            Assert.Equal(45, PlayerInfo.Get(Param.CurrentFuel));
            Assert.Equal("DESTROY ALL TARGETS", Game.Text("mission_name"));
            // A label and a radar point for each of the three enemies; the civilian farm has none.
            var labels = All<EnemyLabel>().Select(l => l.target.name).OrderBy(n => n);
            Assert.Equal(new[] { "depot", "tank1", "tank2" }, labels);
            Assert.Equal(3, Game.Children("radar").Count(n => n.StartsWith("radar_enemy")));
            Game.NoErrors();
        }

        [Fact]
        public void StickTurnsAndClimbsAndCameraToggles()
        {
            Fight(Mission01);
            Wait(0.5f);
            string before = Game.Text("distance");
            // At half a second in, the readout starts with the drone's initial speed. Its later
            // change shows that the stick altered the flight.
            Assert.StartsWith("5.0 km/h", before);

            // Right and up at once, held for one second. The asserts then expect a climb above 35
            // and a drift to x above 5.
            Stick(100, 60);
            Wait(1);
            Release();
            Assert.True(Drone.position.y > 35, "climbed to " + Drone.position.y);
            Assert.True(Drone.position.x > 5, "turned right to " + Drone.position.x);
            Assert.NotEqual(before, Game.Text("distance"));

            var cam = World.droneCamera;
            Game.Click("button_cam");
            Assert.Equal(DroneCameraController.CamType.Bottom, cam.GetCurrentCam());
            Assert.True(cam.transform.position.y < Drone.position.y, "bottom view under the drone");
            // An x angle of 90 means the bottom camera looks straight down. The check allows one
            // decimal place of error.
            Assert.Equal(90, cam.transform.eulerAngles.x, 1);
            Game.Click("button_cam");
            Assert.Equal(DroneCameraController.CamType.Main, cam.GetCurrentCam());
            Assert.True(cam.transform.position.y > Drone.position.y, "main view above the drone");
            Game.NoErrors();
        }

        [Fact]
        public void MachineGunKillsVehicleAndBuilding()
        {
            Fight(Mission01);
            // Diving at 17.5 degrees (half stick down) on the parked tank2, 180 units short of it.
            Place(new Vector3(0, 60, 420 - 57 / (float)Math.Tan(17.5 * Math.PI / 180)), 0, 17.5f);
            // Half stick down holds the dive angle the drone was placed at while the gun fires.
            Stick(0, -50);
            Down("button_fire");
            Wait(2.5f);
            Release();
            Assert.True(Gone("tank2"), "tank2 destroyed");
            Assert.True(World.GetDrone() != null, "drone still flying");

            // Level, at the depot's middle height, 200 units short of it.
            Place(new Vector3(0, 10, 40));
            Wait(3.5f);
            Up("button_fire");
            Assert.True(Gone("depot"), "depot destroyed");
            Assert.Equal(2, PlayerInfo.Get(Param.DestroyedTotal));
            // The ENEMY bonus sums what the two kills pay: 150 and 300.
            Assert.Equal(150 + 300, World.bonuses.GetBonus(MissionBonus.ENEMY).money);
            Game.NoErrors();
        }

        [Fact]
        public void SpecialWeaponsFireAndSpendAmmo()
        {
            // Tutorial06: every weapon loaded, the task told in a popup.
            Fight(5);
            // The training opens paused on a popup. Closing it with popup_first is what lets the
            // flight begin.
            Assert.Equal("Use everything you have learned.", Game.Text("popup_text"));
            Game.Click("popup_first");
            Assert.Equal("Explosive", Selected());
            // Away from the targets: bullets fly on for 5 s.
            Place(new Vector3(0, 30, -450), 180);

            // The switch goes round every weapon that has ammo.
            var order = Enumerable.Range(0, 6).Select(_ => { Game.Click("button_switch"); return Selected(); });
            Assert.Equal(new[] { "Bomb", "Electromagnet", "AirSupport", "RocketSimple", "RocketAuto", "Shotgun" }, order);
            Shoot();
            Assert.Equal("199", Game.Text("ammo_count"));
            // Counts only non-explosive bullets: one shotgun shot leaves eight pellets in flight,
            // while its ammo drops by one to 199.
            Assert.Equal(8, All<BulletController>().Count(b => !b.isExplosive));

            Game.Click("button_switch");
            // Holding the weapon button for one second fires Explosive rounds repeatedly. The
            // range allows for the frame timing of the rate of fire.
            Down("button_weapon");
            Wait(1);
            Up("button_weapon");
            Assert.InRange(Ammo(Weapons.Explosive), 993, 996);

            // The bottom view selects the bomb: dropped just short of tank2.
            Place(new Vector3(30, 30, 14));
            // Switching to the bottom camera changes the selected weapon to Bomb, whose count of
            // 75 appears at once. Switching back returns to Explosive.
            Game.Click("button_cam");
            Assert.Equal("75", Game.Text("ammo_count"));
            Shoot();
            Wait(3);
            Assert.True(Gone("tank2"), "the bomb destroyed tank2");
            Assert.Equal(74, Ammo(Weapons.Bomb));
            Game.Click("button_cam");
            Assert.Equal("Explosive", Selected());

            // Two clicks from Explosive move through Bomb to Electromagnet, following the order
            // checked above.
            Game.Click("button_switch");
            Game.Click("button_switch");
            Place(new Vector3(0, 30, 0));
            Shoot();
            Wait(1.1f);
            // 1.1 seconds after the shot, both a vehicle and a building report isDisabled, and the
            // Electromagnet count has gone from 20 to 19.
            Assert.True(Get<VechicleController>("tank1").isDisabled, "EMP stuns tank1");
            Assert.True(Get<BuildingController>("aa_site").isDisabled, "EMP stuns the AA site");
            Assert.Equal(19, Ammo(Weapons.Electromagnet));

            // Air strike: the marker, fired in a dive, lands on the house.
            Game.Click("button_switch");
            // Placed higher and pitched 35° down, with full down stick, so the marker is released
            // in a steep dive toward the house.
            Place(new Vector3(-40, 60, 0), 0, 35);
            Stick(0, -100);
            Shoot();
            Release();
            Wait(1.5f);
            // The strike comes in stages: first a single marker, about a second later a single
            // AirStrikeController, and after 2.5 more seconds its area damage has removed two
            // objects.
            Assert.Single(All<MarkerController>());
            Wait(1);
            Assert.Single(All<AirStrikeController>());
            Wait(2.5f);
            Assert.True(Gone("house") && Gone("aa_site"), "air strike area damage");
            Assert.Equal(19, Ammo(Weapons.AirSupport));

            Game.Click("button_switch");
            Place(new Vector3(0, 30, 100));
            Shoot();
            Wait(2);
            // One plain rocket takes the helicopter to health 10 without destroying it. The later
            // homing test checks that this value stays at 10 while the first shot misses.
            Assert.Equal(10, Get<VechicleController>("helicopter").health);
            Assert.Equal(99, Ammo(Weapons.RocketSimple));

            // The homing rocket: 20 units to the side of the helicopter, which a straight rocket misses.
            Game.Click("button_switch");
            Place(new Vector3(20, 30, -100));
            // One frame after the move, so the drone's new position is in place before the weapon
            // fires.
            EngineHost.Step();
            Shoot();
            // After the first press both counts read 99. Health still 10 after 2.5 seconds shows
            // that this shot did not hit.
            Assert.Equal(99, Ammo(Weapons.RocketAuto));
            Assert.Equal(99, Ammo(Weapons.RocketSimple));
            Wait(2.5f);
            Assert.Equal(10, Get<VechicleController>("helicopter").health);
            // A full locker image marks the completed lock. The second press after it is the shot
            // that destroys the helicopter, and it spends one more RocketAuto round.
            Assert.Equal(1, Get<Image>("locker").fillAmount);
            Shoot();
            Wait(3);
            Assert.True(Gone("helicopter"), "the homing rocket hit the helicopter");
            Assert.Equal(98, Ammo(Weapons.RocketAuto));
            // That was the last enemy: the training ends.
            Completes(1);
            Game.NoErrors();
        }

        [Fact]
        public void RefillInFlightWithoutThenWithPremium()
        {
            // The seed leaves a single rocket, so one shot empties the weapon.
            Fight(Mission01, () => PlayerInfo.SetWeaponAmmo(Weapons.RocketSimple, 1));
            Shoot();
            Assert.Equal("0", Game.Text("ammo_count"));
            // With zero ammo the weapon slot shows the refill icon instead, and the next press of
            // the same button asks for a refill.
            Assert.True(Game.Shown("weapon_refill") && !Game.Shown("weapon_icon"), "the refill icon replaces the weapon");

            // No wings: the offer leads to the shop's wings.
            Shoot();
            Assert.Equal("Not enough wings to refill. Get more in the shop?", Game.Text("popup_text"));
            // A time scale of 0 shows the popup pauses the fight while it is open.
            Assert.Equal(0, Time.timeScale);
            Game.Click("popup_first");
            Assert.True(Game.Shown("ShopScreen/shop_cell11"), "the shop shows the wings packs");

            // 250 wings bought: the offer comes back and the refill is paid from them.
            Dordevel.Purchasing.Purchaser.payForTests = true;
            Game.Click("shop_cell11");
            // After the purchase the refill offer appears again without another press. Its price
            // of 15 wings is taken from the 250, which leaves 235.
            Assert.Equal("Refill 5 rounds?", Game.Text("popup_text"));
            Assert.Equal("15", Game.Text("popup_first_value"));
            Game.Click("popup_first");
            Assert.Equal(250 - 15, PlayerInfo.Get(Param.PremiumMoney));
            Assert.Equal("5", Game.Text("ammo_count"));
            Game.NoErrors();
        }

        [Fact]
        public void EnemiesDriveStopAndShootTheDroneDown()
        {
            Fight(Mission02);
            var tank = Get<VechicleController>("gun_tank");
            var heli = Get<VechicleController>("helicopter");
            Vector3 tankStart = tank.transform.position, heliStart = heli.transform.position;
            // A model built facing sideways: it keeps that correction while it drives along +z.
            tank.angleCorr = 90;
            Wait(3);
            Assert.True(tank.transform.position.z > tankStart.z + 5, "the tank drives to its next waypoint");
            Assert.Equal(90, tank.transform.eulerAngles.y, 1);
            Assert.True((heli.transform.position - heliStart).magnitude > 5, "the helicopter flies its route");

            // Circling low round the tank (full right stick: a 38-unit circle), in reach of its gun and the AA.
            var t = tank.transform.position;
            // Starting 38 units to the side at yaw 180 with full right stick, the drone circles
            // the tank, so it stays within range for eight seconds.
            Place(new Vector3(t.x + 38, 15, t.z), 180);
            Stick(100, 0);
            var health = Get<Image>("health_bar");
            Wait(4);
            float z = tank.transform.position.z;
            Wait(4);
            // Across the second four seconds the tank's z changes by less than 0.2. The tank has
            // stopped while the drone is within its reach.
            Assert.Equal(z, tank.transform.position.z, 0.2);
            // Between 10% and 95% health: the drone has been hit, but it is still flying.
            Assert.InRange(health.fillAmount, 0.1f, 0.95f);
            Assert.Contains(All<BulletController>(), b => b.gameObject.layer == 10);
            Assert.True(Game.Shown("CloudExplosion(Clone)"), "the AA site's flak bursts at the drone");

            // Gives the enemies up to 60 seconds to finish the drone off, and stops as soon as it
            // is lost.
            for (int k = 0; k < 60 && World.GetDrone() != null; k++)
                Wait(1);
            AssertLost();
            Assert.Equal(0, health.fillAmount);
            Game.NoErrors();
        }

        [Fact]
        public void CrashIntoGroundOrBuildingLosesTheDrone()
        {
            Fight(Mission01);
            // Full down stick from the starting height reaches the ground within two seconds. The
            // crash counts as a loss just as being shot down does.
            Stick(0, -100);
            Wait(2);
            Assert.True(Drone.position.y < 5, "dived to the ground");
            AssertLost();
            Game.NoErrors();

            // Level into the depot: the drone is lost, the depot takes the blow and explodes.
            Fight(Mission01);
            // Level at y 10 toward the depot, without firing. The collision alone destroys both
            // the drone and the depot within 1.5 seconds.
            Place(new Vector3(0, 10, 200));
            Wait(1.5f);
            AssertLost();
            Assert.True(Gone("depot"), "the depot exploded");
            Game.NoErrors();
        }

        [Fact]
        public void LeavingTheAreaCountsDownThenLosesTheDrone()
        {
            Fight(Mission01);
            // z 850 lies outside the combat area. The message's second line is the number of
            // seconds left.
            Place(new Vector3(0, 30, 850));
            Wait(3);
            string message = Game.Text("message");
            Assert.StartsWith("Return to the combat area!\n", message);
            int first = int.Parse(message.Split('\n')[1]);
            Assert.InRange(first, 7, 9);
            Wait(4);
            // Four seconds of waiting lower the count by exactly 4, so the number is whole seconds
            // left.
            Assert.Equal(first - 4, int.Parse(Game.Text("message").Split('\n')[1]));
            // Back inside: the countdown is gone and the drone flies on.
            Place(new Vector3(0, 30, 0));
            Wait(1);
            Assert.Null(Message());
            // Ten seconds inside is longer than the count that was left. The drone survives it, so
            // going back in cleared the countdown instead of pausing it.
            Wait(10);
            Assert.NotNull(World.GetDrone());
            Place(new Vector3(0, 30, 850));
            // Twelve seconds outside exceeds the count: the first reading, 7 to 9, came three
            // seconds in. So the second departure ends in a loss.
            Wait(12);
            AssertLost();
            Game.NoErrors();
        }

        [Fact]
        public void DestroyMissionWonPaysAndReturnsToHangar()
        {
            Fight(Mission01);
            // Low along x = 0, where tank1, the depot and tank2 stand one behind the other.
            Place(new Vector3(0, 3, -250));
            Down("button_fire");
            for (int k = 0; k < 12 && !World.isMissionComplete; k++)
                Wait(1);
            Assert.True(World.isMissionComplete, "all three targets destroyed");

            // One window per bonus, each after Next; the top panel counts the reward up.
            Wait(3);
            // The top panel has counted up part of the reward by this point, shown in its short
            // "K" form.
            Assert.Equal("2.0K", Game.Text("top_panel_money"));
            var titles = new List<string>();
            while (Game.Shown("button_next"))
            {
                var shown = All<MissionCompleteWindow>();
                Assert.Single(shown);
                // Joins title, sign and amount. The golden wings window has an empty sign, which
                // gives "Golden wings 10".
                titles.Add(shown[0].title.text + " " + shown[0].sign.text + shown[0].bonus.text);
                Game.Click("button_next");
                Wait(1.5f);
            }
            Assert.Equal(new[] { "Targets destroyed +1000", "Golden wings 10", "Enemies destroyed +600" }, titles);
            Assert.True(Game.Shown("mission_final"));
            // The summary's two parts add up to 2600, the money that ends up stored in the prefs.
            Assert.Equal("1000+1600", Game.Text("summary_money"));
            Assert.Equal(2600, PlayerInfo.Get(Param.Money));
            Assert.Equal(10, PlayerInfo.Get(Param.PremiumMoney));
            // Only the hangar button is offered once the mission is won.
            Assert.Equal(new[] { "button_hangar" }, Game.Children("mission_final").Where(n => n.StartsWith("button_")));

            Game.Click("button_hangar");
            EngineHost.Step(3);
            Assert.Equal("UI", EngineHost.ActiveSceneName);
            Assert.True(Game.Shown("main/hangar"), "the hangar of the main window");
            Game.Click("button_next");
            Game.Click("button_next");
            // Winning Mission01 marks it Completed and opens Mission03.
            Assert.Equal(MissionList.MissionState.Completed, MissionList.GetState(Mission01));
            Assert.Equal(MissionList.MissionState.Open, MissionList.GetState(Mission03));
            Game.NoErrors();
        }

        [Fact]
        public void MissionsLostByZoneOrFriendThenRestartOrHangar()
        {
            // Seeds five bombs into each mission, so the test can check whether they are lost or
            // given back.
            Action bombs = () => PlayerInfo.SetWeaponAmmo(Weapons.Bomb, 5);
            // A truck of the convoy, moved near the zone, drives into it.
            Fight(Mission03, bombs);
            // Moves the convoy truck close to the zone, so it enters within the 8-second wait. The
            // mission fails while the drone is still flying.
            Get<VechicleController>("truck1").transform.position = new Vector3(290, 3, 100);
            Wait(8);
            Assert.NotNull(World.GetDrone());
            Assert.Equal("Mission failed", Game.Text("popup_title"));
            Assert.Contains("weapon", Game.Text("popup_text").ToLower());
            // After this failure the bombs read 0. The restart path below gives the five back.
            Assert.Equal(0, PlayerInfo.GetWeaponAmmo(Weapons.Bomb));

            // Restore & restart: after the video the mission starts again with its bombs.
            Game.Click("popup_first");
            EngineHost.Step(3);
            // The restart path requires the rewarded video. The check reads its completion from
            // the log.
            Assert.True(Game.Logged("UnityAds: rewarded video restore_restart watched"));
            Assert.Equal("Mission03", EngineHost.ActiveSceneName);
            Assert.Equal(5, PlayerInfo.GetWeaponAmmo(Weapons.Bomb));
            // Fuel reads 40 after the restart.
            Assert.Equal(40, PlayerInfo.Get(Param.CurrentFuel));
            Game.NoErrors();

            // A bomb on a friendly truck of the escort.
            Fight(Mission04, bombs);
            // From x −250 at yaw 90, a bomb dropped at once lands on the friendly truck.
            // Destroying one friend fails the mission.
            Place(new Vector3(-250, 20, -52), 90);
            Shoot();
            Wait(3);
            Assert.True(Gone("friend_truck1"), "the bomb destroyed a friend");
            Assert.Equal("Mission failed", Game.Text("popup_title"));

            // The second choice goes to the hangar and does not restore the bombs spent.
            Game.Click("popup_second");
            EngineHost.Step(3);
            Assert.Equal("UI", EngineHost.ActiveSceneName);
            Assert.True(Game.Shown("main/hangar"), "the hangar of the main window");
            Assert.Equal(0, PlayerInfo.GetWeaponAmmo(Weapons.Bomb));
            Game.NoErrors();
        }

        [Fact]
        public void PauseAndMissionInfoPauseAndResume()
        {
            Fight(Mission01);
            Game.Click("button_pause");
            Assert.Equal("Pause", Game.Text("pause_head"));
            Assert.True(Game.Shown("pause_hangar") && Game.Shown("pause_restart"));
            Vector3 at = Drone.position;
            Wait(1);
            // While paused, a simulated second leaves the drone exactly where it was.
            Assert.Equal(at, Drone.position);
            // The inverse stick, set here, is saved: pulling up then dives.
            Game.Click("pause_inverse");
            Assert.Equal("Inverse stick: on", Game.Text("pause_inverse_text"));
            Assert.Equal(1, PlayerPrefs.GetInt("inverse"));
            Game.Click("pause_close");
            Assert.False(Game.Shown("PauseWindow"));
            // With inverse on, a stick push of +60, which climbs by default, makes the drone dive
            // by more than 5 units.
            Stick(0, 60);
            Wait(1);
            Release();
            Assert.True(Drone.position.y < at.y - 5, "flies on, diving with the stick pulled up");

            Game.Click("button_info");
            Assert.Equal("Convoy", Game.Text("popup_title"));
            Assert.Equal("Destroy the enemy convoy. Spare the civilians.", Game.Text("popup_text"));
            at = Drone.position;
            Wait(1);
            Assert.Equal(at, Drone.position);
            Game.Click("popup_first");
            Wait(1);
            // Once the info popup is closed, the drone travels more than 30 units along z within a
            // second.
            Assert.True(Drone.position.z > at.z + 30, "flies on");
            Game.NoErrors();
        }

        [Fact]
        public void EachTutorialRunsToItsEndAndSkipCompletes()
        {
            // 01: autopilot, the stick hint, the settings hint, then the checkpoints.
            Fight(0);
            Wait(1);
            Assert.Equal("Autopilot", Message());
            Wait(4.1f);
            Assert.Equal("Steer the drone with the stick.", Hint());
            Vector3 held = Drone.position;
            Wait(1);
            // During the stick hint the drone holds its position along z to within 0.01, and it
            // stays held until the stick is touched.
            Assert.Equal(held.z, Drone.position.z, 0.01);
            Stick(0, 10);
            Release();
            Assert.Null(Hint());
            Wait(4.1f);
            Assert.Equal("Open the settings.", Hint());
            // While the settings hint is up, the fire button accepts no tap. Only the highlighted
            // control responds.
            Assert.False(EngineHost.Click("button_fire"));
            Game.Click("button_pause");
            Assert.Equal("Here you can invert the stick. Close the window to go on.", Hint());
            // In the tutorial the pause window hides the hangar button, so leaving the training
            // through it is not possible.
            Assert.False(Game.Shown("pause_hangar"));
            Game.Click("pause_close");
            Wait(7);
            Assert.Equal("Fly through all checkpoints: 2/3", Message());
            // This places the drone at a checkpoint, which raises the count from 2/3 to
            // completion.
            Place(new Vector3(0, 45, 330));
            Completes(3);
            Game.NoErrors();

            // 02: the machine gun hint, then the tank.
            Fight(1);
            Wait(5.1f);
            Assert.Equal("Hold to fire the machine gun.", Hint());
            Place(new Vector3(0, 3, -100));
            Down("button_fire");
            Wait(0.6f);
            Assert.Equal("Destroy the tank!", Message());
            Completes(3);
            Game.NoErrors();

            // 03: switch to the special weapon, then rockets and the gun on all three targets.
            Fight(2);
            Wait(5.1f);
            Assert.Equal("Switch weapons here.", Hint());
            // EngineHost.Click reports false when a tap is not accepted, which shows that the
            // other controls are locked while this hint is up.
            Assert.False(EngineHost.Click(Game.Find("button_cam")), "only the switch takes a tap");
            Game.Click("button_switch");
            Assert.Equal("Fire the special weapon here.", Hint());
            // Two more clicks after the first reach RocketSimple in this tutorial's loadout.
            Game.Click("button_switch");
            Game.Click("button_switch");
            Assert.Equal("RocketSimple", Selected());
            Place(new Vector3(0, 30, -100));
            Shoot();
            // Two plain rockets at health 10 per hit destroy the helicopter, which matches the
            // single-rocket damage seen earlier.
            Shoot();
            Wait(1);
            Assert.Equal("Destroy all targets!", Message());
            Assert.Null(Hint());
            Wait(1);
            Assert.True(Gone("helicopter"), "two rockets down the helicopter");
            Place(new Vector3(0, 3, 100));
            Down("button_fire");
            Completes(8);
            Game.NoErrors();

            // 04: the camera twice, then a bomb from the bottom view on the house.
            Fight(3);
            Wait(7.1f);
            Assert.Equal("Switch the camera.", Hint());
            Game.Click("button_cam");
            Assert.Equal("The bottom camera aims bombs. Switch again to go back.", Hint());
            Game.Click("button_cam");
            Assert.Equal("Drop a bomb here.", Hint());
            // A third camera switch after the hint goes back to the bottom view, which selects the
            // bomb before it is dropped.
            Game.Click("button_cam");
            Place(new Vector3(0, 30, -2));
            Shoot();
            Wait(1);
            Assert.Equal("Destroy the house!", Message());
            Completes(3);
            Game.NoErrors();

            // 05: choose the air support, then mark the tanks and the depot from a dive.
            Fight(4);
            Wait(5.1f);
            Assert.Equal("Choose air support.", Hint());
            Game.Click("button_switch");
            Assert.Equal("AirSupport", Selected());
            Assert.Equal("Drop a marker: the air strike hits it.", Hint());
            // The same dive setup as the air-strike check earlier: y 60, pitch 35 and full down
            // stick.
            Place(new Vector3(0, 60, -50), 0, 35);
            Stick(0, -100);
            Shoot();
            Release();
            Wait(1);
            Assert.Equal("Destroy all targets!", Message());
            Completes(6);
            Game.NoErrors();

            // 06: its instruction once the popup is closed.
            Fight(5);
            Game.Click("popup_first");
            Wait(1);
            Assert.Equal("Destroy all enemies to finish the training.", Message());
            Game.NoErrors();

            // The scripted battle: steering, autopilot legs, the tank, then rockets on the helicopter.
            Game.Start();
            // The battle is loaded by its own scene name, without Fight, so Constants.currentScene
            // is not set for it here.
            EngineHost.LoadScene(Player.FightScenes.BattleScene);
            EngineHost.Step();
            Wait(5.1f);
            Assert.Equal("Steer the drone with the stick.", Hint());
            Stick(0, 10);
            Release();
            Wait(2.1f);
            Assert.Equal("Autopilot", Message());
            // The autopilot legs run on their own time. The waits of 22 and 17 seconds cover each
            // leg until the next hint appears.
            Wait(22);
            Assert.Equal("Hold to fire at the tank.", Hint());
            Place(new Vector3(470, 3, 180));
            Down("button_fire");
            Wait(1.5f);
            Assert.True(Gone("tank"), "the tank destroyed");
            Assert.Equal("Autopilot", Message());
            Wait(17);
            Assert.Equal("Switch to the rockets.", Hint());
            Game.Click("button_switch");
            Assert.Equal("Fire a rocket at the helicopter.", Hint());
            Place(new Vector3(-30, 30, -400));
            Shoot();
            Shoot();
            Completes(3);
            Game.NoErrors();

            // Skip: the tutorial completes at once; Continue, after the bonus windows, loads the next one
            // and takes no fuel below zero.
            Fight(0, () => PlayerInfo.Set(Param.CurrentFuel, Constants.fuelToStart));
            Game.Click("button_skip");
            Assert.True(World.isMissionComplete, "skipped tutorial complete");
            // Skipping records the tutorial as done under its own name in the prefs.
            Assert.Equal(1, PlayerInfo.Get("Tutorial01"));
            Wait(3);
            while (Game.Shown("button_next"))
            {
                Game.Click("button_next");
                Wait(1.5f);
            }
            Game.Click("button_continue");
            EngineHost.Step(3);
            Assert.Equal("Tutorial02", EngineHost.ActiveSceneName);
            Assert.Equal(0, PlayerInfo.Get(Param.CurrentFuel));
            Game.NoErrors();
        }

        // ---- The rules the fight rests on ----

        [Fact]
        public void DestroyedCivilianCostsItsPrice()
        {
            Fight(Mission01);
            // A hit of 10 destroys the farm. Its loss comes off CIVILIANS, and ENEMY pays nothing
            // for it, yet the destroyed total still counts it.
            Get<BuildingController>("farm").Hit(10);
            Assert.Equal(0, World.bonuses.GetBonus(MissionBonus.ENEMY).money);
            Assert.Equal(-250, World.bonuses.GetBonus(MissionBonus.CIVILIANS).money);
            Assert.Equal(1, PlayerInfo.Get(Param.DestroyedTotal));
        }

        [Fact]
        public void OneVolleyPaysEachKillOnce()
        {
            // All eight pellets of a shot land in one step: the hits after the kill pay nothing more.
            Fight(Mission01, () => PlayerInfo.SetWeaponAmmo(Weapons.Shotgun, 2));
            // Tank2 is hit for 6 beforehand, so the shotgun shot finishes it. Every pellet after
            // the killing one then lands on a target that is already dead.
            Get<VechicleController>("tank2").Hit(6);
            Place(new Vector3(0, 3, 400));
            Shoot();
            Wait(0.2f);
            Assert.True(Gone("tank2"), "the volley destroyed tank2");
            // The depot is hit for 13 beforehand. A kill paid twice would raise the ENEMY sum
            // above 150 + 300.
            Get<BuildingController>("depot").Hit(13);
            Place(new Vector3(0, 10, 225));
            Shoot();
            Wait(0.2f);
            Assert.True(Gone("depot"), "the volley destroyed the depot");
            Assert.Equal(2, PlayerInfo.Get(Param.DestroyedTotal));
            Assert.Equal(150 + 300, World.bonuses.GetBonus(MissionBonus.ENEMY).money);
        }

        [Fact]
        public void BonusesPayUnspentAmmoHealthAndCivilianDamageNeverBelowZero()
        {
            Fight(Mission01, () =>
            {
                PlayerInfo.SetWeaponAmmo(Weapons.RocketSimple, 3);
                PlayerInfo.SetWeaponAmmo(Weapons.Explosive, 50);
            });
            // A hit of 5 is half of the 10 that destroyed the farm above, so the penalty is half
            // of 250, −125.
            Get<BuildingController>("farm").Hit(5);
            // Half the drone's health is lost, so the golden wings come to 5 instead of the 10 for
            // an unhurt win.
            World.DroneHit(50);
            World.MissionComplete();
            // 3 of a 10-rocket pack at 600, 50 of 100 explosive rounds at 300; half the farm's 250.
            Assert.Equal(180 + 150, World.bonuses.GetBonus(MissionBonus.WEAPONS).money);
            Assert.Equal(-125, World.bonuses.GetBonus(MissionBonus.CIVILIANS).money);
            Assert.Equal(5, World.bonuses.GetBonus(MissionBonus.GOLDENWINGS).premium);
            // 180 + 150 = 330 for the unspent ammo, and −125 for the farm, on top of the two fixed
            // parts of 1000.
            Assert.Equal(1000 + 1000 + 330 - 125, PlayerInfo.Get(Param.Money));
            Assert.Equal(5, PlayerInfo.Get(Param.PremiumMoney));
            // The unspent ammo is paid out and removed from the stock, so both counts end at 0.
            Assert.Equal(0, PlayerInfo.GetWeaponAmmo(Weapons.RocketSimple) + PlayerInfo.GetWeaponAmmo(Weapons.Explosive));

            var penalty = new BonusesManager();
            penalty.AddBonus(MissionBonus.TARGETDESTROYED, new BonusValue(100, 1));
            penalty.AddBonus(MissionBonus.CIVILIANS, new BonusValue(-5000, -3));
            // 100 − 5000 would give −4900 money and 1 − 3 would give −2 premium. Both totals stop
            // at 0 instead.
            penalty.AddBonuses();
            Assert.Equal(0, penalty.result);
            Assert.Equal(0, penalty.resultPremium);
        }

        [Fact]
        public void SpendAmmoAndSwitchWeaponRules()
        {
            Fight(Mission01, () =>
            {
                PlayerInfo.SetWeaponAmmo(Weapons.RocketSimple, 1);
                PlayerInfo.SetWeaponAmmo(Weapons.Bomb, 2);
            });
            var ui = (FightUIController)World.fightUI;
            // Spending the last rocket reports false, yet the count still drops from 1 to 0. A
            // negative amount adds rounds instead: −5 raises the count to 5 and reports true.
            Assert.False(ui.SpendAmmo(Weapons.RocketSimple));
            Assert.Equal(0, Ammo(Weapons.RocketSimple));
            Assert.True(ui.SpendAmmo(Weapons.RocketSimple, -5));
            Assert.Equal(5, Ammo(Weapons.RocketSimple));

            // Round the weapons with starting stock, past None; an emptied one stays in the round.
            ui.SpendAmmo(Weapons.Bomb, 2);
            // The Bomb stock has been spent to 0, yet Bomb stays in the rotation because it began
            // the fight with stock.
            var seen = Enumerable.Range(0, 4).Select(_ => { ui.SwitchWeaponReal(); return Selected(); });
            Assert.Equal(new[] { "RocketSimple", "Bomb", "RocketSimple", "Bomb" }, seen);

            // ReadAmmo takes the stock back from the prefs: alone with stock, the rocket stays.
            PlayerInfo.SetWeaponAmmo(Weapons.Bomb, 0);
            // ReadAmmo reloads the counts from the prefs. The rocket returns to its stored 1,
            // which undoes the +5 given above, and Bomb, now at 0 in the prefs, leaves the
            // rotation.
            ui.ReadAmmo();
            ui.SwitchWeaponReal();
            ui.SwitchWeaponReal();
            Assert.Equal("RocketSimple", Selected());
            Assert.Equal(1, Ammo(Weapons.RocketSimple));
        }

        [Fact]
        public void MissionChecksFriendsTargetsAndZone()
        {
            Fight(Mission04);
            var none = new List<GameObject>();
            // An empty target list with the scene's friends. This controller is complete only when
            // every enemy is inactive, and it fails when a friend is lost.
            var all = IMissionController.createInstance(MissionInfo.Create(Mission.Destroy, none, World.friends, null));
            var tank1 = EngineHost.Find("tank1");
            var one = IMissionController.createInstance(MissionInfo.Create(Mission.Destroy, new List<GameObject> { tank1 }, none, null));
            Assert.Equal(MissionResult.NotComplete, all.CheckMission());
            tank1.SetActive(false);
            // Disabling the single listed target completes that mission at once, while the
            // all-enemies check stays NotComplete.
            Assert.Equal(MissionResult.Complete, one.CheckMission());
            Assert.Equal(MissionResult.NotComplete, all.CheckMission());
            foreach (var enemy in World.GetEnemies())
                enemy.SetActive(false);
            Assert.Equal(MissionResult.Complete, all.CheckMission());
            World.friends[0].SetActive(false);
            // A lost friend makes it Fail even though every enemy is already gone.
            Assert.Equal(MissionResult.Fail, all.CheckMission());

            Fight(Mission03);
            var zone = World.missionZoneCollider;
            // Without a zone, this mission type creates no controller at all.
            Assert.Null(IMissionController.createInstance(MissionInfo.Create(Mission.DestroyBeforeArea, World.targets, none, null)));
            var area = IMissionController.createInstance(MissionInfo.Create(Mission.DestroyBeforeArea, World.targets, none, zone));
            area.LevelStarted();
            // The escort entering the zone is not a target, so it does not fail the mission.
            zone.callbackOnEnter(EngineHost.Find("escort"));
            Assert.Equal(MissionResult.NotComplete, area.CheckMission());
            World.targets[0].SetActive(false);
            // A target that enters after it has been destroyed does not fail the mission.
            zone.callbackOnEnter(World.targets[0]);
            Assert.Equal(MissionResult.NotComplete, area.CheckMission());
            // This target enters while still active, so the mission fails, even though all the
            // targets are disabled afterwards.
            zone.callbackOnEnter(World.targets[1]);
            World.targets[1].SetActive(false);
            World.targets[2].SetActive(false);
            Assert.Equal(MissionResult.Fail, area.CheckMission());
        }

        [Fact]
        public void MissionEndIsFinal()
        {
            // A crash or hit after the win does not fail it; a lost drone does not win.
            Fight(Mission01);
            // Once the win is recorded, the later crash and the 1000 damage leave the drone in
            // place, and no failure popup is shown.
            World.MissionComplete();
            World.DroneCrashed(Drone.position);
            World.DroneHit(1000);
            Assert.NotNull(World.GetDrone());
            Assert.False(Game.Shown("popup_title"), "no failed popup after the win");
            Fight(Mission02);
            World.DroneHit(1000);
            // After the 1000 damage has ended the run, a later MissionComplete does not win, and
            // Mission02 stays Open.
            World.MissionComplete();
            Assert.False(World.isMissionComplete);
            Assert.Equal(MissionList.MissionState.Open, MissionList.GetState(Mission02));
        }
    }
}
