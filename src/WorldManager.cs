/*
 * Runs one fight from start to end. Awake publishes the instance and collects the weapon managers
 * on the same object. Start takes the fuel, snapshots the ammo, sets up the drone, camera and UI,
 * registers every vehicle and building, and builds the mission checker, which Update then polls.
 * The end is guarded by isMissionEnded, so whichever of MissionComplete, Failed or a drone loss
 * comes first wins, and the others return at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dordevel;

/// <summary>
/// The fight scene's manager: sets up the drone and the mission on start, checks the mission each
/// frame and runs the complete and fail flows. The weapon managers live on the same object.
/// </summary>
public class WorldManager : BaseManager
{
    /// <summary>
    /// Set in Awake, so other scripts can reach it from their own Start. IsReady still stays false
    /// until this Start finishes.
    /// </summary>
    public static WorldManager instance;
    public static bool isTutorial;
    public static bool pauseGameAtPopups = true;

    public IFightUI fightUI;
    public IDroneCamera droneCamera;
    public GameObject droneObject;
    [Tooltip("Контроллер обучения (пусто в обычной миссии)")]
    public ITutorialContoller tutorial;

    [Tooltip("Тип миссии")]
    public Mission mission = Mission.Destroy;
    [Tooltip("Цели (если не указано - все враги)")]
    public List<GameObject> targets = new List<GameObject>();
    [Tooltip("Союзники, которых нельзя потерять")]
    public List<GameObject> friends = new List<GameObject>();
    [Tooltip("Зона, в которую не должны доехать цели")]
    public MissionAreaCollider missionZoneCollider;

    [Tooltip("Награда за выполнение миссии")]
    public long missionReward = 1000;
    [Tooltip("Премиум за полное здоровье в конце миссии")]
    public long healthBonus = 10;

    public IDrone drone { get; private set; }
    public BonusesManager bonuses { get; private set; }
    public bool isMissionComplete { get; private set; }

    public BulletsManager bullets { get; private set; }
    public RocketManager rockets { get; private set; }
    public BombManager bombs { get; private set; }
    public EMPManager emp { get; private set; }
    public MarkerManager markers { get; private set; }
    ExplosionManager explosions;

    IMissionController missionController;
    List<GameObject> enemies = new List<GameObject>();
    List<VechicleController> vechicles = new List<VechicleController>();
    List<BuildingController> buildings = new List<BuildingController>();
    /// <summary>
    /// Holds each weapon's ammo at mission start, indexed by the weapon's enum value.
    /// RestoreRestart writes it back.
    /// </summary>
    int[] startAmmo;
    bool isReady;
    bool isMissionEnded;
    bool isDroneLost;

    void Awake()
    {
        instance = this;
        // isTutorial is static and set on every Awake, so it describes the fight scene loaded
        // last.
        isTutorial = tutorial != null;
        // A restart from the pause window arrives with the game still paused.
        Time.timeScale = 1;

        bullets = GetComponent<BulletsManager>();
        rockets = GetComponent<RocketManager>();
        bombs = GetComponent<BombManager>();
        emp = GetComponent<EMPManager>();
        markers = GetComponent<MarkerManager>();
        explosions = GetComponent<ExplosionManager>();
    }

    void Start()
    {
        // Spending from a full tank starts the refill clock from now, not from an old date.
        if (PlayerInfo.Get(PlayerInfo.Param.CurrentFuel) >= HangarPrefs.GetValue(PlayerInfo.Param.Fuel))
            PlayerPrefs.SetString("fuel_date", DateTime.Now.ToBinary().ToString());
        // Continue and the restarts skip the menu's fuel check: the tank is never taken below zero.
        PlayerInfo.Ded(PlayerInfo.Param.CurrentFuel, Mathf.Min(Constants.fuelToStart, PlayerInfo.Get(PlayerInfo.Param.CurrentFuel)));

        bonuses = new BonusesManager();
        // The loop casts each index to Constants.Weapons, so this matches the weapons only while
        // their values run from 0 without gaps.
        startAmmo = new int[Enum.GetNames(typeof(Constants.Weapons)).Length];
        for (int i = 0; i < startAmmo.Length; i++)
            startAmmo[i] = PlayerInfo.GetWeaponAmmo((Constants.Weapons)i);

        InitDrone(PlayerInfo.GetDroneInfo(isTutorial));

        // Every vehicle and building found at start is listed, friend or not. Only those whose
        // IsEnemy is true join enemies and get a label. Objects spawned after Start are in none of
        // these lists.
        foreach (VechicleController v in FindObjectsOfType<VechicleController>())
        {
            vechicles.Add(v);
            AddEnemy(v);
        }
        foreach (BuildingController b in FindObjectsOfType<BuildingController>())
        {
            buildings.Add(b);
            AddEnemy(b);
        }
        // Friends get a label with false as its second argument. Null entries in the list are
        // skipped.
        foreach (GameObject friend in friends)
        {
            if (friend != null)
                fightUI.AddLabel(friend, false);
        }

        missionController = IMissionController.createInstance(MissionInfo.Create(mission, targets, friends, missionZoneCollider));
        // When createInstance gives null, Update never checks the mission. The fight then ends
        // only by losing the drone or by an outside call to MissionComplete.
        if (missionController != null)
            missionController.LevelStarted();

        GameAreaColliderController area = FindObjectOfType<GameAreaColliderController>();
        // Without a GameAreaColliderController in the scene, the drone is never told it left the
        // area.
        if (area != null)
            area.SetOnMissionAreaLeaved(drone.OnMissionAreaLeaved);

        // isReady lets Update run only once the drone, the lists and the mission checker exist. It
        // is set before tutorial.Init, so the tutorial already sees IsReady as true.
        isReady = true;

        if (tutorial != null)
            tutorial.Init();

        SoundManager.Play("fight_music", true);
        SoundManager.Play("drone", true);

        Analytics.LogEvent("mission_start", new Dictionary<string, object> { { "Id", Constants.currentScene } });
    }

    void AddEnemy(IDestroyableEnemy obj)
    {
        if (obj.IsEnemy())
        {
            enemies.Add(obj.GetGameObject());
            fightUI.AddLabel(obj.GetGameObject());
        }
    }

    void InitDrone(DroneInfo info)
    {
        drone = droneObject.GetComponent<IDrone>();
        drone.InitDrone(info);
        fightUI.SetDrone(drone);
        droneCamera.SetDrone(drone);
    }

    void Update()
    {
        if (!isReady || isMissionEnded || missionController == null)
            return;

        switch (missionController.CheckMission())
        {
            case MissionResult.Complete:
                MissionComplete();
                break;
            case MissionResult.Fail:
                Failed();
                break;
        }
    }

    public static bool IsReady()
    {
        return instance != null && instance.isReady;
    }

    /// <summary>
    /// Null once the drone is lost.
    /// </summary>
    public IDrone GetDrone()
    {
        return isDroneLost ? null : drone;
    }

    public List<GameObject> GetEnemies()
    {
        return enemies;
    }

    public int GetLiveEnemiesCount()
    {
        int count = 0;
        foreach (GameObject go in enemies)
        {
            // Counts only enemies that still exist and are active. A destroyed object compares
            // equal to null in Unity and is skipped, but it stays in the enemies list.
            if (go != null && go.activeSelf)
                count++;
        }
        return count;
    }

    public List<VechicleController> GetVechicles()
    {
        return vechicles;
    }

    public List<BuildingController> GetBuildings()
    {
        return buildings;
    }

    public void MakeExplosion(ExplosionManager.Explosion type, Vector3 position, Vector3 scale)
    {
        explosions.Explode(type, position, scale);
    }

    public void ShotBullet(Vector3 from, Vector3 direction, float damage, int layer, bool isExplosive = false)
    {
        bullets.Shot(from, direction, damage, layer, isExplosive);
    }

    public void StartPlane(Vector3 to, GameObject marker)
    {
        markers.StartPlane(to, marker);
    }

    public void ObjectDied(IDestroyableEnemy obj)
    {
        // Enemies add their price to the ENEMY bonus, and non-enemies subtract theirs under
        // CIVILIANS. Every death on either side counts toward DestroyedTotal.
        if (obj.IsEnemy())
            bonuses.AddBonus(BonusesManager.MissionBonus.ENEMY, obj.GetPrice());
        else
            bonuses.AddBonus(BonusesManager.MissionBonus.CIVILIANS, -obj.GetPrice());

        PlayerInfo.Add(PlayerInfo.Param.DestroyedTotal, 1);
    }

    public void DroneHit(float damage)
    {
        // After the end or a loss, hits are ignored, so a second loss cannot start a second fail
        // flow.
        if (isMissionEnded || isDroneLost)
            return;

        float health = drone.MakeDamage(damage);
        fightUI.UpdateUI();
        // At health 0 or below, the drone explodes at twice the normal size and the fail flow
        // starts.
        if (health <= 0)
        {
            MakeExplosion(ExplosionManager.Explosion.Big, drone.GetPosition(), 2 * Vector3.one);
            DroneLost();
        }
    }

    public void DroneCrashed(Vector3 point)
    {
        if (isMissionEnded || isDroneLost)
            return;

        MakeExplosion(ExplosionManager.Explosion.Big, point, 2 * Vector3.one);
        DroneLost();
    }

    /// <summary>
    /// A hit puts the flak cloud on the drone, a miss a few units to one side of it.
    /// </summary>
    public void DroneCloudExplosion(bool hit)
    {
        if (GetDrone() == null)
            return;

        Vector3 pos = drone.GetPosition();
        // A miss lands 8 units to the drone's left or right with equal chance, plus up to 3 units
        // up or down. The int Random.Range(0, 2) gives only 0 or 1.
        if (!hit)
            pos += drone.transform.right * (UnityEngine.Random.Range(0, 2) == 0 ? -8f : 8f) + Vector3.up * UnityEngine.Random.Range(-3f, 3f);
        MakeExplosion(ExplosionManager.Explosion.Cloud, pos, Vector3.one);
    }

    void DroneLost()
    {
        // isDroneLost is set before Failed, so EndMission skips the gun and physics of a drone
        // whose object is already inactive.
        isDroneLost = true;
        droneObject.SetActive(false);
        Failed();
    }

    /// <summary>
    /// skipTutorial only changes the analytics event. The mission is still marked complete and
    /// paid.
    /// </summary>
    public void MissionComplete(bool skipTutorial = false)
    {
        if (isMissionEnded)
            return;
        EndMission();
        isMissionComplete = true;

        if (missionController != null)
            missionController.LevelComplete();
        MissionList.SetComplete(Constants.currentScene);

        // The mission reward is added as the TARGETDESTROYED bonus before Calculate, so Calculate
        // includes it.
        bonuses.AddBonus(BonusesManager.MissionBonus.TARGETDESTROYED, new BonusesManager.BonusValue(missionReward));
        bonuses.Calculate();
        // Ammo is reset after success as well as after failure.
        PlayerInfo.ResetAmmo();

        Analytics.LogEvent(skipTutorial ? "tutorial_skip" : "mission_complete", new Dictionary<string, object> { { "Id", Constants.currentScene } });

        fightUI.ShowMissionComplete();
    }

    void Failed()
    {
        if (isMissionEnded)
            return;
        EndMission();

        if (missionController != null)
            missionController.LevelFail();
        // The weapons are lost unless RestoreRestart brings them back.
        PlayerInfo.ResetAmmo();

        Analytics.LogEvent("mission_fail", new Dictionary<string, object> { { "Id", Constants.currentScene } });

        fightUI.ShowMissionFail();
    }

    /// <summary>
    /// Both end flows call EndMission first, and the flag it sets stops Update and blocks any
    /// second end. While the drone still exists, its triggers are released and it stops moving.
    /// Passing None to OnFireUpSpec works because that release ignores which weapon it gets.
    /// </summary>
    void EndMission()
    {
        isMissionEnded = true;
        if (tutorial != null)
            tutorial.Hide();
        if (!isDroneLost)
        {
            drone.GetMachineGun().OnFireUp();
            drone.GetMachineGun().OnFireUpSpec(Constants.Weapons.None);
            drone.GetComponent<DronePhysics>().SetMoving(false);
        }
    }

    /// <summary>
    /// After a watched video the mission restarts with the ammo it started with; without a video
    /// it restarts with the ammo already lost.
    /// </summary>
    public void RestoreRestart()
    {
        // With no ShopWindow or no video ready, the scene restarts at once with the ammo already
        // reset. With a video ready, the restart happens only inside the video callback.
        if (ShopWindow.instance != null && ShopWindow.instance.uads.isReady())
        {
            ShopWindow.instance.uads.PlayVideoAd("restore_restart", (string item) =>
            {
                // This restores the snapshot taken in Start, before Failed reset the ammo.
                for (int i = 0; i < startAmmo.Length; i++)
                    PlayerInfo.SetWeaponAmmo((Constants.Weapons)i, startAmmo[i]);
                Analytics.LogEvent("restore_restart", new Dictionary<string, object> { { "Id", Constants.currentScene } });
                RestartScene();
            });
        }
        else
        {
            RestartScene();
        }
    }

    public void GoHangar()
    {
        // Time scale goes back to 1 so the next scene does not start paused. The looping drone and
        // music sounds are stopped before the scene changes.
        Time.timeScale = 1;
        SoundManager.Stop("drone");
        SoundManager.Stop("fight_music");
        GoToScene(Constants.Window.Main, Constants.Stage.Hangar);
    }
}
