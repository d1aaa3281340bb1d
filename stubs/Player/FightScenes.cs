// Stand-in for the fight scene assets: "LoadScene", the scenes of Constants.missionScenes and the
// scripted battle "TutorialBattle". One builder makes what every fight scene holds (managers, drone,
// camera, ground, game area, fight UI); each scene then adds its tutorial, targets and routes.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static Player.Build;

namespace Player
{
    public static class FightScenes
    {
        public const string BattleScene = "TutorialBattle";

        // The scripts test layer 8 (the drone), 9 and 10 (shots) and 11 (enemies). The marker stops at
        // its first contact, so the project's layer matrix keeps it clear of the drone, the shots and
        // the big area triggers (AreaLayer).
        public const int MarkerLayer = 12;
        const int DroneLayer = 8, AreaLayer = 2;

        // Drone height at the start and on the autopilot routes.
        const float Alt = 30;

        class Fight
        {
            public WorldManager world;
            public FightUIController ui;
            public Transform route;
            public GameObject pause;
        }

        public static void Register()
        {
            FightPrefabs.Register();
            EngineHost.RegisterScene("LoadScene", () => Add<LoadSceneController>("LoadScene"));
            Action[] builders = { Tutorial01, Tutorial02, Tutorial03, Tutorial04, Tutorial05, Tutorial06,
                Mission01, Mission02, Mission03, Mission04, Mission05, Mission06 };
            for (int i = 0; i < builders.Length; i++)
            {
                EngineHost.RegisterScene(Constants.missionScenes[i], builders[i]);
            }
            EngineHost.RegisterScene(BattleScene, Battle);
        }

        // ---- The scenes ----

        static void Tutorial01()
        {
            var f = Begin(-400, 200, Constants.missionScenes[1]);
            var t = Tutorial<Tutorial01Contoller>(f);
            t.point1 = Point(f, "point1", 0, Alt, 0);
            t.pauseBtn = f.pause;
            Waypoint(f, "Waypoint1", 0, Alt, 20);
            Waypoint(f, "Waypoint2", 0, Alt, 200);
            Waypoint(f, "Waypoint3", 0, Alt + 15, 380);
        }

        static void Tutorial02()
        {
            var f = Begin(-300, 200, Constants.missionScenes[2]);
            var t = Tutorial<Tutorial02Contoller>(f);
            t.point1 = Point(f, "point1", 0, Alt, 300);
            t.tank = Tank("tank", 0, 0, 5).gameObject;
        }

        static void Tutorial03()
        {
            var f = Begin(-300, 200, Constants.missionScenes[3]);
            var t = Tutorial<Tutorial03Contoller>(f);
            t.point1 = Point(f, "point1", 0, Alt, 300);
            t.switchBtn = f.ui.switchWeapon;
            t.helicopter = Heli("helicopter", 0, Alt, 80, 20).gameObject;
            t.tank = Tank("tank", 0, 220, 10).gameObject;
            t.house = House("house", 0, 420, 20);
        }

        static void Tutorial04()
        {
            var f = Begin(-280, 200, Constants.missionScenes[4]);
            var t = Tutorial<Tutorial04Contoller>(f);
            t.point1 = Point(f, "point1", 0, Alt, 300);
            t.camBtn = f.ui.toggleCam;
            House("house", 0, 0, 30);
            House("farm", -150, 60, 10, false);
        }

        static void Tutorial05()
        {
            var f = Begin(-300, 200, Constants.missionScenes[5]);
            var t = Tutorial<Tutorial05Contoller>(f);
            t.point1 = Point(f, "point1", 0, Alt, 300);
            t.switchBtn = f.ui.switchWeapon;
            Tank("tank1", -20, 0, 10);
            Tank("tank2", 20, 10, 10);
            Tank("tank3", 0, 35, 10);
            House("depot", 0, 70, 20);
        }

        static void Tutorial06()
        {
            var f = Begin(-450, 200, Constants.missionScenes[6]);
            Tutorial<Tutorial06Contoller>(f);
            Tank("tank1", -30, 0, 10, Route(f, "tank1", -30, 0, -30, 60));
            Tank("tank2", 30, 20, 10);
            Shooter(House("aa_site", 0, 60, 15, true, new Vector3(12, 8, 12)), 200, 1, 3, 0.5f);
            House("house", -40, 90, 20);
            Heli("helicopter", 0, Alt, 300, 20);
            House("farm", -200, 0, 10, false);
        }

        static void Mission01()
        {
            var f = Begin(-450, 1000);
            Tank("tank1", 0, -50, 8, Route(f, "tank1", 0, -50, 0, 100));
            House("depot", 0, 250, 15);
            Tank("tank2", 0, 420, 8);
            House("farm", -150, 100, 10, false);
        }

        static void Mission02()
        {
            var f = Begin(-450, 1500);
            var aa = House("aa_site", 0, 150, 15, true, new Vector3(16, 8, 16));
            Shooter(aa, 250, 3, 6, 0.6f);
            Rotor(aa, "radar_dish", 2);
            Gun(Tank("gun_tank", 60, 50, 15, Route(f, "gun_tank", 60, 50, 60, 200)), 150);
            Heli("helicopter", -60, Alt + 5, 100, 20, Route(f, "helicopter", -60, 100, -160, 200, -60, 300));
            House("farm", 150, 250, 10, false);
        }

        static void Mission03()
        {
            var f = Begin(-450, 2000, null, Mission.DestroyBeforeArea);
            Zone(f, 350, 100);
            for (int i = 0; i < 3; i++)
            {
                var truck = Truck("truck" + (i + 1), -300 + i * 30, 100, 10, Route(f, "truck" + (i + 1), 350, 100));
                f.world.targets.Add(truck.gameObject);
            }
            Gun(Tank("escort", -150, 40, 15), 120);
            House("farm", 0, 250, 10, false);
        }

        static void Mission04()
        {
            var f = Begin(-450, 2500);
            for (int i = 0; i < 2; i++)
            {
                var friend = Truck("friend_truck" + (i + 1), -250 - i * 30, -50, 30, Route(f, "friend" + (i + 1), 0, -50, 0, 300, 250, 300), false);
                f.world.friends.Add(friend.gameObject);
            }
            var ambush = House("ambush", 60, 150, 15, true, new Vector3(12, 10, 12));
            Shooter(ambush, 150, 2, 4, 0.8f, f.world.friends.ToArray());
            Tank("tank1", -80, 250, 10, Route(f, "tank1", -80, 250, -80, 100));
            House("depot", -60, 350, 20);
        }

        static void Mission05()
        {
            var f = Begin(-450, 3000, null, Mission.DestroyBeforeArea);
            Zone(f, 0, 500);
            for (int i = 0; i < 2; i++)
            {
                var heli = Heli("helicopter" + (i + 1), 0, Alt + 10, 100 - i * 60, 12, Route(f, "heli" + (i + 1), 0, 500));
                f.world.targets.Add(heli.gameObject);
            }
            var aa = House("aa_site", 150, 200, 15, true, new Vector3(16, 8, 16));
            Shooter(aa, 250, 3, 6, 0.5f);
            Rotor(aa, "radar_dish", 2);
        }

        static void Mission06()
        {
            var f = Begin(-450, 4000);
            var hq = House("headquarters", 0, 300, 40, true, new Vector3(40, 25, 40));
            var radar = House("radar_tower", 80, 250, 15, true, new Vector3(10, 40, 10));
            Rotor(radar, "radar_dish", 3);
            f.world.targets.Add(hq.gameObject);
            f.world.targets.Add(radar.gameObject);
            Shooter(House("aa_site", -100, 200, 15, true, new Vector3(16, 8, 16)), 250, 3, 6, 0.5f);
            Gun(Tank("gun_tank1", 60, 100, 15, Route(f, "gun_tank1", 60, 100, -60, 100)), 150);
            Gun(Tank("gun_tank2", -60, 150, 15), 150);
            House("village1", 200, 100, 10, false);
            House("village2", -200, 300, 10, false);
        }

        static void Battle()
        {
            var f = Begin(-600, 200, Constants.missionScenes[0]);
            var t = Tutorial<TutorialContoller>(f);
            t.point1 = Point(f, "point1", 0, Alt, 600);
            t.point2 = Point(f, "point2", 600, Alt, 300);
            t.point3 = Point(f, "point3", 300, Alt, -600);
            t.point4 = Point(f, "point4", -300, Alt, -300);
            t.point5 = Point(f, "point5", 0, Alt, 0);
            t.switchBtn = f.ui.switchWeapon;
            t.tank = Tank("tank", 470, 280, 5).gameObject;
            t.helicopter = Heli("helicopter", -30, Alt, -235, 20).gameObject;
        }

        // ---- The common fight scene ----

        static void LayerMatrix()
        {
            // These pairs are switched off in code each time a fight scene is built. In a Unity
            // project the layer collision matrix lives in the Physics settings and holds for every
            // scene without any call.
            Physics.IgnoreLayerCollision(MarkerLayer, AreaLayer);
            Physics.IgnoreLayerCollision(MarkerLayer, DroneLayer);
            Physics.IgnoreLayerCollision(MarkerLayer, 9);
            Physics.IgnoreLayerCollision(MarkerLayer, 10);
        }

        // next: the scene that Continue loads, in a tutorial.
        static Fight Begin(float droneZ, long reward, string next = null, Mission mission = Mission.Destroy)
        {
            bool tutorial = next != null;
            LayerMatrix();

            var f = new Fight();
            var managers = Obj("WorldManager");
            f.world = Add<WorldManager>(managers);
            Add<BulletsManager>(managers);
            Add<RocketManager>(managers);
            Add<BombManager>(managers);
            Add<EMPManager>(managers);
            Add<MarkerManager>(managers);
            Add<ExplosionManager>(managers);
            f.world.mission = mission;
            f.world.missionReward = reward;
            f.world.healthBonus = 10;

            Add<ShopWindow>("ShopWindow");

            var drone = Obj("Drone");
            drone.layer = DroneLayer;
            drone.transform.position = new Vector3(0, Alt, droneZ);
            Add<DroneController>(drone);
            Add<DronePhysics>(drone);
            Add<WeaponController>(drone);
            Add<Rigidbody>(drone).useGravity = false;
            Add<BoxCollider>(drone).size = new Vector3(6, 2, 6);
            f.world.droneObject = drone;

            var cam = Obj("DroneCamera");
            Add<Camera>(cam);
            Add<BlurOptimized>(cam).enabled = false;
            f.world.droneCamera = Add<DroneCameraController>(cam);

            var ground = Obj("Ground");
            ground.transform.position = new Vector3(0, -1, 0);
            Add<BoxCollider>(ground).size = new Vector3(4000, 2, 4000);
            Add<LandCollider>(ground);

            // The game area: x and z within 900 of the centre, up to 350 high.
            Add<GameAreaColliderController>(Box(Obj("GameArea"), new Vector3(0, 150, 0), new Vector3(1800, 400, 1800)));

            f.route = Obj("Routes").transform;
            f.ui = FightUI(f, tutorial, next);
            return f;
        }

        // A trigger box on the area layer.
        static GameObject Box(GameObject go, Vector3 at, Vector3 size)
        {
            go.layer = AreaLayer;
            go.transform.position = at;
            var box = Add<BoxCollider>(go);
            box.size = size;
            box.isTrigger = true;
            return go;
        }

        static FightUIController FightUI(Fight f, bool tutorial, string next)
        {
            // A 1280x720 canvas scaled to the 1920x1080 screen, as the canvas scaler does.
            var canvas = (RectTransform)Rect("FightUI").transform;
            canvas.sizeDelta = new Vector2(1280, 720);
            // The 1.5 scale is set once and stays fixed whatever the screen size. A Unity
            // CanvasScaler in Scale With Screen Size mode would work it out again whenever the
            // screen size changes.
            canvas.localScale = Vector3.one * 1.5f;
            var ui = Add<FightUIController>(canvas.gameObject);
            f.world.fightUI = ui;
            ui.canRefillAtLevel = !tutorial;

            ui.joystick = Add<VirtualJoystick>(Image("stick", canvas).gameObject);
            ui.joystick.stick = (RectTransform)Image("stick_knob", ui.joystick.transform).transform;

            ui.shootings = Rect("shootings", canvas);
            var shootings = ui.shootings.transform;
            ui.fireButton = Button("button_fire", shootings).gameObject;
            var weapon = Button("button_weapon", shootings).transform;
            ui.otherWeaponButton = weapon.gameObject;
            ui.shotAddIcon = Image("weapon_icon", weapon);
            ui.refillIcon = Image("weapon_refill", weapon).gameObject;
            ui.ammoCountText = Text("ammo_count", weapon);
            var switchWeapon = Button("button_switch", shootings, ui, "SwitchWeapon");
            ui.switchWeapon = switchWeapon.gameObject;
            ui.switchWeaponIcon = Image("switch_icon", switchWeapon.transform);

            ui.toggleCam = Button("button_cam", canvas, ui, "ChangeCam").gameObject;
            ui.healthAll = Rect("health", canvas);
            ui.health = Image("health_bar", ui.healthAll.transform);
            ui.missionInfo = Button("button_info", canvas, ui, "ShowMissionInfo").gameObject;
            f.pause = Button("button_pause", canvas, ui, "ShowPause").gameObject;
            if (tutorial)
            {
                Localized("button_skip_text", Button("button_skip", canvas, ui, "SkipTutorial").transform, "skip_tutorial");
            }
            ui.distanceText = Text("distance", canvas);
            ui.missionText = Text("mission_name", canvas);
            ui.msg = Text("message", canvas);
            ui.cross = (RectTransform)Image("cross", canvas).transform;
            ui.lockerCursor = Image("locker", canvas);

            int weapons = Enum.GetNames(typeof(Constants.Weapons)).Length;
            ui.weaponButtons = new Sprite[weapons];
            ui.weaponCursors = new Sprite[weapons];
            for (int i = 0; i < weapons; i++)
            {
                ui.weaponButtons[i] = Resources.Load<Sprite>("UI/Weapons/button_" + (Constants.Weapons)i);
                ui.weaponCursors[i] = Resources.Load<Sprite>("UI/Weapons/cursor_" + (Constants.Weapons)i);
            }

            var radar = Image("radar", canvas);
            ((RectTransform)radar.transform).sizeDelta = new Vector2(200, 200);
            ui.radar = Add<RadarController>(radar.gameObject);
            ui.radar.enemyPoint = Image("radar_enemy", radar.transform).gameObject;
            ui.radar.friendPoint = Image("radar_friend", radar.transform).gameObject;
            ui.radar.enemyPoint.SetActive(false);
            ui.radar.friendPoint.SetActive(false);
            ui.enemyLabelTpl = Label("enemy_label", canvas);
            ui.friendLabelTpl = Label("friend_label", canvas);

            ui.tutorial = Add<TutorialHighlight>(Rect("tutorial_highlight", canvas));
            ui.tutorial.bg = Image("tutorial_highlight_bg", ui.tutorial.transform);
            ui.tutorial.hint = Text("tutorial_highlight_hint", ui.tutorial.transform);

            ui.missionCompletePopup = MissionComplete(ui, canvas, next);
            // The scene's pause window: it hides itself on Awake until ShowPause opens it.
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/PauseWindow"), canvas).name = "PauseWindow";
            return ui;
        }

        static GameObject Label(string name, Transform canvas)
        {
            var label = Add<EnemyLabel>(Rect(name, canvas, false));
            label.health = Image(name + "_health", label.transform);
            label.pointer = Image(name + "_pointer", label.transform);
            return label.gameObject;
        }

        // Built inactive: MissionCompleteController pays the bonuses when it is enabled.
        static GameObject MissionComplete(FightUIController ui, Transform canvas, string next)
        {
            var popup = Rect("mission_complete", canvas, false);
            var complete = Add<MissionCompleteController>(popup);
            complete.missionCompleteText = Add<Animator>(Localized("mission_complete_text", popup.transform, "mission_complete").gameObject);
            complete.panel = Rect("bonus_panel", popup.transform);
            complete.screenTpl = BonusWindow(popup.transform);
            complete.nextButton = Button("button_next", popup.transform, complete, "OnNextClicked").gameObject;
            Localized("button_next_text", complete.nextButton.transform, "go_next");

            complete.finalScreen = Rect("mission_final", popup.transform);
            var final = complete.finalScreen.transform;
            complete.summaryMoney = Text("summary_money", final);
            complete.summaryPremium = Text("summary_premium", final);
            complete.premiumIcon = Image("summary_premium_icon", final).gameObject;
            if (next != null)
            {
                Localized("button_hangar_text", Button("button_hangar", final, complete, "GoHangar").transform, "return_hangar");
                Localized("button_continue_text", Button("button_continue", final, complete, "ContinueTraining", next).transform, "continue_training");
            }
            else
            {
                Localized("button_hangar_text", Button("button_hangar", final, ui, "GoHangar").transform, "return_hangar");
            }
            return popup;
        }

        static GameObject BonusWindow(Transform parent)
        {
            var window = Add<MissionCompleteWindow>(Rect("bonus_window", parent, false));
            // The event that calls RealHide 0.5 seconds into the MissionCompleteWindowHide state
            // is attached to the Animator itself and named by state. In Unity, animation events
            // are stored on the animation clip that a state plays, not on the Animator component.
            Add<Animator>(window.gameObject).events.Add(new AnimationEvent { stateName = "MissionCompleteWindowHide", functionName = "RealHide", time = 0.5f });
            window.logo = Image("bonus_logo", window.transform);
            window.currency = Image("bonus_currency", window.transform);
            window.title = Text("bonus_title", window.transform);
            window.sign = Text("bonus_sign", window.transform);
            window.bonus = Text("bonus_value", window.transform);
            window.spritesLogo = Enum.GetNames(typeof(BonusesManager.MissionBonus)).Select(n => Resources.Load<Sprite>("UI/Bonuses/" + n)).ToArray();
            window.money = Resources.Load<Sprite>("UI/Icons/ic_money");
            window.premium = Resources.Load<Sprite>("UI/Icons/ic_premium");
            return window.gameObject;
        }

        static Text Localized(string name, Transform parent, string key)
        {
            var text = Text(name, parent);
            Add<LocalizeText>(text.gameObject).text = key;
            return text;
        }

        // ---- Scene contents ----

        static T Tutorial<T>(Fight f) where T : ITutorialContoller
        {
            var tutorial = Add<T>("Tutorial");
            f.world.tutorial = tutorial;
            return tutorial;
        }

        static Transform Point(Fight f, string name, float x, float y, float z)
        {
            var point = Obj(name, f.route);
            point.transform.position = new Vector3(x, y, z);
            return point.transform;
        }

        // Waypoints on the ground (x, z pairs); a vehicle keeps its own height.
        static Transform[] Route(Fight f, string name, params float[] xz)
        {
            var points = new Transform[xz.Length / 2];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = Point(f, name + "_wp" + (i + 1), xz[2 * i], 0, xz[2 * i + 1]);
            }
            return points;
        }

        static void Waypoint(Fight f, string name, float x, float y, float z)
        {
            var box = Add<BoxCollider>(Point(f, name, x, y, z).gameObject);
            box.size = new Vector3(20, 20, 20);
            box.isTrigger = true;
            Add<TutorialWaypoint>(box.gameObject);
        }

        static void Zone(Fight f, float x, float z)
        {
            var zone = Box(Obj("mission_zone"), new Vector3(x, 30, z), new Vector3(80, 60, 80));
            f.world.missionZoneCollider = Add<MissionAreaCollider>(zone);
        }

        // A vehicle centred on at; it drives its route, in a loop when the route has more than one point.
        static VechicleController Vehicle(string name, Vector3 at, Vector3 size, float health, long price, bool enemy, float speed, Transform[] route)
        {
            var go = Obj(name);
            go.transform.position = at;
            Add<BoxCollider>(go).size = size;
            var body = Add<Rigidbody>(go);
            body.useGravity = false;
            // Its speed is a force: with drag 1 it settles at speed units/s.
            body.drag = 1;
            var vehicle = Add<VechicleController>(go);
            vehicle.health = health;
            vehicle.price = price;
            vehicle.isEnemy = enemy;
            vehicle.speed = speed;
            vehicle.angSpeed = 90;
            vehicle.accuracy = 8;
            vehicle.stopRadius = enemy ? 60 : 0;
            vehicle.waypoints = route ?? new Transform[0];
            vehicle.loopWaypoints = vehicle.waypoints.Length > 1;
            if (enemy)
            {
                Add<EnemyController>(go);
            }
            return vehicle;
        }

        static VechicleController Tank(string name, float x, float z, float health, Transform[] route = null)
        {
            return Vehicle(name, new Vector3(x, 3, z), new Vector3(8, 5, 12), health, 150, true, 6, route);
        }

        static VechicleController Truck(string name, float x, float z, float health, Transform[] route, bool enemy = true)
        {
            return Vehicle(name, new Vector3(x, 3, z), new Vector3(6, 5, 10), health, 100, enemy, 5, route);
        }

        static VechicleController Heli(string name, float x, float y, float z, float health, Transform[] route = null)
        {
            var heli = Vehicle(name, new Vector3(x, y, z), new Vector3(10, 4, 10), health, 200, true, 8, route);
            Rotor(heli.gameObject, "rotor", 20);
            return heli;
        }

        static GameObject House(string name, float x, float z, float health, bool enemy = true, Vector3? size = null)
        {
            var s = size ?? new Vector3(20, 20, 20);
            var go = Obj(name);
            go.transform.position = new Vector3(x, s.y / 2, z);
            Add<BoxCollider>(go).size = s;
            var building = Add<BuildingController>(go);
            building.health = health;
            building.isEnemy = enemy;
            building.price = enemy ? 300 : 250;
            if (enemy)
            {
                Add<EnemyController>(go);
            }
            return go;
        }

        static void Rotor(GameObject on, string name, float coeff)
        {
            Add<Rotator>(Obj(name, on.transform)).coeff = coeff;
        }

        // Fires at the nearest of its targets in reach, else at the drone.
        static void Shooter(GameObject on, float radius, float minDamage, float maxDamage, float success, params GameObject[] targets)
        {
            var shooter = Add<ShootingEnemyController>(on);
            shooter.attackRadius = radius;
            shooter.minDamage = minDamage;
            shooter.maxDamage = maxDamage;
            shooter.attackSucces = success;
            shooter.minReloadTime = 1;
            shooter.maxReloadTime = 2;
            shooter.targets = targets;
        }

        // A machine gun on top of a vehicle: its bullets start above the vehicle's own box.
        static void Gun(Component on, float radius)
        {
            var gun = Add<MachineGunTower>(on.gameObject);
            gun.attackRadius = radius;
            gun.reloadTime = 0.3f;
            gun.minDamage = gun.maxDamage = 1;
            gun.targets = new GameObject[0];
            gun.gunPosition = Obj("gun", on.transform).transform;
            gun.gunPosition.localPosition = new Vector3(0, 6, 0);
        }
    }
}
