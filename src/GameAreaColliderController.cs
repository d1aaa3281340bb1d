/*
 * Counts down whenever an object on layer 8 leaves this box trigger. Every half second it writes a
 * leave-area message with the remaining seconds through the fight UI. Once more than 10 seconds
 * have passed outside, it deactivates itself, stops polling and calls the callback set by
 * SetOnMissionAreaLeaved. Entering the trigger again stops the countdown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BoxCollider))]
public class GameAreaColliderController : MonoBehaviour {

    float leaveAreaTime;
    Action onMissionAreaLeaved;
    bool isPlayerInMissionArea = true;
    
    void Start()
    {
        isPlayerInMissionArea = false;
        leaveAreaTime = 0;
        InvokeRepeating("UpdateUI", .5f, .5f);
    }

    void OnTriggerExit(Collider other) {
        if (other.gameObject.layer == 8) {
            isPlayerInMissionArea = false;
            leaveAreaTime = Time.time;
        }
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer == 8) {
            isPlayerInMissionArea = true;
            
            // Only a return after leaving clears the countdown; the drone starts inside the area.
            if (WorldManager.instance != null && leaveAreaTime > 0)
                WorldManager.instance.fightUI.SetMessage(null);
        }
    }

    void UpdateUI()
    {
        if (!isPlayerInMissionArea)
        {
            // Runs on the first half-second tick after 10 s outside; the callback is called at
            // most once because CancelInvoke stops the polling.
            if (Time.time - leaveAreaTime > 10)
            {
                gameObject.SetActive(false);
                CancelInvoke();

                if (onMissionAreaLeaved != null)
                    onMissionAreaLeaved();
            }

            if(WorldManager.instance != null)
                WorldManager.instance.fightUI.SetMessage(Localizator.s("leave_area") + "\n" + Mathf.RoundToInt(10 - (Time.time - leaveAreaTime)));
        }
    }

    public void SetOnMissionAreaLeaved(Action callback)
    {
        onMissionAreaLeaved = callback;
    }
}
