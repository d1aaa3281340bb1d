using UnityEngine;

/// <summary>
/// A vehicle or building that can be destroyed; WorldManager.ObjectDied and the mission bonuses
/// read it.
/// </summary>
public interface IDestroyableEnemy
{
    /// <summary>
    /// Money the object is worth: a reward for an enemy, a penalty for a civilian.
    /// </summary>
    long GetPrice();

    bool IsEnemy();

    /// <summary>
    /// Remaining health as a share of the starting health.
    /// </summary>
    float GetHealthProc();

    GameObject GetGameObject();
}
