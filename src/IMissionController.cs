/*
 * Base for mission rules. createInstance picks a concrete controller by mission type and attaches
 * the MissionInfo; subclasses implement the level lifecycle and CheckMission using IsEnemiesDead
 * and IsFriendDead.
 */
using UnityEngine;

public abstract class IMissionController
{
  protected MissionInfo mission;
  protected bool forceMissionComplete = false;

  public abstract void LevelStarted();
  
  /// <summary>
  /// Returns null for types without a case, and for DestroyBeforeArea when the mission has no zone
  /// collider.
  /// </summary>
  public static IMissionController createInstance(MissionInfo mission) {
    IMissionController controller = null;
    switch (mission.type) {
      case Mission.Destroy:
        controller = new DestroyMissionController();
        break;
      
      case Mission.DestroyBeforeArea:
        if (mission.missionZoneCollider == null) {
          controller = null;
        } else {
          controller = new DestroyBeforeAreaMissionController();
        }
        break;
    }

    if (controller != null) {
      controller.mission = mission;
      return controller;
    }

    return null;
  }

  public abstract MissionResult CheckMission();
  
  public abstract void LevelComplete();

  public abstract void LevelFail();

  /// <summary>
  /// False while the world lists no enemies. With targets set, it is true once every target is
  /// destroyed or inactive; with none set, it is true once no live enemy remains.
  /// </summary>
  protected bool IsEnemiesDead() {
    if (WorldManager.instance.GetEnemies().Count > 0) {
      if (mission.targets.Count > 0) {
        foreach (GameObject target in mission.targets) {
          if (target != null) {
            if (target.activeSelf) {
              // не все цели уничтожены
              return false;
            }
          }
        }

        return true;
      } else if (WorldManager.instance.GetLiveEnemiesCount() == 0) { // объекты для уничтожения не заданы, уничтожаем всех живых противников
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// True as soon as any friend is destroyed or inactive; an empty list gives false.
  /// </summary>
  protected bool IsFriendDead() {
    foreach (GameObject go in mission.friends) {
      if (go == null) {
        return true;
      }
      if (!go.activeSelf) {
        return true;
      }
    }
    return false;
  }
}
