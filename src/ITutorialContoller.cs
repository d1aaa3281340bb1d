/*
 * Tutorial step base: Hide disables the component, cancels pending Invokes and hides the fight UI
 * tutorial.
 */
using UnityEngine;

public abstract class ITutorialContoller : MonoBehaviour
{
    public abstract void Init();

    public void Hide()
    {
        enabled = false;
        CancelInvoke();
        WorldManager.instance.fightUI.GetTutorial().Hide();
    }
}
