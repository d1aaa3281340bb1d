/*
 * Abstract MonoBehaviour contract for the in-fight screen: it is bound to a drone, exposes the
 * joystick and fire control, tracks ammo per weapon, places labels using screen positions, and
 * shows messages, tutorial, pause and mission results.
 */
using UnityEngine;

public abstract class IFightUI : MonoBehaviour
{
    public abstract void SetDrone(IDrone drone);
    public abstract void SetControlEnabled(bool isEnabled);
    public abstract VirtualJoystick GetJoystick();
    public abstract GameObject GetFire();
    public abstract void UpdateUI();
    /// <summary>
    /// With cnt omitted, this asks to spend one unit of the given weapon's ammo.
    /// </summary>
    public abstract bool SpendAmmo(Constants.Weapons ofType, int cnt = 1);
    public abstract int[] GetAmmo();
    public abstract Vector2 GetScreenPosition(Vector3 pos);
    /// <summary>
    /// With isEnemy omitted, the target is labelled as an enemy.
    /// </summary>
    public abstract void AddLabel(GameObject target, bool isEnemy = true);
    public abstract void ShowMissionComplete();
    public abstract void ShowMissionFail();
    public abstract TutorialHighlight GetTutorial();
    public abstract void ReadAmmo();
    public abstract void SwitchWeapon();
    public abstract void SetWeapon(Constants.Weapons w);
    public abstract void SetMessage(string msg);
    public abstract void PauseGame();
    public abstract void ResumeGame();
}
