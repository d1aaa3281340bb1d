/*
 * Holds a mission's type, targets, friends and optional zone collider. The constructor and setters
 * are private, so the values are set only through Create.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionInfo
{
    private MissionInfo()
    {
    }

    public Mission type { get; private set; }

    public List<GameObject> targets { get; private set; }

    public List<GameObject> friends { get; private set; }

    public MissionAreaCollider missionZoneCollider { get; private set; }

    public static MissionInfo Create(Mission type, List<GameObject> targets, List<GameObject> friends, MissionAreaCollider missionZoneCollider)
    {
        return new MissionInfo
        {
            type = type,
            targets = targets,
            friends = friends,
            missionZoneCollider = missionZoneCollider
        };
    }
}
