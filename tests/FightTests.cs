using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    /// <summary>
    /// The fight scenes played as a user plays them: stick, fire buttons, clicks and waits.
    /// </summary>
    public class FightTests
    {
        readonly ITestOutputHelper output;
        public FightTests(ITestOutputHelper output) { this.output = output; }

        const int Mission01 = 6, Mission02 = 7, Mission03 = 8, Mission04 = 9;

        // ---- Helpers ----

        /// <summary>
        /// A player past the menu tutorial enters the fight scene at index scene, as the menu's
        /// start does (currentScene set, then the scene loaded); seed changes the prefs first.
        /// </summary>
        static void Fight(int scene, Action seed = null)
        {
            Game.Start(seed: seed);
            Constants.currentScene = scene;
            EngineHost.LoadScene(Constants.missionScenes[scene]);
            EngineHost.Step();
        }

        static WorldManager World => WorldManager.instance;
        static Transform Drone => WorldManager.instance.droneObject.transform;

        static void Place(Vector3 position, float yaw = 0, float pitch = 0)
        {
            Drone.position = position;
            Drone.eulerAngles = new Vector3(pitch, yaw, 0);
        }

        // The stick dragged from its centre by (x, y) pixels; Release lets it go.
        static void Stick(float x, float y)
        {
            var stick = Game.Find("stick");
            EngineHost.PointerDown(stick, Vector2.zero);
            EngineHost.Drag(stick, new Vector2(x, y));
            EngineHost.Step();
        }

        static void Release()
        {
            EngineHost.PointerUp(Game.Find("stick"));
            EngineHost.Step();
        }

        static void Down(string name)
        {
            var target = Game.Find(name);
            Assert.True(target != null, "no active object: " + name);
            EngineHost.PointerDown(target);
            EngineHost.Step();
        }

        static void Up(string name)
        {
            EngineHost.PointerUp(Game.Find(name));
            EngineHost.Step();
        }

        // One press of the special weapon button.
        static void Shoot()
        {
            Down("button_weapon");
            Up("button_weapon");
        }

        static int Ammo(Constants.Weapons weapon) => World.fightUI.GetAmmo()[(int)weapon];

        static T Get<T>(string name) where T : Component => EngineHost.FindAny(name).GetComponent<T>();

        static int Active<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().Length;

        // ---- The jobs ----

        [Fact]
        public void StartMissionFromMenu()
        {
            Game.Start();
            Game.Click("button_start");
            Game.Click("button_next");
            Game.Click("button_next");
            Game.Click("mission7");
            Game.Click("button_next");
            EngineHost.Step(3);

            Assert.Equal("Mission01", EngineHost.ActiveSceneName);
            Assert.Equal(45, PlayerInfo.Get(PlayerInfo.Param.CurrentFuel));
            Assert.Equal("DESTROY ALL TARGETS", Game.Text("mission_name"));
            // A label and a radar point for each of the three enemies; the civilian farm has none.
            var labels = UnityEngine.Object.FindObjectsOfType<EnemyLabel>().Select(l => l.target.name).OrderBy(n => n);
            Assert.Equal(new[] { "depot", "tank1", "tank2" }, labels);
            Assert.Equal(3, Game.Children("radar").Count(n => n.StartsWith("radar_enemy")));
            Assert.NotNull(EngineHost.Find("tank1").GetComponentInChildren<TargetLabel>());
            Assert.Null(EngineHost.Find("farm").GetComponentInChildren<TargetLabel>());
            Game.NoErrors();
        }

        [Fact]
        public void StickTurnsAndClimbsAndCameraToggles()
        {
            Fight(Mission01);
            EngineHost.Wait(0.5f);
            string before = Game.Text("distance");
            Assert.StartsWith("5.0 km/h", before);

            Stick(100, 60);
            EngineHost.Wait(1);
            Release();
            Assert.InRange(Drone.eulerAngles.y, 30, 90);
            Assert.True(Drone.position.y > 35, "climbed to " + Drone.position.y);
            Assert.True(Drone.position.x > 5, "turned right to " + Drone.position.x);
            Assert.NotEqual(before, Game.Text("distance"));

            var cam = World.droneCamera;
            Game.Click("button_cam");
            Assert.Equal(DroneCameraController.CamType.Bottom, cam.GetCurrentCam());
            Assert.True(cam.transform.position.y < Drone.position.y, "bottom view under the drone");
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
            Stick(0, -50);
            Down("button_fire");
            EngineHost.Wait(2.5f);
            Release();
            Assert.True(EngineHost.Find("tank2") == null, "tank2 destroyed");
            Assert.True(World.GetDrone() != null, "drone still flying");

            // Level, at the depot's middle height, 200 units short of it.
            Place(new Vector3(0, 10, 40));
            EngineHost.Wait(3.5f);
            Up("button_fire");
            Assert.True(EngineHost.Find("depot") == null, "depot destroyed");
            Assert.Equal(2, PlayerInfo.Get(PlayerInfo.Param.DestroyedTotal));
            Assert.Equal(150 + 300, World.bonuses.GetBonus(BonusesManager.MissionBonus.ENEMY).money);
            Assert.Equal(1, World.GetLiveEnemiesCount());
            Game.NoErrors();
        }

        // The weapon the switch button shows.
        static string Selected() => Get<Image>("switch_icon").sprite.name.Replace("button_", "");

        [Fact]
        public void SpecialWeaponsFireAndSpendAmmo()
        {
            Fight(5);
            Game.Click("popup_first");
            Assert.Equal("Explosive", Selected());

            // The switch goes round every weapon that has ammo.
            var order = Enumerable.Range(0, 6).Select(_ => { Game.Click("button_switch"); return Selected(); });
            Assert.Equal(new[] { "Bomb", "Electromagnet", "AirSupport", "RocketSimple", "RocketAuto", "Shotgun" }, order);
            Shoot();
            Assert.Equal("199", Game.Text("ammo_count"));
            Assert.Equal(8, UnityEngine.Object.FindObjectsOfType<BulletController>().Count(b => !b.isExplosive));

            Game.Click("button_switch");
            Down("button_weapon");
            EngineHost.Wait(1);
            Up("button_weapon");
            Assert.InRange(Ammo(Constants.Weapons.Explosive), 993, 996);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<BulletController>(), b => b.isExplosive);

            // The bottom view selects the bomb: dropped just short of tank2.
            Place(new Vector3(30, 30, 14));
            Game.Click("button_cam");
            Assert.Equal("75", Game.Text("ammo_count"));
            Shoot();
            EngineHost.Wait(3);
            Assert.True(EngineHost.Find("tank2") == null, "the bomb destroyed tank2");
            Assert.Equal(74, Ammo(Constants.Weapons.Bomb));
            Game.Click("button_cam");
            Assert.Equal("Explosive", Selected());

            Game.Click("button_switch");
            Game.Click("button_switch");
            Place(new Vector3(0, 30, 0));
            Shoot();
            EngineHost.Wait(1.1f);
            Assert.True(Get<VechicleController>("tank1").isDisabled, "EMP stuns tank1");
            Assert.True(Get<BuildingController>("aa_site").isDisabled, "EMP stuns the AA site");
            Assert.Equal(19, Ammo(Constants.Weapons.Electromagnet));

            // Air strike: the marker, fired in a dive, lands on the house.
            Game.Click("button_switch");
            Place(new Vector3(-40, 60, 0), 0, 35);
            Stick(0, -100);
            Shoot();
            Release();
            EngineHost.Wait(1.5f);
            Assert.Equal(1, Active<MarkerController>());
            EngineHost.Wait(1);
            Assert.Equal(1, Active<AirStrikeController>());
            EngineHost.Wait(2.5f);
            Assert.True(EngineHost.Find("house") == null && EngineHost.Find("aa_site") == null, "air strike area damage");
            Assert.Equal(19, Ammo(Constants.Weapons.AirSupport));

            output.WriteLine(string.Join("\n", EngineHost.Log));
            output.WriteLine(Drone.position + " heli " + EngineHost.FindAny("helicopter"));
            Game.Click("button_switch");
            Place(new Vector3(0, 30, 100));
            Shoot();
            var hh = Get<VechicleController>("helicopter");
            for (int k = 0; k < 100 && hh != null; k++) { EngineHost.Step(); if (hh != null) output.WriteLine(k + " " + hh.health + " " + Drone.position + " " + hh.transform.position); }
            output.WriteLine(string.Join("\n", EngineHost.Log.Skip(8)));
            EngineHost.Wait(2);
            Assert.Equal(10, Get<VechicleController>("helicopter").health);
            Assert.Equal(99, Ammo(Constants.Weapons.RocketSimple));

            // The homing rocket: 20 units to the side of the helicopter, which a straight rocket misses.
            Game.Click("button_switch");
            Place(new Vector3(20, 30, -100));
            EngineHost.Step();
            Shoot();
            Assert.Equal(99, Ammo(Constants.Weapons.RocketAuto));
            Assert.Equal(99, Ammo(Constants.Weapons.RocketSimple));
            EngineHost.Wait(2.1f);
            Assert.Equal(10, Get<VechicleController>("helicopter").health);
            Shoot();
            EngineHost.Wait(3);
            Assert.True(EngineHost.Find("helicopter") == null, "the homing rocket hit the helicopter");
            Assert.Equal(98, Ammo(Constants.Weapons.RocketAuto));
            Game.NoErrors();
        }
    }
}
