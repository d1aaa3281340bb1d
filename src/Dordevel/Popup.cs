/*
 * Shows one reused popup window. Show finds a Popup already in the scene, or instantiates the
 * Resources prefab only when none exists, and keeps it in a static field. Open binds the child
 * controls by name on the first call only, copies the PopupBuilder's title, text, two optional
 * buttons, close button and ads icon onto them, and brings the window to the front. Every later
 * Show reuses the same object and swaps the builder that the click handlers read.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dordevel
{
    /// <summary>
    /// The one popup window of a scene, taken from the scene or loaded from Resources "UI/Popup".
    /// A click on any of its buttons hides it first and then runs that button's action, so the
    /// action may show the next popup.
    /// </summary>
    public class Popup : MonoBehaviour
    {
        /// <summary>
        /// Holds the popup between calls. Once its object is destroyed, Unity's overloaded == makes
        /// this compare equal to null, so the next Show looks it up again.
        /// </summary>
        static Popup instance = null;

        /// <summary>
        /// This is the builder on screen. The click handlers read it at click time, so the handlers
        /// added once serve every later builder.
        /// </summary>
        PopupBuilder current;
        bool initialized = false;

        Text title;
        Text text;
        GameObject first;
        GameObject second;
        GameObject closeButton;
        GameObject adsIcon;

        public static void Show(PopupBuilder builder)
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Popup>();
                if (instance == null)
                {
                    // If no prefab exists at UI/Popup, Resources.Load gives null and Instantiate
                    // throws.
                    var res = (GameObject)Instantiate(Resources.Load("UI/Popup"));
                    res.name = "Popup";
                    instance = res.GetComponent<Popup>();
                }
            }
            instance.Open(builder);
        }

        public static bool IsVisible()
        {
            // This is false before any Show. It reads activeSelf, so a popup under an inactive
            // parent still counts as visible.
            return instance != null && instance.gameObject.activeSelf;
        }

        void Init()
        {
            // Init must run only once per instance. A second run would add every listener again,
            // and each click would then fire its action twice.
            if (initialized)
                return;
            initialized = true;

            // The layout is bound by these exact child names, so a renamed child in the prefab
            // breaks this binding.
            title = gameObject.getChildGameObject("popup_title").GetComponent<Text>();
            text = gameObject.getChildGameObject("popup_text").GetComponent<Text>();
            first = gameObject.getChildGameObject("popup_first");
            second = gameObject.getChildGameObject("popup_second");
            closeButton = gameObject.getChildGameObject("popup_closebutton");
            adsIcon = gameObject.getChildGameObject("popup_ads");

            // The lambdas read current.firstButton and current.secondButton when clicked, not when
            // added, so they follow the builder that Open stored last.
            first.GetComponent<Button>().onClick.AddListener(() => OnButton(current.firstButton));
            second.GetComponent<Button>().onClick.AddListener(() => OnButton(current.secondButton));
            closeButton.GetComponent<Button>().onClick.AddListener(OnClose);
            // A background click closes the popup only when the builder allows it. It then takes
            // the same path as the close button, so closeAction runs too.
            gameObject.getChildGameObject("popup_bg").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (current.canBackgroundClose)
                    OnClose();
            });
        }

        void Open(PopupBuilder builder)
        {
            // Init binds the fields before anything below uses them. Current is stored before the
            // window turns active, so no click can see a stale builder.
            Init();
            current = builder;

            // A null or empty title hides the title object. Null title and text are shown as empty
            // strings.
            title.gameObject.SetActive(!string.IsNullOrEmpty(builder.title));
            title.text = builder.title ?? "";
            text.text = builder.text ?? "";
            SetButton(first, "popup_first", builder.firstButton);
            SetButton(second, "popup_second", builder.secondButton);
            closeButton.SetActive(builder.showClose);
            adsIcon.SetActive(builder.adsIcon);

            gameObject.SetActive(true);
            // Moves the popup to the end of its parent's children, so it draws above its siblings.
            transform.SetAsLastSibling();
        }

        void SetButton(GameObject button, string prefix, PopupBuilder.ButtonInfo info)
        {
            // A null ButtonInfo hides the button. Otherwise the children named prefix plus
            // "_text", "_icon" and "_value" get the label, the sprite and the value. For example,
            // prefix "popup_second" looks up "popup_second_icon".
            button.SetActive(info != null);
            if (info == null)
                return;

            button.getChildGameObject(prefix + "_text").GetComponent<Text>().text = info.text;

            Image icon = button.getChildGameObject(prefix + "_icon").GetComponent<Image>();
            icon.gameObject.SetActive(info.icon != null);
            icon.sprite = info.icon;

            Text value = button.getChildGameObject(prefix + "_value").GetComponent<Text>();
            value.gameObject.SetActive(!string.IsNullOrEmpty(info.value));
            value.text = info.value ?? "";
            // With no valueColor the value text is white, so a color set by an earlier popup does
            // not carry over to this one.
            value.color = info.valueColor ?? Color.white;
        }

        void OnButton(PopupBuilder.ButtonInfo info)
        {
            gameObject.SetActive(false);
            SoundManager.Play("click", false, true);
            // A button with no info or no action just closes the popup with the click sound.
            if (info != null && info.action != null)
                info.action();
        }

        void OnClose()
        {
            gameObject.SetActive(false);
            SoundManager.Play("click", false, true);
            // Current is never null here. The listeners are only added in Init, which runs from
            // Open just before current is set, and Open with a null builder fails before this
            // point.
            if (current.closeAction != null)
                current.closeAction();
        }
    }
}
