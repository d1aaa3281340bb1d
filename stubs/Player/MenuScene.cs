// Stand-in for the menu scene asset "UI" and the menu prefabs: builds in code the objects, names,
// components, Inspector values and OnClick wirings that the menu scripts look up.
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Dordevel.Purchasing;
using static Player.Build;

namespace Player
{
    public static class MenuScene
    {
        public static void Register()
        {
            EngineHost.BuildPrefab("UI/ShopScreen", ShopScreen);
            EngineHost.BuildPrefab("UI/ShopCell", ShopCell);
            EngineHost.BuildPrefab("UI/HangarPrefCell", HangarPrefCell);
            EngineHost.BuildPrefab("UI/WeaponCell", WeaponCell);
            EngineHost.BuildPrefab("UI/FuelPopup", FuelPopup);
            EngineHost.BuildPrefab("UI/TopPanel", TopPanelPrefab);
            EngineHost.BuildPrefab("UI/Popup", Popup);
            EngineHost.BuildPrefab("UI/PauseWindow", PauseWindow);
            EngineHost.BuildPrefab("DordevelSDK/UnityDordevelSDKPlugin", () => Add<DordevelAds>("UnityDordevelSDKPlugin").gameObject);
            EngineHost.RegisterScene("UI", BuildUI);
        }

        static Sprite Sprite(string path)
        {
            return Resources.Load<Sprite>("UI/" + path);
        }

        static void BuildUI()
        {
            // The controller object comes first so that GameController.instance and ShopWindow.instance
            // exist before WindowsManager.Awake shows the main window on a return from a fight.
            var controllerObject = Obj("GameController");
            var game = Add<GameController>(controllerObject);
            Add<ShopWindow>(controllerObject);
            Add<EndFuelWindow>(controllerObject);
            var windows = Add<WindowsManager>(controllerObject);
            var gifts = Add<GiftManager>(controllerObject);

            var canvas = (RectTransform)Rect("Canvas").transform;
            canvas.sizeDelta = new Vector2(1920, 1080);

            var start = Add<WindowStartController>("start", canvas);
            Text("button_start_text", Button("button_start", start.transform, game, "StartGame").transform);
            Text("button_more_text", Button("button_more", start.transform, game, "MoreGames").transform);

            var main = MainWindow(game, canvas);
            windows.windows = new IWindow[] { start, main };

            var hangar = Add<StageHangarController>("hangar", main.transform);
            Obj("hangar_inner", hangar.transform);
            var weapon = Add<StageWeaponController>("weapon", main.transform);
            Obj("weapon_inner", Add<ScrollRect>("weapon_scroll", weapon.transform).transform);
            var mission = Add<StageMissionController>("mission", main.transform);
            for (int i = 1; i <= MissionList.GetCount(); i++)
            {
                Button("mission" + i, mission.transform);
            }
            windows.stages = new IWindow[] { hangar, weapon, mission };

            // Starts active so that its Start runs (reading the saved step, then hiding itself).
            // The Inspector step is the finished one: a return from a fight shows the hangar
            // before Start has read the saved step.
            game.tutor = Add<TutorController>("tutor", canvas);
            game.tutor.currentTutor = game.tutor.maxTutor;
            Image("bg", game.tutor.transform);

            game.tutorial = Add<TutorialHighlight>("tutorial_highlight", canvas);
            game.tutorial.bg = Image("tutorial_highlight_bg", game.tutorial.transform);
            game.tutorial.hint = Text("tutorial_highlight_hint", game.tutorial.transform);
            game.tutorial.gameObject.SetActive(false);

            game.rateWindow = Obj("rate", canvas, false);
            Localized("rate_text", game.rateWindow.transform, "rate_text");
            Localized("button_rate_now_text", Button("button_rate_now", game.rateWindow.transform, game, "RateNow").transform, "rate_now");
            Localized("button_rate_close_text", Button("button_rate_close", game.rateWindow.transform, game, "CloseRate").transform, "rate_later");

            GiftWindow(gifts, canvas);
        }

        static Text Localized(string name, Transform parent, string key)
        {
            var text = Text(name, parent);
            Add<LocalizeText>(text.gameObject).text = key;
            return text;
        }

        static WindowMainController MainWindow(GameController game, Transform canvas)
        {
            var main = Add<WindowMainController>("main", canvas);
            main.TopColorActive = Color.white;
            main.TopColorNotActive = new Color(0.6f, 0.6f, 0.6f);
            main.TopSizeActive = 40;
            main.TopSizeNotActive = 32;
            main.TopFontActive = Resources.Load<Font>("Fonts/bold");
            main.TopFontNotActive = Resources.Load<Font>("Fonts/regular");
            main.ButtonOrigImg = Sprite("button_orig");
            main.ButtonNextImg = Sprite("button_start");
            main.ButtonOrigColor = Color.white;
            main.ButtonNextColor = Color.black;
            main.MissionLockColor = Color.red;
            main.MissionOpenColor = Color.green;
            main.MissionCompletedColor = Color.yellow;

            var top = Obj("top", main.transform).transform;
            main.TopHangar = Text("top_hangar", top);
            main.TopWeapon = Text("top_weapon", top);
            main.TopMission = Text("top_mission", top);

            // The tutor lifts main_img and main_left_bottom over its overlay: the hint texts live here.
            var img = Image("main_img", main.transform).transform;
            var general = Text("general_text", img);
            main.GeneralText = general.gameObject;
            main.GeneralName = Text("general_name", general.transform);
            Add<AutoText>(main.GeneralText).headText = main.GeneralName;
            main.GeneralTextMission = Obj("general_text_mission", img);
            main.GeneralMissionText = Typed("general_mission", main.GeneralTextMission.transform, out main.GeneralMissionHead);
            main.GeneralStateText = Typed("general_state", main.GeneralTextMission.transform, out main.GeneralStateHead);
            main.GeneraTaskText = Typed("general_task", main.GeneralTextMission.transform, out main.GeneraTaskHead);

            var bottom = Obj("main_left_bottom", main.transform).transform;
            main.AllMoney = Text("main_money", bottom);
            Button("button_shop_money", bottom, game, "ShowShopMoney");
            main.PremiumMoney = Text("main_premium", bottom);
            Button("button_shop_premium", bottom, game, "ShowShopPremium");
            main.Fuel = Text("main_fuel", bottom);
            Button("button_shop_fuel", bottom, game, "ShowShopFuel");
            main.FuelTime = Text("main_fuel_time", Button("button_fuel_clock", bottom, main, "ShowFloatWindow").transform);
            main.FloatWindow = Obj("float_window", bottom, false);
            main.FloatWindowTime = Text("float_window_time", main.FloatWindow.transform);

            Button("button_settings", main.transform, game, "ShowSettings");
            main.ButtonBack = Button("button_back", main.transform, game, "Back").gameObject;
            var next = Button("button_next", main.transform, game, "Next").transform;
            main.ButtonNext = next.gameObject;
            main.ButtonNextText = Text("button_next_text", next).gameObject;
            main.ButtonNextIcon = Image("button_next_icon", next).gameObject;
            main.ButtonNextPrice = Text("button_next_price", next).gameObject;
            main.ButtonNextArrow = Image("button_next_arrow", next).gameObject;
            return main;
        }

        // A typed-out text with its head label, which AutoText keeps room for.
        static AutoText Typed(string name, Transform parent, out Text head)
        {
            var auto = Add<AutoText>(Text(name + "_text", parent).gameObject);
            head = Text(name + "_head", auto.transform);
            auto.headText = head;
            return auto;
        }

        static void GiftWindow(GiftManager gifts, Transform canvas)
        {
            gifts.giftWindow = Obj("gift", canvas, false);
            var window = gifts.giftWindow.transform;
            Localized("gift_popup_head", window, "gifts_head");
            Image("gift_popup_frame_inner_img", window);
            Text("gift_popup_frame_inner_text", window);
            int count = GiftList.items.Length;
            gifts.giftSprites = new Sprite[count];
            gifts.days = new Text[count];
            gifts.arrows = new Image[count];
            for (int i = 0; i < count; i++)
            {
                gifts.giftSprites[i] = Sprite("Gifts/gift" + (i + 1));
                var day = Image("gift_day" + (i + 1), window);
                gifts.arrows[i] = day;
                gifts.days[i] = Text("gift_day_text" + (i + 1), day.transform);
            }
            gifts.greenStart = Sprite("Gifts/green_start");
            gifts.greenEnd = Sprite("Gifts/green_end");
            gifts.grayStart = Sprite("Gifts/gray_start");
            gifts.grayEnd = Sprite("Gifts/gray_end");
            Localized("button_gift_get_text", Button("button_gift_get", window, gifts, "GetGiftButton").transform, "gifts_get");
            Button("button_gift_close", window, gifts, "CloseGiftWindow");
        }

        static GameObject ShopScreen()
        {
            var shop = Add<WindowShopController>(Rect("ShopScreen"));
            Add<BuyerManager>(shop.gameObject);
            Add<Purchaser>(shop.gameObject);
            shop.ButtonNotActive = Sprite("Shop/button");
            shop.ButtonMoneyActive = Sprite("Shop/button_money");
            shop.ButtonPremiumActive = Sprite("Shop/button_premium");
            shop.ButtonFuelActive = Sprite("Shop/button_fuel");
            var root = shop.transform;
            Button("bg", root);
            Text("shop_popup_head", root);
            Text("shop_popup_button_money_text", Button("shop_popup_button_money", root).transform);
            Text("shop_popup_button_premium_text", Button("shop_popup_button_premium", root).transform);
            Text("shop_popup_button_fuel_text", Button("shop_popup_button_fuel", root).transform);
            Obj("shop_popup_scroll_inner", Add<ScrollRect>("shop_popup_scroll", root).transform);
            Button("popup_close", root);
            return shop.gameObject;
        }

        static GameObject ShopCell()
        {
            var cell = Button("ShopCell", null).transform;
            Text("shop_popup_money_cell_text", cell);
            Image("shop_popup_money_cell_icon", cell);
            Image("shop_popup_money_cell_bestdeal", cell);
            Text("shop_popup_money_cell_free", cell);
            Text("shop_popup_money_cell_buy_text", cell);
            Text("shop_popup_money_cell_buy_price", cell);
            return cell.gameObject;
        }

        static GameObject HangarPrefCell()
        {
            var cell = Button("HangarPrefCell", null).transform;
            Text("hangar_inner_text", cell);
            Text("hangar_inner_progress", cell);
            var buy = Button("hangar_inner_buy", cell).transform;
            Text("hangar_inner_buy_text", buy);
            Text("hangar_inner_buy_price", buy);
            Image("hangar_inner_buy_icon", buy);
            Text("hangar_inner_buyed", cell);
            return cell.gameObject;
        }

        static GameObject WeaponCell()
        {
            var cell = Rect("WeaponCell");
            Add<CanvasGroup>(cell);
            Text("weapon_cell_name", cell.transform);
            Text("weapon_cell_descr", cell.transform);
            Text("weapon_cell_count", cell.transform);
            Image("weapon_cell_img", cell.transform);
            var buy = Button("weapon_cell_buy", cell.transform).transform;
            Text("weapon_cell_buy_text", buy);
            Text("weapon_cell_buy_price", buy);
            Image("weapon_cell_buy_icon", buy);
            Text("weapon_cell_buyed", cell.transform);
            return cell;
        }

        static GameObject FuelPopup()
        {
            var popup = Add<FuelWindow>(Rect("FuelPopup"));
            Localized("fuel_popup_head", popup.transform, "fuel_end_head");
            Localized("fuel_popup_text", popup.transform, "fuel_end_text");
            Localized("button_fuel_close_text", Button("button_fuel_close", popup.transform, popup, "CloseFuel").transform, "close");
            Localized("button_fuel_shop_text", Button("button_fuel_shop", popup.transform, popup, "OpenShop").transform, "fuel_shop");
            return popup.gameObject;
        }

        static GameObject Popup()
        {
            var popup = Add<Popup>(Rect("Popup"));
            var root = popup.transform;
            Button("popup_bg", root);
            Text("popup_title", root);
            Text("popup_text", root);
            foreach (var name in new[] { "popup_first", "popup_second" })
            {
                var button = Button(name, root).transform;
                Text(name + "_text", button);
                Image(name + "_icon", button);
                Text(name + "_value", button);
            }
            Button("popup_closebutton", root);
            Image("popup_ads", root);
            return popup.gameObject;
        }

        static GameObject PauseWindow()
        {
            var pause = Add<WindowPauseController>(Rect("PauseWindow"));
            Text("pause_head", pause.transform);
            Text("pause_inverse_text", Button("pause_inverse", pause.transform).transform);
            Button("pause_close", pause.transform);
            Text("pause_hangar_text", Button("pause_hangar", pause.transform).transform);
            Text("pause_restart_text", Button("pause_restart", pause.transform).transform);
            return pause.gameObject;
        }

        static GameObject TopPanelPrefab()
        {
            var panel = Add<TopPanel>(Rect("TopPanel"));
            panel.money = Text("top_panel_money", panel.transform);
            panel.wings = Text("top_panel_wings", panel.transform);
            panel.fuel = Text("top_panel_fuel", panel.transform);
            return panel.gameObject;
        }
    }
}
