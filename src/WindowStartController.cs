using System;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Random      = UnityEngine.Random;

/// <summary>
/// WindowStartController class.
/// Start Window scripts
/// </summary>
public class WindowStartController : IWindow  {

	/// <summary>
	/// Init this instance.
	/// Initialize the window - autowiring
	/// </summary>
	public override void Init(){
		// Only the two button labels are localized here; nothing else in this window needs wiring.
		SFun.getChildGameObject(gameObject, "button_start_text").GetComponent<Text>().text           = Localizator.s("button_start");
		SFun.getChildGameObject(gameObject, "button_more_text").GetComponent<Text>().text            = Localizator.s("button_more");
	}

	#region Hangar

	/// <summary>
	/// Show this instance.
	/// View window function
	/// </summary>
	public override void Show(){
		// Showing does not refresh the labels; they are set once in Init, so a language change
		// only shows after Init runs again.
		this.gameObject.SetActive(true);
	}
		
	/// <summary>
	/// Hide this instance.
	/// Hide window function
	/// </summary>
	public override void Hide(){
		this.gameObject.SetActive(false);
	}

	#endregion

	#region IWindow implementation

	public override void OnClose ()
	{
	}

	#endregion
}
