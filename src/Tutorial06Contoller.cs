/*
 * Sets up the last tutorial as a free fight. Init resets ammo, stocks seven weapons, selects
 * Explosive and pauses the game behind a popup. Either the popup's close button or its first
 * button calls SetText, which resumes the game and shows the kill-all message.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial06Contoller : ITutorialContoller
{
    public TutorialHighlight tutorial { get; private set; }

	public override void Init()
	{
        PlayerInfo.ResetAmmo();
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.RocketSimple, 100);
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.RocketAuto, 100);
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.Shotgun, 200);
        // Explosive gets 999 rounds, while the other six weapons get between 20 and 200.
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.Explosive, 999);
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.Bomb, 75);
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.Electromagnet, 20);
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.AirSupport, 20);

        WorldManager.instance.fightUI.ReadAmmo();
        WorldManager.instance.fightUI.SetWeapon(Constants.Weapons.Explosive);
        WorldManager.instance.fightUI.UpdateUI();
        // The game stays paused until one of the popup's two actions calls SetText.
        WorldManager.instance.fightUI.PauseGame();


        Dordevel.Popup.Show(Dordevel.PopupBuilder.Create()
            .SetText(Localizator.s("tutorial_repeatskills"))
            .SetCloseButton(true, ()=>{
            SetText();
        })
            .SetFirstButton(Localizator.s("tutor_ui_5"), ()=>{
                SetText();
            })
        );

    }

    void SetText()
    {
        // Both popup actions call this method, so resuming the game and setting the message happen
        // on whichever button is pressed.
        WorldManager.instance.fightUI.ResumeGame();
        WorldManager.instance.fightUI.SetMessage(Localizator.s("tutorial_killalltoend"));
    }
}
