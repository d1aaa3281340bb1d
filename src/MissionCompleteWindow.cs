/*
 * Shows the bonus for one mission outcome. Init reads the bonus for the given type and fills the
 * logo, title, currency icon and amount. Show then opens the window, plays its animation and
 * counts any gain into the top panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class MissionCompleteWindow : MonoBehaviour {

	public Image logo;
	public Image currency;
	public Text title;
	public Text bonus;
	public Text sign;
	public Sprite[] spritesLogo;

	public Sprite money;
	public Sprite premium;

	BonusesManager.BonusValue bonusData;

	public void Init(BonusesManager.MissionBonus type) {
		bonusData = WorldManager.instance.bonuses.GetBonus(type);
		// The enum value indexes spritesLogo, so the array order must follow
		// BonusesManager.MissionBonus.
		logo.sprite = spritesLogo [(int)type];

		title.text = Localizator.s (type.ToString ());
		// A positive premium bonus takes precedence over money. For money, a loss of 50 shows a
		// red "-" beside a red "50", and zero shows no sign.
		if (bonusData.premium > 0) {
			currency.sprite = premium;
			bonus.color = Color.white;
			bonus.text = Mathf.Abs(bonusData.premium).ToString();
		} else {
			currency.sprite = money;
			if (bonusData.money > 0) {
				sign.text = "+";
				sign.color = Color.white;
				bonus.color = Color.white;
			} else if (bonusData.money < 0){
				sign.text = "-";
				sign.color = Color.red;
				bonus.color = Color.red;
			} else {
				sign.text = "";
			}
			bonus.text = Mathf.Abs(bonusData.money).ToString();
		}

	}

	public void Show() {
		gameObject.SetActive (true);
		GetComponent<Animator> ().Play ("MissionCompleteWindow");

		if(bonusData.premium > 0) {
			TopPanel.CountPremium((int) Mathf.Abs(bonusData.premium), true);
		} else if (bonusData.money > 0) {
			TopPanel.CountMoney((int) Mathf.Abs(bonusData.money), true);
		}
	}

	public void Hide() {
		GetComponent<Animator> ().Play ("MissionCompleteWindowHide");
	}

	public void RealHide() {
		gameObject.SetActive (false);
	}
}
