/*
 * Loads every sprite that the menus, shop, main game and tutorial use from Resources paths once,
 * and exposes them as public fields and arrays. Most arrays have one slot per language, with index
 * 0 loaded from a chinese folder and index 1 from an english folder, and two-dimensional arrays
 * put language first. The private constructor reads or seeds the Language and Tutorial PlayerPrefs
 * keys, copies the language into GameGlobal, then runs each loader. instance() builds that object
 * on its first call and returns the same one afterwards.
 */
using UnityEngine;

public class ResourcesManager
{
    /// <summary>
    /// Indexed [language, mode]: ModeSceneLoad fills a 2 by 4 grid from modeName, one row per
    /// language folder.
    /// </summary>
    public Sprite[,] modeTitleSprite;
    public Sprite[] modeTitle;
    public Sprite[] ballSprites;
    public Sprite selectedBallBox;
    public Sprite[] startTitle;
    public Sprite[] startSliceMode;
    public Sprite[] startButton;
    public Sprite[] shopTitle;
    public Sprite shopGiftPackage;
    public Sprite[] mainScoreTitle;
    public Sprite[] mainCompleteTitle;
    public Sprite[] mainCompleteScore;
    public Sprite[] mainCompleteBestScore;
    public Sprite[] mainCompletePlayAgain;
    public Sprite[] mainCompleteModeIcon;
    public Sprite[,] mainWonderWord;
    public Sprite[] mainHurryUp;
    public Sprite[] mainGoalPlus;
    public Sprite[] mainNewRecord;
    public Sprite[] mainHowToPlay;
    public Sprite crazyBuff;
    public Sprite improveBuff;
    public Sprite startADButton;
    public Sprite[] startSoundButton;
    public Sprite shareSprite;
    public Sprite[] tutorialSprites;
    public Sprite[] shopBallDark;
    public Sprite[] shopBallLight;
    public Sprite[] shopEnergyDark;
    public Sprite[] shopEnergyLight;
    public Sprite[] shopTimeLeft;
    public Sprite[] mainSelectBuffTitle;//[language]
    public Sprite[] mainContinueBtnTitle;//[language]

    /// <summary>
    /// Null until the first instance() call; after that every call returns this object, so all
    /// sprites are loaded once per run.
    /// </summary>
    static ResourcesManager resouceInstance;

    //name and path
    string[,] modeName = new string[,]{
        {"Sprites/chinese/baidishijianmoshi",
            "Sprites/chinese/baidishengcunmoshi",
            "Sprites/chinese/baidijishumoshi",
            "Sprites/chinese/baidiwujinmoshi"},
        {"Sprites/english/whitetimechallenge",
            "Sprites/english/whitesurvivalchallenge",
            "Sprites/english/whitecounting",
            "Sprites/english/whiteendless"}
    };

    /// <summary>
    /// Field initializers run before the constructor body, so this list is ready when TutorialLoad
    /// reads it; its 25 paths give a 25-slot tutorialSprites array in the same order.
    /// </summary>
    string[] tutorialList = new string[]{
        "Sprites/1024/shot 0001",
        "Sprites/1024/shot 0003",
        "Sprites/1024/shot 0005",
        "Sprites/1024/shot 0007",
        "Sprites/1024/shot 0009",
        "Sprites/1024/shot 0011",
        "Sprites/1024/shot 0013",
        "Sprites/1024/shot 0015",
        "Sprites/1024/shot 0017",
        "Sprites/1024/shot 0019",
        "Sprites/1024/shot 0031",
        "Sprites/1024/shot 0033",
        "Sprites/1024/shot 0035",
        "Sprites/1024/shot 0037",
        "Sprites/1024/shot 0039",
        "Sprites/1024/shot 0041",
        "Sprites/1024/shot 0043",
        "Sprites/1024/shot 0045",
        "Sprites/1024/shot 0047",
        "Sprites/1024/shot 0049",
        "Sprites/1024/shot 0051",
        "Sprites/1024/shot 0053",
        "Sprites/1024/shot 0055",
        "Sprites/1024/shot 0057",
        "Sprites/1024/shot 0059"
    };

    /// <summary>
    /// CN and EN name the two language indices; LANG_NUM sizes the per-language arrays and bounds
    /// their fill loops, so adding a language means adding a path to every two-entry name array as
    /// well.
    /// </summary>
    const int CN = 0;
    const int EN = 1;
    const int LANG_NUM = 2;

    private ResourcesManager ()
    {
        // On first run the key is missing, so language 0 is both stored and copied into
        // GameGlobal; afterwards the saved value is read back unchanged.
        if (!PlayerPrefs.HasKey ("Language")) {
            GameGlobal.instance().isEnglish = 0;
            PlayerPrefs.SetInt ("Language", 0);
        } else {
            GameGlobal.instance().isEnglish = PlayerPrefs.GetInt ("Language");
        }

        // Seeds the key with 0 only when it is absent, leaving any saved value alone.
        if (!PlayerPrefs.HasKey ("Tutorial")) {
            PlayerPrefs.SetInt ("Tutorial", 0);
        }

        // Each loader writes its own set of fields, so their order does not change the result; all
        // loads are synchronous, so the first instance() call bears the whole cost.
        StartSceneLoad ();
        ModeSceneLoad ();
        ShopSceneLoad ();
        MainSceneLoad ();

        TutorialLoad();
    }

    void TutorialLoad()
    {
        tutorialSprites = new Sprite[tutorialList.Length];
        for(int i = 0;i < tutorialList.Length;i++)
        {
            // Resources.Load returns null for a path it cannot find, so a missing file leaves a
            // null slot instead of throwing.
            tutorialSprites[i] = Resources.Load<Sprite> (tutorialList[i]);
        }
    }

    void StartSceneLoad ()
    {
        string[] titleName = new string[]{ "Sprites/chinese/youxitubiao", "Sprites/english/speedbasketball"};
        string[] sliceModeName = new string[]{ "Sprites/chinese/huadong_ch", "Sprites/english/huadong_en"};
        string[] buttonName = new string[]{ "Sprites/chinese/kaishianniu", "Sprites/english/start"};
        startTitle = new Sprite[LANG_NUM];
        startSliceMode = new Sprite[LANG_NUM];
        startButton = new Sprite[LANG_NUM];
        startADButton = new Sprite ();

        // Sized with a literal 2 because its slots hold two icon images rather than languages, so
        // it stays at 2 if LANG_NUM changes.
        startSoundButton = new Sprite[2];
        shareSprite = new Sprite ();

        // Slot i takes entry i of each name array, so slot 0 reads the chinese folder and slot 1
        // the english one.
        for (int i = 0; i < LANG_NUM; i++) {
            startTitle [i] = Resources.Load<Sprite> (titleName [i]);
            startSliceMode [i] = Resources.Load<Sprite> (sliceModeName [i]);
            startButton [i] = Resources.Load<Sprite> (buttonName [i]);
        }

        startADButton = Resources.Load<Sprite> ("Sprites/icon/quchuguanggao");
        startSoundButton[0] = Resources.Load<Sprite> ("Sprites/icon/guanbishengying");
        startSoundButton[1] = Resources.Load<Sprite> ("Sprites/icon/dakaishengying");
        shareSprite = Resources.Load<Sprite> ("Sprites/icon/fenxiangyouxi");
    }

    void ModeSceneLoad ()
    {
        string[] titleName = new string[]{ "Sprites/chinese/youximoshi", "Sprites/english/gamemodes"};

        // modeNum must not exceed the column count of modeName, which has four entries per row;
        // row 0 of both arrays is the chinese folder and row 1 the english one.
        int modeNum = 4;
        modeTitleSprite = new Sprite[2, modeNum];

        for (int i = 0; i < modeNum; i++) {
            modeTitleSprite[0,i] = Resources.Load<Sprite> (modeName[0,i]);
            modeTitleSprite[1,i] = Resources.Load<Sprite> (modeName[1,i]);
        }

        modeTitle = new Sprite[LANG_NUM];
        for (int i = 0; i < LANG_NUM; i++) {
            modeTitle [i] = Resources.Load<Sprite> (titleName [i]);
        }
    }

    void ShopSceneLoad ()
    {
        // Paths come in language pairs, chinese then english, so item k for language i sits at
        // name[2k + i]; for example, shopEnergyDark with i = 1 reads name[7], the english Energy
        // path.
        string[] name = new string[]{ 
            "Sprites/chinese/lanqiushangdian","Sprites/english/lanqiushangdian",
            "Sprites/chinese/lanqiu","Sprites/english/B_ball",
            "Sprites/chinese/lanqiu_bai","Sprites/english/B_ball_bai",
            "Sprites/chinese/nengliang","Sprites/english/Energy",
            "Sprites/chinese/nengliang_bai","Sprites/english/Energy_bai",
            "Sprites/chinese/shengyushijian","Sprites/english/Time Left"
        };

        shopTitle = new Sprite[LANG_NUM];
        shopBallDark = new Sprite[LANG_NUM];
        shopBallLight = new Sprite[LANG_NUM];
        shopEnergyDark = new Sprite[LANG_NUM];
        shopEnergyLight = new Sprite[LANG_NUM];
        shopTimeLeft = new Sprite[LANG_NUM];
        for (int i = 0; i < LANG_NUM; i++) {
            shopTitle [i] = Resources.Load<Sprite> (name[i+0]);
            shopBallDark[i] = Resources.Load<Sprite> (name[i+2]);
            shopBallLight[i] = Resources.Load<Sprite> (name[i+4]);
            shopEnergyDark[i] = Resources.Load<Sprite> (name[i+6]);
            shopEnergyLight[i] = Resources.Load<Sprite> (name[i+8]);
            shopTimeLeft[i] = Resources.Load<Sprite> (name[i+10]);
        }

        // Ball files are numbered from 1, so slot i loads ball(i+1): slot 0 reads
        // Sprites/balls/ball1 and slot 49 reads ball50.
        ballSprites = new Sprite[50];
        for (int i = 0; i < 50; i++) {
            int j = i+1;
            ballSprites [i] = Resources.Load<Sprite> ("Sprites/balls/ball"+j);
        }

        selectedBallBox = Resources.Load<Sprite> ("Sprites/icon/hongkuang");
        shopGiftPackage = Resources.Load<Sprite>("Sprites/icon/libao");
    }

    void MainSceneLoad ()
    {
        string[] scoreName = new string[]{ "Sprites/chinese/fenshu", "Sprites/english/score"};
        string[] gameOverName = new string[]{ "Sprites/chinese/youxijieshu", "Sprites/english/gameover"};
        string[] completeScoreName = new string[]{ "Sprites/chinese/benjudefen", "Sprites/english/newscore"};
        string[] bestScoreName = new string[]{ "Sprites/chinese/zuigaofen", "Sprites/english/bestscore"};
        string[] againName = new string[]{ "Sprites/chinese/zaikaishi", "Sprites/english/again"};

        // Rows are languages and columns are the three words, matching the
        // mainWonderWord[LANG_NUM, 3] array filled below.
        string[,] wonderTexts = new string[,]{
            { "Sprites/chinese/hao","Sprites/chinese/ku","Sprites/chinese/taibangle"},
            {"Sprites/english/good","Sprites/english/cool","Sprites/english/wanderful"}
        };
        string[] hurryUpText = new string[]{"Sprites/chinese/kuaikuaikuai","Sprites/english/hurryup"};

        string[] newRecordText = new string[]{"Sprites/chinese/xinjilv","Sprites/english/new"};
        // Both paths come from the shared icon folder and are loaded into mainGoalPlus slots 0 and
        // 1 outside the language loop.
        string[] goalPlusTexts = new string[]{"Sprites/icon/p1","Sprites/icon/p2"};

        string[] howToPlayText = new string[]{ "Sprites/chinese/youxifangfa", "Sprites/english/howtoplay"};

        string mCrazyBuffPath = "Sprites/icon/kaishinengliang";
        string mImproveBuffPath = "Sprites/icon/nengliangtigao";

        string[] selectBuffText = new string[]{ "Sprites/chinese/xuanzhedaoju","Sprites/english/select the props"};

        string[] continueBtnText = new string[]{ "Sprites/chinese/jixu","Sprites/english/continue"};

        // Four icons, in the order used by the loop that fills mainCompleteModeIcon, so the array
        // and this list must both keep four entries.
        string[] completeModeIconName = new string[]{"Sprites/icon/jingyantiaoshijian","Sprites/icon/jingyantiaoxin",
            "Sprites/icon/jingyantiaoxingxing","Sprites/icon/jingyantiaowujin"};

        mainScoreTitle = new Sprite[LANG_NUM];
        mainCompleteTitle = new Sprite[LANG_NUM];
        mainCompleteScore = new Sprite[LANG_NUM];
        mainCompleteBestScore = new Sprite[LANG_NUM];
        mainCompletePlayAgain = new Sprite[LANG_NUM];
        mainHurryUp = new Sprite[LANG_NUM];
        mainNewRecord = new Sprite[LANG_NUM];
        mainGoalPlus = new Sprite[LANG_NUM];
        mainHowToPlay = new Sprite [LANG_NUM];
        crazyBuff = new Sprite ();
        improveBuff = new Sprite ();

        mainSelectBuffTitle = new Sprite[LANG_NUM];
        mainContinueBtnTitle = new Sprite[LANG_NUM];

        mainCompleteModeIcon = new Sprite[4];

        crazyBuff = Resources.Load<Sprite> (mCrazyBuffPath);
        improveBuff = Resources.Load<Sprite> (mImproveBuffPath);
        mainGoalPlus[0] = Resources.Load<Sprite> (goalPlusTexts[0]);
        mainGoalPlus[1] = Resources.Load<Sprite> (goalPlusTexts[1]);

        mainWonderWord = new Sprite[LANG_NUM,3];

        for (int i = 0; i < LANG_NUM; i++) {
            mainScoreTitle [i] = Resources.Load<Sprite> (scoreName [i]);
            mainCompleteTitle [i] = Resources.Load<Sprite> (gameOverName [i]);
            mainCompleteScore [i] = Resources.Load<Sprite> (completeScoreName [i]);
            mainCompleteBestScore [i] = Resources.Load<Sprite> (bestScoreName [i]);
            mainCompletePlayAgain [i] = Resources.Load<Sprite> (againName [i]);

            mainHurryUp [i] = Resources.Load<Sprite> (hurryUpText [i]);
            mainNewRecord [i] = Resources.Load<Sprite> (newRecordText [i]);
            mainHowToPlay [i] = Resources.Load<Sprite> (howToPlayText [i]);

            mainSelectBuffTitle[i] = Resources.Load<Sprite>(selectBuffText[i]);
            mainContinueBtnTitle[i] = Resources.Load<Sprite>(continueBtnText[i]);
        }

        // The literal 3 is the column count of wonderTexts and mainWonderWord; each pass fills
        // both language rows.
        for (int i = 0; i < 3; i++) {
            mainWonderWord [0, i] = Resources.Load<Sprite> (wonderTexts [0, i]);
            mainWonderWord [1, i] = Resources.Load<Sprite> (wonderTexts [1, i]);
        }

        for(int i = 0;i < 4;i ++)
        {
            mainCompleteModeIcon[i] = Resources.Load<Sprite>(completeModeIconName[i]);
        }
    }

    /// <summary>
    /// Lazy creation: the first call runs the constructor, with its PlayerPrefs writes and every
    /// sprite load, and later calls return the cached object without reloading.
    /// </summary>
    public static ResourcesManager instance ()
    {
        if (resouceInstance == null) {
            resouceInstance = new ResourcesManager ();
        }

        return resouceInstance;
    }
}
