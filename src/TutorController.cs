/*
 * Highlights UI elements during tutorial steps by lifting them into this overlay. Show records the
 * step, activates the overlay and places its background, then one frame later finds the named
 * child and moves it under the overlay as the last sibling. Each lifted object's original parent
 * and sibling index are kept in parallel lists. Close moves every recorded object back and clears
 * the lists. It then either saves the step under the PlayerPrefs key "tutor" or, when skipping,
 * hides the overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorController : MonoBehaviour
{
	RectTransform viewForAction;
	/// <summary>
	/// These parallel lists share one index per lifted object, and Close relies on that.
	/// </summary>
	List<int> indexes = new List<int>();
	int siblingIdx;
	Transform parent;
	List<Transform> parents = new List<Transform>();
	List<RectTransform> rectObjects = new List<RectTransform>();
	GameObject bg;

	public int currentTutor = 1;
	public int maxTutor = 6;

	public static List<string> tutorText = new List<string>();

	void Start ()
	{
		gameObject.SetActive (false);
		bg = SFun.getChildGameObject (gameObject, "bg");
		// GetInt returns 0 for a missing key, so a fresh install starts at step 1.
		if (PlayerPrefs.GetInt ("tutor") == 0) {
			currentTutor = 1;
		} else {
			currentTutor = PlayerPrefs.GetInt ("tutor");
		}

		// While the tutorial is unfinished, ammo is reset at startup.
		if (currentTutor < maxTutor) {
			PlayerInfo.ResetAmmo ();
		}
	}

	public void Show(int currentTutor, GameObject targetParent, string targetName, Vector2 scale, Vector2 pos)
	{
		this.currentTutor = currentTutor;

		gameObject.SetActive (true);
		bg.GetComponent<RectTransform> ().sizeDelta = new Vector2(3000, 3000);
		bg.GetComponent<RectTransform> ().localScale = scale;
		bg.GetComponent<RectTransform> ().anchoredPosition = pos;

		StartCoroutine (Wt(targetParent, targetName));
	}


	IEnumerator Wt(GameObject targetParent, string targetName)
	{
		// Waits one frame before the lookup. A target that is not found is skipped, and nothing is
		// recorded for it.
		yield return null;

		GameObject targetObject = SFun.getChildGameObject (targetParent, targetName);

		if (targetObject != null) {
			viewForAction = targetObject.GetComponent<RectTransform> ();
			rectObjects.Add (viewForAction);
			siblingIdx = viewForAction.GetSiblingIndex ();
			indexes.Add (siblingIdx);
			parent = viewForAction.parent;
			parents.Add (parent);
			Transform tutorParent = gameObject.transform;

			viewForAction.transform.SetParent (tutorParent);
			// As the last sibling, the element is drawn above the overlay's background.
			viewForAction.SetAsLastSibling ();
		}
	}

	public void Close(bool skip = false)
	{
		for (int i = 0; i < rectObjects.Count; i++) {
			rectObjects [i].transform.SetParent (parents [i]);
			rectObjects [i].SetSiblingIndex (indexes [i]);
		}

		rectObjects.Clear ();
		indexes.Clear ();
		parents.Clear ();

		// Without skip, the overlay stays active so the caller can highlight the next step.
		if (skip == false) {
			PlayerPrefs.SetInt ("tutor", currentTutor);
		} else {
			gameObject.SetActive (false);
		}
	}

	public int GetCurrentTutor()
	{
		return currentTutor;
	}
}
