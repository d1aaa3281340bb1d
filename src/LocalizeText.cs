/*
 * On Awake, fills the attached Text with the localized string for the key held in text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeText : MonoBehaviour {

    public string text;
    // Use this for initialization
    void Awake()
    {
       GetComponent<Text>().text =  Localizator.s(text);
    }
}
