using System;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// Describes one popup for Popup.Show: PopupBuilder.Create().SetText(...).SetFirstButton(...).
    /// Parts that are not set stay hidden.
    /// </summary>
    public class PopupBuilder
    {
        public class ButtonInfo
        {
            public string text;
            public Action action;
            public Sprite icon;
            public string value;
            public Color? valueColor;
        }

        public string title;
        public string text;
        public ButtonInfo firstButton;
        public ButtonInfo secondButton;
        public bool showClose;
        public Action closeAction;
        public bool canBackgroundClose;
        public bool adsIcon;

        public static PopupBuilder Create()
        {
            return new PopupBuilder();
        }

        public PopupBuilder SetTitle(string title)
        {
            this.title = title;
            return this;
        }

        public PopupBuilder SetText(string text)
        {
            this.text = text;
            return this;
        }

        /// <summary>
        /// icon and value show beside the text, e.g. a currency sprite and a price.
        /// </summary>
        public PopupBuilder SetFirstButton(string text, Action action, Sprite icon = null, string value = null)
        {
            firstButton = new ButtonInfo { text = text, action = action, icon = icon, value = value };
            return this;
        }

        /// <summary>
        /// Needs SetFirstButton first.
        /// </summary>
        public PopupBuilder SetFirstButtonValueColor(Color color)
        {
            firstButton.valueColor = color;
            return this;
        }

        public PopupBuilder SetSecondButton(string text, Action action, Sprite icon = null, string value = null)
        {
            secondButton = new ButtonInfo { text = text, action = action, icon = icon, value = value };
            return this;
        }

        /// <summary>
        /// action also runs when the background closes the popup.
        /// </summary>
        public PopupBuilder SetCloseButton(bool show, Action action)
        {
            showClose = show;
            closeAction = action;
            return this;
        }

        public PopupBuilder SetCanBackgroundClose(bool can)
        {
            canBackgroundClose = can;
            return this;
        }

        public PopupBuilder SetAdsIcon(bool show)
        {
            adsIcon = show;
            return this;
        }
    }
}
