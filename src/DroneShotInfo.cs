/*
 * Plain data holder for one shot: weapon type, target point and drone orientation.
 */
using UnityEngine;

public class DroneShotInfo
{
    public Constants.Weapons weapon;
    public Vector3 target;
    public Vector3 droneOrientation;
}
