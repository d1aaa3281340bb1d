/*
 * Initializes every stage and window when the object awakes, then moves through a fixed three-step
 * stage sequence (Hangar, Weapon, Mission) on top of the top-level windows. Windows and stages are
 * matched to enum values when the object's ToString text contains the enum name, ignoring case.
 * currentWindow and currentStage are static and shared, while currentStageId belongs to this
 * instance. Stepping past the last stage starts the fight only if there is enough fuel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Dordevel;

/// <summary>
/// WindowsManager class.
/// LifeCycle scripts
/// </summary>
public class WindowsManager : BaseManager{

	/// <summary>
	/// IWindow instances
	/// </summary>
	public IWindow[] windows;
	/// <summary>
	/// IStage instances
	/// </summary>
	public IWindow[] stages;
	/// <summary>
	/// The current window.
	/// Current Window instance
	/// </summary>
	public static Constants.Window currentWindow = Constants.Window.Start;
	/// <summary>
	/// The current stage.
	/// Current Stage instance
	/// </summary>
	public static Constants.Stage currentStage;
	/// <summary>
	/// -1 means no stage is shown, so the first forward step lands on index 0 (Hangar).
	/// </summary>
	private int currentStageId = -1;
	private Constants.Stage[] stagesList = {Constants.Stage.Hangar,Constants.Stage.Weapon,Constants.Stage.Mission};

	private void Awake(){

		/// Init the windows
		foreach (IWindow stage in stages) {
			stage.Init ();
		}
		foreach (IWindow window in windows) {
			window.Init ();
		}
		/// Set default window 
		GoDefaultScreen ();
		// GoDefaultScreen has just reset the index to -1, so this forward step opens Hangar under
		// the chosen window.
		if (Constants.defaultWindow != Constants.Window.Start) {
			ShowWindow (Constants.defaultWindow);
			ShowStage (true, false);
		}

	}

	public void GoDefaultScreen(){
		ShowStage (false, true);
		ShowWindow (Constants.Window.Start);
	}

	/// <summary>
	/// Shows the window.
	/// Select and show required window
	/// </summary>
	public void ShowWindow(Constants.Window window, bool popup=false){
		currentWindow = window;
		for (int i = 0; i < windows.Length; i++){
			if (popup) {
				// As a popup, only the first match is shown and every other window keeps its
				// state, so the popup sits over the current window.
				if (windows [i].ToString ().ToLower ().Contains (window.ToString().ToLower()) ) {
					windows[i].Show();
					break;
				}
			} else {
				if (windows [i].ToString ().ToLower ().Contains (window.ToString().ToLower()) ) {
					windows[i].Show();
				}else{
					windows[i].Hide();
				}
			}
		}
	}
	/// <summary>
	/// Shows the stage.
	/// Select and show required stage
	/// </summary>
	public void ShowStage(bool nextStage = true, bool reset = false){
		if (reset) {
			currentStageId = -1;
			for (int i = 0; i < stages.Length; i++) {
				stages [i].Hide ();
			}
			return;
		} else {
			bool isEnd = false;
			if (nextStage) {
				// At index 2 the index stays put, so currentStage remains Mission and isEnd
				// triggers the fight check.
				if (currentStageId < stagesList.Length - 1) {
					currentStageId++;
				} else {
					isEnd = true;
				}
				currentStage = stagesList [currentStageId];
			} else {

				// Stepping back from Hangar returns to the Start screen, which also resets the
				// stage index.
				if (currentStageId > 0) {
					currentStageId--;
					currentStage = stagesList [currentStageId];
				} else {
					GoDefaultScreen ();
					return;
				}
			}
			if (isEnd) {
				// For example, with 5 fuel and fuelToStart 5, the result is 0, which still starts
				// the fight.
				if (PlayerInfo.Get (PlayerInfo.Param.CurrentFuel) - Constants.fuelToStart >= 0) {
					currentWindow = Constants.Window.Game;
					GoFight ("LoadScene");
				}else{
					Dictionary<string,object> parametrs = new Dictionary<string,object>();
					for(int k=0;k<MissionList.GetCount();k++){
						parametrs.Add(Constants.missionScenes[k],MissionList.GetState(k).ToString());
					}
					Analytics.LogEvent("fuel_end",parametrs);
					EndFuelWindow.Show ();
					return;

				}
			}
		}
		for (int i = 0; i < stages.Length; i++) {
			if (stages [i].ToString ().ToLower ().Contains (currentStage.ToString().ToLower())) {
				stages [i].Show ();
			} else {
				stages [i].Hide ();
			}
		}
	}

	public Constants.Window GetCurrentWindow(){
		return currentWindow;
	}

	public Constants.Stage GetCurrentStage(){
		return currentStage;
	}

}

/// <summary>
/// IWindow class.
/// Special class for ui windows 
/// </summary>
public abstract class IWindow : MonoBehaviour {
	/// <summary>
	/// Each implementation's Init runs once from Awake, before any Show or Hide call.
	/// </summary>
	public abstract void Init();
	public abstract void Show();
	public abstract void Hide();
	public abstract void OnClose();
}
