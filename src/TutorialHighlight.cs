/*
 * Shows a tutorial highlight box with a hint beside it and can limit input to a single button.
 * Show first restores the buttons from any earlier highlight. If a button is given, it then
 * records and disables every other Button and attaches a listener to the allowed one, and clicking
 * that button restores all buttons and runs the callback. Hide and OnDestroy also restore the
 * saved states.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TutorialHighlight : MonoBehaviour
{
    Button[] allButtons = null;
    bool[] allButtonsState = null;
    UnityAction callback = null;
    UnityAction buttonListener = null;

    public Image bg;
    public Text hint;

    public enum Direction
    {
        FromLeft, FromRight, FromTop, FromBottom
    }

    void UpdateButtonsList()
    {
        // Includes inactive buttons. The saved enabled flags are what EnableAllButtons restores,
        // index for index.
        allButtons = Resources.FindObjectsOfTypeAll<Button>();
        allButtonsState = new bool[allButtons.Length];
        for (int i = 0; i < allButtons.Length; i++)
            allButtonsState[i] = allButtons[i].enabled;
    }

    void DisableAllButtonsExcept(GameObject button)
    {
        UpdateButtonsList();
        if (allButtons != null)
        {
            bool added = false;

            int i = 0;
            foreach (var item in allButtons)
            {
                // Only the first button on the given GameObject stays usable; any later match is
                // disabled like the rest.
                if (!added && item.gameObject.Equals(button))
                {
                    allButtonsState[i] = item.enabled;
                    buttonListener = () =>
                    {
                        EnableAllButtons();
                        if (callback != null)
                            callback();
                    };
                    item.onClick.AddListener(buttonListener);
                    added = true;
                }
                else
                {
                    allButtonsState[i] = item.enabled;
                    item.enabled = false;
                }
                i++;
            }
        }
    }

    public void EnableAllButtons()
    {
        if (allButtons != null)
        {
            for (int i = 0; i < allButtons.Length; i++)
            {
                // Buttons destroyed since the list was taken are skipped.
                if (allButtons[i] != null)
                {
                    allButtons[i].enabled = allButtonsState[i];
                    if (buttonListener != null)
                        allButtons[i].onClick.RemoveListener(buttonListener);
                }
            }
        }
    }

    void OnDestroy()
    {
        EnableAllButtons();
    }

    public void Show(Vector2 pos, Vector2 scale, string text, Direction direction,
        GameObject allowedButton = null,
        UnityAction callback = null)
    {
        gameObject.SetActive(true);

        // Restoring first undoes the previous highlight's disabled buttons and listener, so
        // already-disabled buttons are not saved as disabled.
        EnableAllButtons();
        this.callback = callback;
        if (allowedButton != null)
            DisableAllButtonsExcept(allowedButton);

        hint.text = text;
        bg.GetComponent<RectTransform>().localScale = scale;
        // pos is treated as measured from the parent's bottom-left corner and shifted to its
        // centre: with an 800x600 parent, (100, 50) becomes (-300, -250).
        bg.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x - transform.parent.GetComponent<RectTransform>().sizeDelta.x / 2, pos.y - transform.parent.GetComponent<RectTransform>().sizeDelta.y / 2);
        // The hint is placed 125 units times the scale from the box on the chosen side. Its pivot
        // sits on the edge facing the box, so the text extends away from it. FromTop with scale.y
        // 2 places it 250 above the box.
        switch (direction)
        {
            case Direction.FromTop:
                hint.GetComponent<RectTransform>().pivot = new Vector2(.5f, 0f);
                hint.GetComponent<RectTransform>().anchoredPosition = bg.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, 125 * scale.y);
                hint.alignment = TextAnchor.LowerCenter;
                break;
            case Direction.FromBottom:
                hint.GetComponent<RectTransform>().pivot = new Vector2(.5f, 1f);
                hint.GetComponent<RectTransform>().anchoredPosition = bg.GetComponent<RectTransform>().anchoredPosition - new Vector2(0, 125 * scale.y);
                hint.alignment = TextAnchor.UpperCenter;
                break;
            case Direction.FromRight:
                hint.GetComponent<RectTransform>().pivot = new Vector2(0f, .5f);
                hint.GetComponent<RectTransform>().anchoredPosition = bg.GetComponent<RectTransform>().anchoredPosition + new Vector2(125 * scale.x, 0);
                hint.alignment = TextAnchor.MiddleLeft;
                break;
            case Direction.FromLeft:
                hint.GetComponent<RectTransform>().pivot = new Vector2(1f, .5f);
                hint.GetComponent<RectTransform>().anchoredPosition = bg.GetComponent<RectTransform>().anchoredPosition - new Vector2(125 * scale.x, 0);
                hint.alignment = TextAnchor.MiddleRight;
                break;
        }
    }

    public void Hide()
    {
        EnableAllButtons();
        gameObject.SetActive(false);
    }
}
