/*
 * Runs a plain destroy mission: forced completion or all enemies dead completes it, and a dead
 * friend fails it.
 */
using UnityEngine;

public class DestroyMissionController : IMissionController
{
	public DestroyMissionController(): base()
	{ }

    public override void LevelStarted()
    {        
        Debug.Log("Mission Started");
    }
    
    public override MissionResult CheckMission()
    {
        if (forceMissionComplete)
        {
            return MissionResult.Complete;
        }

        // Friend loss is checked first, so losing friends and enemies together counts as a fail.
        if (IsFriendDead())
            return MissionResult.Fail;

        if (IsEnemiesDead())
            return MissionResult.Complete;

        return MissionResult.NotComplete;
    }

    public override void LevelComplete()
    {
        forceMissionComplete = true;
    }

    public override void LevelFail()
    {
    }
}
