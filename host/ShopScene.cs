// Builds the Shop scene's objects, as the scene file does in the engine.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class ShopScene
{
    public static void Build()
    {
        Transform c = Make.Ui("Canvas").transform;
        c.gameObject.AddComponent<Canvas>();
        // ShopUIController sits on the canvas object; the rest of Build fills its fields, and the
        // buttons below are bound to its methods.
        ShopUIController shop = c.gameObject.AddComponent<ShopUIController>();
        Make.Music();
        shop.flashNumText = Make.Txt("flashNumText", c);
        shop.unlockBall = Make.Txt("unlockBall", c);
        // These object names are what Program's "click NAME" looks for among active objects, so
        // "click backBtn" runs shop.backHome.
        Make.Btn("backBtn", c, shop.backHome);

        GameObject popUpPanel = Make.Ui("popUpPanel", c, false);
        shop.popUp = Make.Txt("popUp", popUpPanel.transform);
        // The panel's PoptipAlfa gets the same Text as shop.popUp, so both work on one label.
        popUpPanel.AddComponent<PoptipAlfa>().tipTxt = shop.popUp;

        // The two tabs: each button shows its dark title, each open tab its light one.
        shop.ballTab = Make.Ui("ballTab", c);
        shop.energyTab = Make.Ui("energyTab", c);
        shop.ballDark = Make.Img("ballDark", Make.Btn("ballTabBtn", c, shop.BallTabClicked).transform);
        // The fields are spelled eneryDark and EneryTabClicked, but the objects are named
        // energyDark and energyTabBtn; click commands must use the object names.
        shop.eneryDark = Make.Img("energyDark", Make.Btn("energyTabBtn", c, shop.EneryTabClicked).transform);
        shop.ballLight = Make.Img("ballLight", shop.ballTab.transform);
        shop.eneryLight = Make.Img("energyLight", shop.energyTab.transform);

        shop.gridLayoutPanel = Make.Ui("gridLayoutPanel", shop.ballTab.transform);
        for (int i = 0; i < Constants.BALL_NUM; i++)
        {
            // One button per ball, named ball0 up to ball(BALL_NUM - 1). They are all bound to the
            // one handler BallBoxOnClicked, and each has its own ShopBall.
            Make.Btn("ball" + i, shop.gridLayoutPanel.transform, shop.BallBoxOnClicked).gameObject.AddComponent<ShopBall>();
        }

        // The energy tab: the two buffs and the four mode upgrades.
        Transform e = shop.energyTab.transform;
        // The buff panel gets the shop and the shop's own flashNumText, so both hold the same
        // flash count label.
        BuffColdDown buffs = Make.Ui("buffs", e).AddComponent<BuffColdDown>();
        buffs.shopUI = shop;
        buffs.flashNumText = shop.flashNumText;
        buffs.crazyCN = Make.Img("crazyCN", e).gameObject;
        buffs.crazyEN = Make.Img("crazyEN", e).gameObject;
        buffs.crazyBuffLabel = Make.Img("crazyBuffLabel", e);
        buffs.crazyBuffTime = Make.Txt("crazyBuffTime", e);
        buffs.crazyBuffNum = Make.Txt("crazyBuffNum", e);
        // The crazy buff's count starts hidden, as the improve buff's does below.
        buffs.crazyBuffNum.gameObject.SetActive(false);
        Make.Btn("buyCrazyBtn", e, buffs.BuyBuffCrazy);
        buffs.increaseCN = Make.Img("increaseCN", e).gameObject;
        buffs.increaseEN = Make.Img("increaseEN", e).gameObject;
        buffs.improveBuffLabel = Make.Img("improveBuffLabel", e);
        buffs.improveBuffTime = Make.Txt("improveBuffTime", e);
        buffs.improveBuffNum = Make.Txt("improveBuffNum", e);
        buffs.improveBuffNum.gameObject.SetActive(false);
        Make.Btn("buyImproveBtn", e, buffs.BuyBuffImprove);

        // The order must follow GameMode: m casts to TimeMode, SurviveMode, CountMode and
        // EndlessMode for 0 to 3, so reordering this array gives panels the wrong mode.
        string[] names = { "Time", "Survive", "Count", "Endless" };
        for (int m = 0; m < 4; m++)
        {
            // Object names take the lower-case prefix, e.g. "surviveUpgrade" and
            // "surviveCurrentLevel", while the button below keeps the capital, as in
            // "upgradeSurviveBtn".
            string p = names[m].ToLowerInvariant();
            Transform panel = Make.Ui(p + "Upgrade", e).transform;
            ModeUpgrade up = panel.gameObject.AddComponent<ModeUpgrade>();
            up.mode = (GameMode)m;
            up.shopUI = shop;
            // p is declared inside the loop, so each pair of lambdas captures that mode's own
            // prefix.
            Func<string, Transform, Text> txt = (name, parent) => Make.Txt(p + name, parent);
            Func<string, Transform, Image> img = (name, parent) => Make.Img(p + name, parent);
            up.currentLevel = txt("CurrentLevel", panel);
            up.currentStrengthCN = txt("CurrentStrengthCN", panel);
            up.currentDescriptCN = img("CurrentDescriptCN", panel);
            up.currentStrengthEN = txt("CurrentStrengthEN", panel);
            up.currentDescriptEN = img("CurrentDescriptEN", panel);
            up.upgradeFlash = txt("UpgradeFlash", panel);
            up.fullLevel = img("FullLevel", panel).gameObject;
            up.fullLevel.SetActive(false);
            // The next-level fields sit under lvRight, so activating or hiding it takes them all
            // along.
            Transform right = Make.Ui(p + "LvRight", panel).transform;
            up.lvRight = right.gameObject;
            up.nextLevel = txt("NextLevel", right);
            up.nextStrengthCN = txt("NextStrengthCN", right);
            up.nextDescriptCN = img("NextDescriptCN", right);
            up.nextStrengthEN = txt("NextStrengthEN", right);
            up.nextDescriptEN = img("NextDescriptEN", right);
            up.nextFull = img("NextFull", right).gameObject;
            up.nextFull.SetActive(false);
            up.progress = img("Progress", panel).gameObject.AddComponent<UpgradeProgress>();
            // The bar is given its panel's mode, which its OnEnable uses to read that mode's saved
            // level and score.
            up.progress.mode = up.mode;
            up.progress.level = txt("ProgressLevel", up.progress.transform);
            Make.Btn("upgrade" + names[m] + "Btn", panel, up.UpgradeByCostFlash);
        }

        shop.Loading = Make.Ui("Loading", c, false);
        shop.loadImage = Make.Img("loadImage", shop.Loading.transform);
    }
}
