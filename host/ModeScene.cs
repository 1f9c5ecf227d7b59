// Builds the Mode scene's objects, as the scene file does in the engine.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class ModeScene
{
    public static void Build()
    {
        // A canvas named Canvas carries ModeUI, and every UI object below is parented to it.
        Transform c = Make.Ui("Canvas").transform;
        c.gameObject.AddComponent<Canvas>();
        ModeUI ui = c.gameObject.AddComponent<ModeUI>();
        Make.Music();
        // ModeUI.Share goes through GameGlobal.socialShare to GPShare.instance.
        Make.Obj("GPShare", c).AddComponent<GPShare>();

        ui.gameMode = Make.Img("gameMode", c).gameObject;

        // Each mode is a group holding its button, best score and level, all tinted together.
        Func<string, UnityAction, Button> mode = (name, onClick) =>
        {
            // The button sits in a group named after the mode plus "Group". The score and level
            // texts are then parented to that group, beside the button rather than under it.
            Image image = Make.Img(name, Make.Ui(name + "Group", c).transform);
            MultiImageButton button = image.gameObject.AddComponent<MultiImageButton>();
            button.targetGraphic = image;
            // Color tint is the transition the MultiImageButton uses, with the button's own image
            // as its target graphic.
            button.transition = Selectable.Transition.ColorTint;
            button.onClick.AddListener(onClick);
            return button;
        };
        // Parents each text to the button's group, found through button.transform.parent.
        Func<Button, string, Text> text = (button, name) => Make.Txt(name, button.transform.parent);
        ui.timeMode = mode("timeMode", ui.StartTimeMode);
        ui.timeModeTitle = text(ui.timeMode, "timeModeScore");
        ui.timeLvNum = text(ui.timeMode, "timeModeLevel");
        ui.survivalMode = mode("survivalMode", ui.StartMoveMode);
        ui.moveModeTitle = text(ui.survivalMode, "survivalModeScore");
        ui.survivalLvNum = text(ui.survivalMode, "survivalModeLevel");
        ui.countMode = mode("countMode", ui.StartScoreMode);
        ui.countModeTitle = text(ui.countMode, "countModeScore");
        ui.countLvNum = text(ui.countMode, "countModeLevel");
        ui.endlessMode = mode("endlessMode", ui.StartEndlessMode);
        ui.endlessModeTitle = text(ui.endlessMode, "endlessModeScore");
        ui.endlessLvNum = text(ui.endlessMode, "endlessModeLevel");

        ui.buildTime = Make.Txt("buildTime", c);
        // BuildDate sits on the build time text object itself.
        ui.buildTime.gameObject.AddComponent<BuildDate>();
        Make.Btn("buildTimeBtn", c, ui.SHowBuildTime);
        Make.Btn("rateBtn", c, ui.Rate);
        Make.Btn("shareBtn", c, ui.Share);
        // Static LeaderboardFacade methods are wired as listeners with no ModeUI instance.
        Make.Btn("leaderboardBtn", c, LeaderboardFacade.ShowLeaderboard);
        Make.Btn("achievementsBtn", c, LeaderboardFacade.ShowAchievement);
        Make.Btn("backBtn", c, ui.GameMenu);

        // The loading panel starts inactive, with its image already under it.
        ui.Loading = Make.Ui("Loading", c, false);
        ui.loadImage = Make.Img("loadImage", ui.Loading.transform);
    }
}
