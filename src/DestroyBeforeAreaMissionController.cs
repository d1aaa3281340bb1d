/*
 * Runs a destroy mission that fails if any still-active target enters the mission zone, or if
 * anything enters it while no targets are listed. CheckMission tests outcomes in order: forced
 * completion wins, then the zone failure, then a dead friend, and finally all enemies dead for
 * success.
 */
using UnityEngine;

public class DestroyBeforeAreaMissionController : IMissionController
{
    bool isFailed;

	public DestroyBeforeAreaMissionController() : base()
	{ }

    public override void LevelStarted()
    {        
        Debug.Log("Mission Started");
        // The zone callback is set only here, so zone failures count only after LevelStarted runs.
        mission.missionZoneCollider.callbackOnEnter = delegate(GameObject go)
        {
            if (mission.targets.Count == 0)
            {
                isFailed = true;
                return;
            }

            foreach (var trg in mission.targets)
            {
                if (trg != null && trg.activeSelf && go == trg)
                {
                    isFailed = true;
                }
            }
        };
    }
    
    public override MissionResult CheckMission()
    {
        if (forceMissionComplete)
        {
            return MissionResult.Complete;
        }

        if (isFailed)
            return MissionResult.Fail;

        if (IsFriendDead())
            return MissionResult.Fail;

        if (IsEnemiesDead())
            return MissionResult.Complete;

        return MissionResult.NotComplete;
    }

    public override void LevelComplete()
    {
        forceMissionComplete = true;
        Debug.Log("Mission Completed!");
    }

    public override void LevelFail()
    {
        Debug.Log("Mission failed!");
    }
}
