/*
 * Types a message into the attached Text one character per letterPause seconds, playing a random
 * typewriter sound on every third character unless the object is tagged "Nosound". StartText
 * restarts the effect and cancels any typing still running.
 */
using UnityEngine;
using System.Collections;
using Dordevel;
using UnityEngine.UI;

public class AutoText : MonoBehaviour
{

    IEnumerator TypeTextCor;

    public Text headText;

    public float letterPause = 0.05f;
    string message;
    Text textComp;

    int soundIndex;
    string[] typeWrite = { "typewrite1", "typewrite2", "typewrite3" };
    IEnumerator TypeText()
    {
        foreach (char letter in message.ToCharArray())
        {
            textComp.text += letter;
            // The length counted includes any head prefix and its markup, so the sound cadence
            // shifts with the prefix length.
            if(textComp.text.Length % 3 == 0 && !gameObject.tag.Equals("Nosound") )
            {
                soundIndex = Random.Range(0, typeWrite.Length);

                SoundManager.Play(typeWrite[soundIndex], false, true);
            }
            yield return new WaitForSeconds(letterPause);
        }
    }
    public void StartText(string text)
    {
        if (TypeTextCor != null)
            StopCoroutine(TypeTextCor);

        textComp = GetComponent<Text> ();
        textComp.text = "";

        // The header is written with a zero-alpha colour, so it takes up space without being seen,
        // and the message is typed after it.
        if(headText != null)
            textComp.text = "<color=#ffffff00>" + headText.text + "  </color>";


        message = text;
        TypeTextCor = TypeText();
        StartCoroutine(TypeTextCor);
    }

}
