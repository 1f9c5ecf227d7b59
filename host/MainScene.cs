using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Main scene: one round. The UI hangs under the MainUI canvas; the shooter with its ten pool
/// balls, the hoop, the floor, the obstacles and the fail areas stand in the world. The shooter's
/// camera looks along +z from (0, 1, -10) at the shot point (0, 1, -5), where a new ball rises to
/// (0, 1, -4). The only colliders are the balls and the hoop's rim well above that line, so a
/// touch on the ball hits the ball; the floor, obstacles and fail areas need none, as the host
/// delivers the ball's contacts to them directly.
/// </summary>
public static class MainScene
{
    public static void Build()
    {
        Make.Music();

        GameObject lightObject = Make.Obj("mainLight");
        Light mainLight = lightObject.AddComponent<Light>();
        mainLight.intensity = 1.5f;

        GameObject sound = Make.Obj("SoundController");
        sound.AddComponent<AudioSource>();
        SoundController soundController = sound.AddComponent<SoundController>();
        soundController.countDown = Make.Clip("countDown", 0.3f);
        soundController.gameOver = Make.Clip("gameOver", 2f);
        soundController.goal = Make.Clip("goal", 1f);
        soundController.fansWonder = Clips("fansWonder", 3, 2f);
        soundController.ballImpactRing = Clips("ballImpactRing", 2, 0.3f);
        soundController.ballImpactFloor = Clips("ballImpactFloor", 2, 0.3f);
        soundController.ballImpactSheet = Clips("ballImpactSheet", 2, 0.3f);
        soundController.ballImpactPole = Clips("ballImpactPole", 2, 0.3f);
        soundController.ballImpactNet = Clips("ballImpactNet", 2, 0.3f);

        // The canvas: Canvas, MainUI, ShowUnityAD, then the doing music and the hurry-up music.
        GameObject canvasObject = Make.Ui("MainUI");
        Canvas canvas = canvasObject.AddComponent<Canvas>();
        MainUI mainUI = canvasObject.AddComponent<MainUI>();
        ShowUnityAD unityAd = canvasObject.AddComponent<ShowUnityAD>();
        Make.Audio(canvasObject, "doingMusic", 60f);
        Make.Audio(canvasObject, "hurryUpMusic", 10f);
        Transform ui = canvasObject.transform;

        // World: the shooter, its balls, the hoop and what a ball can touch.
        GameObject shooterObject = Make.Obj("Shooter");
        shooterObject.transform.position = new Vector3(0, 1, -5);
        Shooter shooter = shooterObject.AddComponent<Shooter>();
        GameObject cameraObject = Make.Obj("ShooterCamera");
        cameraObject.transform.position = new Vector3(0, 1, -10);
        shooter.cameraForShooter = cameraObject.AddComponent<Camera>();
        // Shooter spawns a ball at shotPoint.TransformPoint(its localPosition + (0, -1, 1)); with the
        // shot point at the shooter's origin, a new ball appears one below and one beyond it.
        GameObject shotPoint = Make.Obj("shotPoint", shooterObject.transform);
        shooter.shotPoint = shotPoint.transform;
        shooter.mainUI = canvas;
        shooter.Balls = PoolBalls();

        GameObject playingGroup = Make.Obj("PlayingGroup");
        playingGroup.tag = "PlayingGroup";
        GoalArea goalArea = Hoop(playingGroup.transform, shooter);
        goalArea.mainUI = canvas;
        shooter.goalArea = goalArea;

        GameObject floor = Make.Obj("Floor");
        floor.transform.position = new Vector3(0, 0, 5);
        Make.Audio(floor, "tick", 0.1f);
        floor.AddComponent<BallTouchGround>().mainUI = canvas;
        Obstacle("pole", new Vector3(0, 2, 11), canvas);
        Obstacle("wall", new Vector3(0, 5, 14), canvas);
        FailZone("failLeft", 0, new Vector3(-7, 3, 5), canvas);
        FailZone("failRight", 1, new Vector3(7, 3, 5), canvas);
        FailZone("failFront", 2, new Vector3(0, -1, 2), canvas);
        FailZone("failCeiling", 3, new Vector3(0, 11, 5), canvas);

        GameObject tutorialAnimation = Make.Obj("tutorialAnimation", null, false);
        tutorialAnimation.AddComponent<SpriteRenderer>();
        tutorialAnimation.AddComponent<TutorialSpritesAnimation>();
        mainUI.tutorialAnimation = tutorialAnimation;

        // Loading panel (CommonUI).
        GameObject loading = Make.Ui("Loading", ui, false);
        mainUI.Loading = loading;
        mainUI.loadImage = Make.Img("loadImage", loading.transform);

        // Shared by the rewarded video and the energy bar: where the flying icons go, and the icon.
        GameObject flashPrefab = FlashPrefab();
        GameObject topBar = Make.Ui("topBar", ui);
        Image flashBox = Make.Img("flashBox", topBar.transform);
        flashBox.transform.position = new Vector3(500, 900, 0);
        mainUI.flashNumText = Make.Txt("flashNumText", topBar.transform, "0");

        // The playing panel: score, mode counters, pause, buff icons, energy bar.
        GameObject playingPanel = Make.Ui("playingPanel", ui);
        Transform playing = playingPanel.transform;
        mainUI.playingPanel = playingPanel;
        mainUI.scoreTitle = Make.Img("scoreTitle", playing);
        mainUI.textScore = Make.Txt("textScore", playing, "0");
        mainUI.goalScore = Make.Img("goalScore", playing);
        Make.Btn("pauseBtn", playing, mainUI.GamePause);
        mainUI.timerPanel = Make.Ui("timerPanel", playing);
        mainUI.time = Make.Txt("time", mainUI.timerPanel.transform, "90");
        mainUI.countPanel = Make.Ui("countPanel", playing);
        mainUI.count = Make.Txt("count", mainUI.countPanel.transform, "50");
        mainUI.survivePanel = Make.Ui("survivePanel", playing);
        mainUI.survive = Make.Txt("survive", mainUI.survivePanel.transform, "3");
        mainUI.adinfo = Make.Txt("adinfo", playing);

        mainUI.buffEffect1 = Make.Ui("buffEffect1", playing, false);
        mainUI.buffImage = Make.Img("buffImage", mainUI.buffEffect1.transform);
        mainUI.buffEffect2 = Make.Ui("buffEffect2", playing, false);
        Make.Img("crazyBuffIcon", mainUI.buffEffect2.transform).sprite = Resources.Load<Sprite>("Sprites/icon/kaishinengliang");
        Make.Img("improveBuffIcon", mainUI.buffEffect2.transform).sprite = Resources.Load<Sprite>("Sprites/icon/nengliangtigao");
        mainUI.energyBuffEffect = Make.Ui("energyBuffEffect", playing, false);

        GameObject goalScoreLocation = Make.Ui("goalScoreLocation", playing);
        goalArea.goalScoreSpawnLocation = goalScoreLocation.transform;
        goalArea.goalScorePrefab = GoalScorePrefab();
        mainUI.wonderfulLocation = Make.Ui("wonderfulLocation", playing).transform;
        mainUI.wonderfulPrefabs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject word = Make.Ui("wonderful" + i);
            word.AddComponent<Image>();
            mainUI.wonderfulPrefabs[i] = Make.Prefab(word);
        }

        // The storm: the screen effect, the hurry-up banner, and the energy bar that drives them.
        GameObject effectImage = Make.Ui("effectImage", ui, false);
        Size(effectImage, 540, 960);
        effectImage.AddComponent<RawImage>();
        CrazyEffect crazyEffect = effectImage.AddComponent<CrazyEffect>();
        crazyEffect.rtCamera = EffectCamera("stormCamera");
        crazyEffect.effectPrefab = EffectPrefab("stormEffect");
        GameObject upUpEffect = Make.Ui("upUpEffect", ui, false);
        mainUI.mainHurryUp = Make.Img("mainHurryUp", upUpEffect.transform).gameObject;

        Image energyImage = Make.Img("energyBar", playing);
        GameObject energyBar = energyImage.gameObject;
        Make.Audio(energyBar, "stormMusic", 5f);
        EnergyProgress energy = energyBar.AddComponent<EnergyProgress>();
        energy.flashSpawnLocation = Make.Ui("energyFlashSpawn", playing).transform;
        energy.effectImage = effectImage;
        energy.upUpEffect = upUpEffect;
        energy.mainLight = mainLight;
        energy.flashBox = flashBox;
        energy.flashPrefabs = flashPrefab;
        energy.mainUI = canvas;
        energy.keepTime = Make.Txt("keepTime", playing);
        mainUI.energyBar = energyBar;
        goalArea.energyBar = energyImage;

        // Screen effects of the chosen buffs.
        GameObject burnPrefab = EffectPrefab("burnEffect");
        mainUI.buffEffectScreen1 = BurnEffect("buffEffectScreen1", ui, burnPrefab);
        mainUI.buffEffectScreen21 = BurnEffect("buffEffectScreen21", ui, burnPrefab);
        mainUI.buffEffectScreen22 = BurnEffect("buffEffectScreen22", ui, burnPrefab);

        // The buff choice, shown before play when a buff is owned.
        mainUI.buffSelect = BuffPanel(ui, mainUI);

        // First round: the how-to-play panel; a tap anywhere starts play.
        GameObject teachingPanel = Make.Ui("teachingPanel", ui, false);
        mainUI.teachingPanel = teachingPanel;
        mainUI.mainHowToPlay = Make.Img("mainHowToPlay", teachingPanel.transform);
        Make.Btn("tutorialBtn", teachingPanel.transform, mainUI.TutorialComplete);

        // Pause panel.
        GameObject pausePanel = Make.Ui("pausePanel", ui, false);
        mainUI.pausePanel = pausePanel;
        Make.Btn("resumeBtn", pausePanel.transform, mainUI.GameResume);
        Make.Btn("restartBtn", pausePanel.transform, mainUI.GameRestart);
        Make.Btn("menuBtn", pausePanel.transform, mainUI.GameMenu);
        mainUI.soundBtn = Make.Btn("soundBtn", pausePanel.transform, mainUI.soundChange);
        mainUI.adinfo2 = Make.Txt("adinfo2", pausePanel.transform);

        // Results panel.
        GameObject completePanel = Make.Ui("completePanel", ui, false);
        Transform complete = completePanel.transform;
        mainUI.completePanel = completePanel;
        mainUI.completeTitle = Make.Img("completeTitle", complete);
        mainUI.modeIcon = Make.Img("modeIcon", complete);
        mainUI.completeScore = Make.Img("completeScore", complete);
        mainUI.nowScoreText = Make.Txt("nowScoreText", complete, "0");
        mainUI.completeBestScore = Make.Img("completeBestScore", complete);
        mainUI.bestScoreText = Make.Txt("bestScoreText", complete, "0");
        mainUI.completeNewRecord = Make.Img("completeNewRecord", complete);
        mainUI.completeNewRecord.gameObject.SetActive(false);
        Image progressImage = Make.Img("progress", complete);
        UpgradeProgress progress = progressImage.gameObject.AddComponent<UpgradeProgress>();
        progress.level = Make.Txt("level", complete, "Lv.1");
        mainUI.progress = progress;
        Make.Btn("completeMenuBtn", complete, mainUI.GameCompleteMenu);
        mainUI.completePlayAgain = Make.Btn("completePlayAgain", complete, mainUI.GameCompleteReStart);
        Make.Btn("completeModeBtn", complete, mainUI.GameCompleteMode);
        mainUI.shopBtn = Make.Btn("completeShopBtn", complete, mainUI.GameCompleteShop);

        // The video offer on the results panel; its flashing icon is where the reward icons start.
        GameObject videoObject = Make.Ui("videoObject", complete, false);
        mainUI.videoObject = videoObject;
        Make.Btn("videoBtn", videoObject.transform, unityAd.ShowADVideo);
        Image videoFlashImage = Make.Img("videoFlash", videoObject.transform);
        videoFlashImage.sprite = PlainSprite("videoFlash");
        GameObject videoFlash = videoFlashImage.gameObject;
        Animator flashAnimator = videoFlash.AddComponent<Animator>();
        flashAnimator.runtimeAnimatorController =
            (RuntimeAnimatorController)Resources.Load("Animations/FlashImg", typeof(RuntimeAnimatorController));
        mainUI.videoFlash = videoFlash;

        GameObject popUpPanel = Make.Ui("popUpPanel", ui, false);
        unityAd.popUp = Make.Txt("popUp", popUpPanel.transform);
        unityAd.flashSpawnLocation = videoFlash.transform;
        unityAd.flashBox = flashBox;
        unityAd.flashPrefabs = flashPrefab;

        // The shooter's on-screen counters, never shown.
        GameObject shooterStats = Make.Ui("shooterStats", ui, false);
        shooter.statText = Make.Txt("statText", shooterStats.transform);
        shooter.mouseText = Make.Txt("mouseText", shooterStats.transform);
        shooter.logText = Make.Txt("logText", shooterStats.transform);

        mainUI.goalArea = goalArea;
        mainUI.shooter = shooter;
    }

    /// <summary>
    /// A picture of the scene's own, for the marks that have no file under Resources.
    /// </summary>
    static Sprite PlainSprite(string name)
    {
        Sprite sprite = new Sprite();
        sprite.name = name;
        return sprite;
    }

    static AudioClip[] Clips(string name, int count, float seconds)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
        {
            clips[i] = Make.Clip(name + i, seconds);
        }
        return clips;
    }

    /// <summary>
    /// The ten hidden pool balls b1..b10, each able to wear any of the shop's balls.
    /// </summary>
    static GameObject[] PoolBalls()
    {
        Material[] ballMaterials = new Material[Constants.BALL_NUM];
        for (int i = 0; i < Constants.BALL_NUM; i++)
        {
            ballMaterials[i] = new Material();
            ballMaterials[i].name = "ball" + i;
        }
        Material fadeMaterial = new Material();
        fadeMaterial.name = "ballFade";

        GameObject pool = Make.Obj("Balls");
        GameObject[] balls = new GameObject[Shooter.BALL_COUNT];
        for (int i = 0; i < balls.Length; i++)
        {
            GameObject ball = Make.Obj("b" + (i + 1), pool.transform);
            Make.Audio(ball, "ballBounce", 0.3f);
            ball.AddComponent<Rigidbody>();
            Renderer renderer = ball.AddComponent<Renderer>();
            renderer.material = new Material();
            renderer.material.name = "ballDefault";
            ball.AddComponent<SphereCollider>().radius = 0.2f;
            ball.AddComponent<ShotBall>().ballMaterial = ballMaterials;
            ball.AddComponent<BallFadeOut>().fadeMaterial = fadeMaterial;
            ball.SetActive(false);
            balls[i] = ball;
        }
        return balls;
    }

    /// <summary>
    /// The hoop at (0, 3, 10), well above the line the shooter's camera looks along, turned to face
    /// the shooter: the goal area with its sway and rim colliders, and the ring, board and net that
    /// only make sounds.
    /// </summary>
    static GoalArea Hoop(Transform parent, Shooter shooter)
    {
        GameObject hoop = Make.Obj("hoop", parent);
        hoop.transform.position = new Vector3(0, 3, 10);
        hoop.transform.rotation = Quaternion.Euler(0, 180, 0);
        GoalArea goalArea = hoop.AddComponent<GoalArea>();
        hoop.AddComponent<FrameMove>();
        hoop.AddComponent<HoopColliders>();

        GameObject ring = Make.Obj("ring", hoop.transform);
        ring.transform.localPosition = new Vector3(0, 0.2f, 0);
        GameObject board = Make.Obj("board", hoop.transform);
        board.transform.localPosition = new Vector3(0, 1, -0.6f);
        GameObject net = Make.Obj("net", hoop.transform);
        net.transform.localPosition = new Vector3(0, -0.3f, 0);
        shooter.net = net.AddComponent<Cloth>();
        return goalArea;
    }

    static void Obstacle(string name, Vector3 position, Canvas canvas)
    {
        GameObject obstacle = Make.Obj(name);
        obstacle.transform.position = position;
        obstacle.AddComponent<BallTouchObstacle>().mainUI = canvas;
    }

    static void FailZone(string name, int side, Vector3 position, Canvas canvas)
    {
        GameObject zone = Make.Obj(name);
        zone.transform.position = position;
        FailArea failArea = zone.AddComponent<FailArea>();
        failArea.mainUI = canvas;
        failArea.side = side;
    }

    static void Size(GameObject go, float width, float height)
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
    }

    /// <summary>
    /// The flying flash icon: 40 wide, it pops up by its own width before it flies to the box.
    /// </summary>
    static GameObject FlashPrefab()
    {
        GameObject icon = Make.Ui("flashIcon");
        Size(icon, 40, 40);
        icon.AddComponent<Image>();
        icon.AddComponent<FlashProgress>();
        return Make.Prefab(icon);
    }

    /// <summary>
    /// The +1/+2 pop-up: it rises and fades, and its first child shows the number.
    /// </summary>
    static GameObject GoalScorePrefab()
    {
        GameObject root = Make.Ui("goalScorePopUp");
        Image scoreImage = Make.Img("goalScoreImg", root.transform);
        root.AddComponent<GoalScoreMove>();
        root.AddComponent<GoalScoreAlfa>().goalScoreImg = scoreImage;
        return Make.Prefab(root);
    }

    static Camera EffectCamera(string name)
    {
        GameObject cameraObject = Make.Obj(name, null, false);
        cameraObject.transform.position = new Vector3(0, -100, 0);
        return cameraObject.AddComponent<Camera>();
    }

    static GameObject EffectPrefab(string name)
    {
        return Make.Prefab(Make.Obj(name));
    }

    static GameObject BurnEffect(string name, Transform parent, GameObject effectPrefab)
    {
        GameObject screen = Make.Ui(name, parent, false);
        Size(screen, 540, 960);
        screen.AddComponent<RawImage>();
        CrazyBurnEffect burn = screen.AddComponent<CrazyBurnEffect>();
        burn.rtCamera = EffectCamera(name + "Camera");
        burn.effectPrefab = effectPrefab;
        return screen;
    }

    static GameObject BuffPanel(Transform parent, MainUI mainUI)
    {
        GameObject panel = Make.Ui("buffSelect", parent);
        Transform t = panel.transform;
        BuffSelect buff = panel.AddComponent<BuffSelect>();
        buff.selectBuffTitle = Make.Img("selectBuffTitle", t);

        buff.crazyButton = Make.Btn("crazyBtn", t, buff.CrazyBuffChoose);
        buff.crazyBuffNum = Make.Txt("crazyBuffNum", t, "0");
        buff.crazySelected = Make.Img("crazySelected", t);
        buff.crazySelected.sprite = PlainSprite("selected");
        buff.crazySelected.gameObject.SetActive(false);
        buff.crazyCN = Make.Ui("crazyCN", t);
        buff.crazyEN = Make.Ui("crazyEN", t);

        buff.improveButton = Make.Btn("improveBtn", t, buff.ImproveBuffChoose);
        buff.improveBuffNum = Make.Txt("improveBuffNum", t, "0");
        buff.improveSelected = Make.Img("improveSelected", t);
        buff.improveSelected.sprite = PlainSprite("selected");
        buff.improveSelected.gameObject.SetActive(false);
        buff.increaseCN = Make.Ui("increaseCN", t);
        buff.increaseEN = Make.Ui("increaseEN", t);

        Button continueBtn = Make.Btn("continueBtn", t, mainUI.BuffSelected);
        buff.continueBtnTitle = Make.Img("continueBtnTitle", continueBtn.transform);
        return panel;
    }
}
