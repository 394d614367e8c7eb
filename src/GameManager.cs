/*
 * Central controller for the screen flow: studio logo, then welcome, then level choice, then game.
 * The display string records the current screen, and Update uses it to decide what Escape does.
 * Welcome builds the four Mode components, pools every word from them plus the WordsAdditional
 * resource into wordsTotal, and finds the highest level. A mode button click picks the mode, logs
 * it to Umeng, spins the button and opens level choice. isGameEntered blocks further mode clicks
 * until Welcome clears it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using DG;

public class GameManager : MonoBehaviour
{
    public int modeIndex { get; set; }
    public Mode mode { get; set; }

    public GameObject studioLogoImage;
    public GameObject studioLogoBackgroundImage;
    public GameObject aboutPanel;
    public GameObject welcomePanel;

    public GameObject mode0Button;
    public GameObject mode1Button;
    public GameObject mode2Button;
    public GameObject mode3Button;

    public GameObject levelButton;

    public GameObject levelChoosePanel;
    public GameObject levelChooseScrollView;

    public GameObject translationScrollView;

    public GameObject gamePanel;

    public GameObject translationPanel;
    public GameObject translationTitleText;
    public GameObject translationText;

    public GameObject rootWordPanel;
    public GameObject partWordImage;
    public GameObject partWordButton;

    public GameObject newScoreText;

    public GameObject[] modeButtons;
    public GameObject[] texts;
    public List<Mode> modes = new List<Mode>();
    public int maxLevelByDegree = 0;
    public List<string> wordsTotal;
    private bool isGameEntered = false;
    /// <summary>
    /// One of "Welcome", "LevelChoose", "Game" or "About"; Update compares it to decide where
    /// Escape goes.
    /// </summary>
    public string display;
    // Use this for initialization
    void Start()
    {
        ShowStudioLogo();
    }

    // Update is called once per frame
    void Update()
    {
        // On the welcome screen Escape quits; on the other screens it calls that screen's return
        // or close handler.
        if (display == "Welcome")
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }

        if (display == "LevelChoose")
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                levelChoosePanel.GetComponent<LevelChoose>().OnReturnClick();
            }
        }

        if (display == "Game")
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                gamePanel.GetComponent<Game>().OnReturnClick();
            }
        }

        if (display == "About")
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                aboutPanel.GetComponent<About>().OnCloseClick();
            }
        }
    }

    private void InitUmeng()
    {
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "360");
    }

    private void ShowStudioLogo()
    {
        studioLogoImage.SetActive(true);
        welcomePanel.SetActive(false);
        levelChoosePanel.SetActive(false);
        gamePanel.SetActive(false);
        InitUmeng();
        StartCoroutine(WelcomeOnTime());
    }

    /// <summary>
    /// Fades the logo background for studioLogoDuration seconds, then waits the same time before
    /// showing the welcome screen.
    /// </summary>
    IEnumerator WelcomeOnTime()
    {
        studioLogoBackgroundImage.GetComponent<Image>().DOFade(0, Common.studioLogoDuration);
        yield return new WaitForSeconds(Common.studioLogoDuration);
        Welcome();
    }

    public void Welcome()
    {
        display = "Welcome";
        // Clearing isGameEntered lets a mode button be accepted again after returning to this
        // screen.
        isGameEntered = false;
        studioLogoImage.SetActive(false);
        InitModeButtonContainers();
        welcomePanel.SetActive(true);
        Welcome welcome = welcomePanel.GetComponent<Welcome>();
        welcome.gameManager = this;
        welcome.InitWelcomePanel();
        // InitModes must run before InitWordsTotal and SetMaxLevelByDegree, since both read each
        // mode's words list.
        InitModes();
        InitWordsTotal();
        SetScoreForFirstLaunch();
        SetMaxLevelByDegree();
        welcome.PlayWelcomeAnimation();
        levelChoosePanel.SetActive(false);
        gamePanel.SetActive(false);
        aboutPanel.SetActive(false);
    }


    /// <summary>
    /// Adds Mode0 to Mode3 as components and appends them in that order, so an index into modes
    /// matches modeIndex.
    /// </summary>
    public void InitModes()
    {
        Mode mode0 = gameObject.AddComponent<Mode0>();
        mode0.gameManager = this;
        mode0.InitWordContainers();
        modes.Add(mode0);

        Mode mode1 = gameObject.AddComponent<Mode1>();
        mode1.gameManager = this;
        mode1.InitWordContainers();
        modes.Add(mode1);

        Mode mode2 = gameObject.AddComponent<Mode2>();
        mode2.gameManager = this;
        mode2.InitWordContainers();
        modes.Add(mode2);

        Mode mode3 = gameObject.AddComponent<Mode3>();
        mode3.gameManager = this;
        mode3.InitWordContainers();
        modes.Add(mode3);
    }

    private void InitWordsTotal()
    {
        // A list that is already filled is kept, so later calls do not rebuild it.
        if (wordsTotal != null && wordsTotal.Count > 0)
        {
            return;
        }

        wordsTotal = new List<string>();
        for (int i = 0; i < modes.Count; i++)
        {
            var words = modes[i].words;
            for (int j = 0; j < words.Count; j++)
            {
                // Column 0 of each word row is the word itself.
                wordsTotal.Add(words[j][0]);
            }
        }

        string text = (Resources.Load("WordsAdditional") as TextAsset).text;
        // The resource is split on single spaces; each item is trimmed and added only if absent,
        // so words already taken from the modes are not duplicated.
        string[] wordsAdditional = text.Split(' ');
        for (int i = 0; i < wordsAdditional.Length; i++)
        {
            string item = wordsAdditional[i].Trim();
            if (!wordsTotal.Contains(item))
            {
                wordsTotal.Add(item);
            }
        }
    }

    private void SetScoreForFirstLaunch()
    {
        // GetInt returns 0 for a missing key, so 0 means the flag has never been written; the
        // score then starts at originalScore.
        var firstLaunch = PlayerPrefs.GetInt("FirstLaunch");
        if (firstLaunch == 0)
        {
            PlayerPrefs.SetInt("FirstLaunch", 1);
            for (int i = 0; i <= 3; i++)
            {
                PlayerPrefs.SetInt("Score", Common.originalScore);
            }
        }
    }

    private void SetMaxLevelByDegree()
    {
        for (int i = 0; i < modes.Count; i++)
        {
            // Keeps the highest level across all modes; maxLevelByDegree only ever rises.
            int maxLevel = Common.GetMaxLevel(modes[i].words);
            if (maxLevel > maxLevelByDegree)
            {
                maxLevelByDegree = maxLevel;
            }
        }
    }

    public void ChooseLevel()
    {
        display = "LevelChoose";
        welcomePanel.SetActive(false);
        levelChoosePanel.SetActive(true);
        gamePanel.SetActive(false);
        LevelChoose levelChoose = levelChoosePanel.GetComponent<LevelChoose>();
        levelChoose.gameManager = this;
        // Reset so the level buttons accept a click again.
        levelChoose.isGameEntered = false;
        levelChoose.SetLevelChooseHeaderText();
        levelChoose.InitLevelChoosePanel();
    }

    public void TestEnterGame(int modeIndex, int level)
    {
        InitModes();
        mode = modes[modeIndex];
        mode.gameManager = this;
        EnterGame(level);
    }

    /// <summary>
    /// mode must already be set, either by a mode button click or by TestEnterGame.
    /// </summary>
    public void EnterGame(int level)
    {
        display = "Game";
        gamePanel.SetActive(true);
        gamePanel.GetComponent<Game>().gameManager = this;
        InitTextContainers();
        mode.currentLevel = level;
        mode.InitWordContainers();
        mode.PlayGamePanelInAnimation();
    }

    private void InitModeButtonContainers()
    {
        modeButtons = new GameObject[] { mode0Button, mode1Button, mode2Button, mode3Button };
    }

    private void InitTextContainers()
    {
        texts = new GameObject[] { translationTitleText, translationText };
    }

    public void OnMode0ButtonClick()
    {
        // Clicks are ignored until the welcome animation has finished, and after the first
        // accepted click.
        if (!welcomePanel.GetComponent<Welcome>().isWelcomeAnimationComplete)
        {
            return;
        }
        if (isGameEntered)
        {
            return;
        }
        isGameEntered = true;
        modeIndex = 0;
        mode = modes[modeIndex];
        Common.StartUmeng(modeIndex);
        PlayModeButtonRotateAnimation(mode0Button);
    }

    public void OnMode1ButtonClick()
    {
        if (!welcomePanel.GetComponent<Welcome>().isWelcomeAnimationComplete)
        {
            return;
        }
        if (isGameEntered)
        {
            return;
        }
        isGameEntered = true;
        modeIndex = 1;
        mode = modes[modeIndex];
        Common.StartUmeng(modeIndex);
        PlayModeButtonRotateAnimation(mode1Button);
    }

    public void OnMode2ButtonClick()
    {
        if (!welcomePanel.GetComponent<Welcome>().isWelcomeAnimationComplete)
        {
            return;
        }
        if (isGameEntered)
        {
            return;
        }
        isGameEntered = true;
        modeIndex = 2;
        mode = modes[modeIndex];
        Common.StartUmeng(modeIndex);
        PlayModeButtonRotateAnimation(mode2Button);
    }

    public void OnMode3ButtonClick()
    {
        if (!welcomePanel.GetComponent<Welcome>().isWelcomeAnimationComplete)
        {
            return;
        }
        if (isGameEntered)
        {
            return;
        }
        isGameEntered = true;
        modeIndex = 3;
        mode = modes[modeIndex];
        Common.StartUmeng(modeIndex);
        PlayModeButtonRotateAnimation(mode3Button);
    }

    private void PlayModeButtonRotateAnimation(GameObject go)
    {
        // Spins the button one full turn about X in 0.8 seconds and opens level choice only when
        // the turn completes.
        go.GetComponent<RectTransform>().DORotate(new Vector3(360, 0, 0), 0.8f, RotateMode.LocalAxisAdd).OnComplete(() =>
        {
            ChooseLevel();
        });
    }


}
