// Builds the Start scene's objects, as the scene file does in the engine.
using UnityEngine;
using UnityEngine.UI;

public static class StartScene
{
    public static void Build()
    {
        Transform c = Make.Ui("Canvas").transform;
        c.gameObject.AddComponent<Canvas>();
        // StartUI, IAP and BuyCallback share the canvas object; the billing stub answers through
        // the IAP it finds in the scene, so without it purchases get no answer.
        StartUI ui = c.gameObject.AddComponent<StartUI>();
        IAP iap = c.gameObject.AddComponent<IAP>();
        BuyCallback buy = c.gameObject.AddComponent<BuyCallback>();
        GPShare share = Make.Obj("GPShare", c).AddComponent<GPShare>();

        // The slide strip of the four modes, with its arrows.
        GameObject modeObject = Make.Ui("modeObject", c);
        Image strip = Make.Img("modeTitle", modeObject.transform);
        strip.rectTransform.sizeDelta = new Vector2(1600, 200);
        ui.modeObject = modeObject;
        ui.modeTitle = strip.gameObject;
        ui.nextBtn = Make.Btn("nextBtn", modeObject.transform, ui.nextMode);
        ui.preBtn = Make.Btn("preBtn", modeObject.transform, ui.preMode);

        ui.gameTitle = Make.Img("gameTitle", c).gameObject;
        ui.gameTitle2 = Make.Img("gameTitle2", c).gameObject;
        ui.startBtn = Make.Btn("startBtn", c, ui.startPlay);

        Transform bottom = Make.Ui("bottomButtons", c).transform;
        ui.bottomButtons = bottom.gameObject;
        ui.soundBtn = Make.Btn("soundBtn", bottom, ui.soundChange);
        ui.shopBtn = Make.Btn("shopBtn", bottom, ui.startShop);
        ui.shopBtn.gameObject.AddComponent<Animator>().runtimeAnimatorController =
            Resources.Load<RuntimeAnimatorController>("Animations/storeButton");
        Make.Btn("modeBtn", bottom, ui.startMode);
        Make.Btn("leaderboardBtn", bottom, ui.OnShowLeaderboard);
        // The ads button is kept by BuyCallback rather than StartUI.
        buy.adButton = Make.Btn("adsBtn", bottom, ui.ShowIAPButtons);
        Make.Btn("shareBtn", bottom, share.OnShare);
        Make.Btn("interBtn", bottom, ui.showAndroidInter);
        GiftAnimationController giftAnim = null;
        // giftAnim is still null here, but the lambda reads the variable only when clicked. By
        // then the next line has put the controller on the button's own object, which must exist
        // first.
        Button giftAnimBtn = Make.Btn("giftAnimBtn", bottom, () => giftAnim.StartGiftAnimation());
        giftAnim = giftAnimBtn.gameObject.AddComponent<GiftAnimationController>();

        // The remove-ads screen, shown by adsBtn.
        Transform iapButtons = Make.Ui("iapButtons", c, false).transform;
        ui.iapButtons = iapButtons.gameObject;
        ui.iapHomeBtn = Make.Btn("iapHomeBtn", iapButtons, ui.HiddenIAPButtons);
        ui.iapBuyBtn = Make.Btn("iapBuyBtn", iapButtons, iap.Remove_Ads);
        ui.iapRestoreBtn = Make.Btn("iapRestoreBtn", iapButtons, iap.Restore_IAP);

        GameObject popUpPanel = Make.Ui("popUpPanel", c, false);
        // One Text serves StartUI, BuyCallback and the panel's PoptipAlfa.
        ui.popUp = buy.popUp = Make.Txt("popUp", popUpPanel.transform);
        popUpPanel.AddComponent<PoptipAlfa>().tipTxt = ui.popUp;

        // The hourly gift and the flash icons it sends flying to the flash box.
        ui.giftTime = Make.Txt("giftTime", c);
        ui.giftBox = Make.Ui("giftBox", c);
        ui.giftBoxButton = Make.Btn("giftBoxButton", ui.giftBox.transform, ui.ReceiveGift);
        ui.flashSpawnLocation = Make.Ui("flashSpawnLocation", c).transform;
        ui.flashBox = Make.Img("flashBox", c);
        Image flash = Make.Img("flashIcon", null);
        flash.rectTransform.sizeDelta = new Vector2(40, 40);
        flash.gameObject.AddComponent<FlashProgress>();
        ui.flashPrefabs = Make.Prefab(flash.gameObject);

        GameObject loading = Make.Ui("Loading", c, false);
        // StartUI and IAP share one Loading object and one loadImage.
        ui.Loading = iap.Loading = loading;
        ui.loadImage = iap.loadImage = Make.Img("loadImage", loading.transform);

        Make.Music();
    }
}
