/*
 * Plain data holder for a drone's weapon list and its speed, health, fuel and reload values, each
 * defaulting to 1.
 */
using UnityEngine;

public class DroneInfo
{
	public Constants.Weapons[] weapons;
	public float speed = 1, health = 1, fuel = 1, reload = 1;
}
