using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of ../shared/JOBS.md, run the way the player runs it.
/// </summary>
public class JobTests
{
    [Fact]
    public void StartShowsTheStudioLogoThenTheWelcomeScreen()
    {
        using Session s = new Session();
        s.Run("wait 1");
        Assert.True(s.gameManager.studioLogoImage.activeSelf);
        Assert.False(s.gameManager.welcomePanel.activeSelf);
        s.Run("wait 5");
        Assert.False(s.gameManager.studioLogoImage.activeSelf);
        // The labels keep a space between each character, and "click" finds a button by its exact
        // text, so these strings must match character for character.
        Assert.Equal(new[] { "初 中 模 式", "高 中 模 式", "四 级 模 式", "六 级 模 式" }, s.gameManager.modeButtons.Select(Session.TextOf));
        Welcome welcome = s.gameManager.welcomePanel.GetComponent<Welcome>();
        Assert.True(welcome.isWelcomeAnimationComplete);
        // Both values are end states of the welcome animation, so the five seconds waited must
        // cover all of it.
        Assert.Equal(1510, welcome.le.transform.position.y, 3);
        Assert.Equal(1, welcome.le.transform.localScale.x, 3);
        Assert.Contains("Umeng Analytics.StartWithAppKeyAndChannelId", s.Log);
        // Each of the first four modes has 10 words, so the total is 40.
        Assert.Equal(40, s.gameManager.modes.Take(4).Sum(mode => mode.wordNames.Count));
        Assert.Contains("water", s.gameManager.wordsTotal);
        // A first start sets the score to 1000 coins; later tests count up or down from this.
        Assert.Equal(1000, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void ChoosingAModeOpensItsLevels()
    {
        using Session s = new Session();
        // Level0 = 2 opens levels 1 and 2. Level 3 stays locked, so its button has no text and no
        // sprite.
        PlayerPrefs.SetInt("Level0", 2);
        // The mode button is clicked three times, twice in a row. Only one StartLevel may be
        // logged, so clicks while the mode opens must not start it again.
        s.Run("wait 3", "click 初 中 模 式", "wait 3", "click 初 中 模 式", "click 初 中 模 式", "wait 5");
        Assert.Single(s.Log.Split('\n'), line => line.Contains("GA.StartLevel(mode0)"));
        // The flip ends on a full turn of 360; a rotation left at 0 would fail this check.
        Assert.Equal(360, s.gameManager.mode0Button.transform.localEulerAngles.x, 3);
        Assert.Equal("初 中 模 式", s.gameManager.levelChoosePanel.GetComponent<LevelChoose>().headerText.GetComponent<Text>().text);
        Assert.Equal(new[] { "1", "2", "" }, s.Mode.levelButtons.Select(Session.TextOf));
        Assert.Equal("bg_levelpassedbutton", s.Mode.levelButtons[0].GetComponent<Image>().sprite.name);
        Assert.Equal("bg_levelongoingbutton", s.Mode.animationLevelButton.GetComponent<Image>().sprite.name);
        Assert.Equal(s.Mode.levelButtons[1].transform, s.Mode.animationLevelButton.transform.parent);
        Assert.Null(s.Mode.levelButtons[2].GetComponent<Image>().sprite);
        // The junior mode has 3 + 3 + 4 = 10 words over 3 levels.
        Assert.Equal("关卡总数：3   单词总数：10", s.gameManager.levelChoosePanel.GetComponent<LevelChoose>().messageText.GetComponent<Text>().text);
    }

    [Fact]
    public void ALockedLevelShowsATipThatConfirmCloses()
    {
        using Session s = new Session();
        s.Run("wait 6", "click 初 中 模 式", "wait 5");
        // The locked level button has no text, so it is pressed by a screen point.
        s.Run("click 540 1635", "wait 1");
        GameObject tip = s.gameManager.levelChoosePanel.GetComponent<LevelChoose>().tipPanel;
        Assert.True(tip.activeSelf);
        Assert.Equal("关卡未解锁，请完成前面的关卡来解锁。", Session.TextOf(tip));
        s.Run("click 确 定", "wait 1");
        Assert.False(tip.activeSelf);
        Assert.False(s.gameManager.gamePanel.activeSelf);
        s.Run("click 1", "wait 6");
        Assert.Equal("初中-1", s.Game.levelText.GetComponent<Text>().text);
        // This is a screen point, not a button text.
        s.Run("click 70 1820", "wait 3");
        Assert.False(s.gameManager.gamePanel.activeSelf);
        Assert.True(s.gameManager.levelChoosePanel.activeSelf);
    }

    [Fact]
    public void PlayingALevelShowsItsColumns()
    {
        using Session s = new Session();
        // Level 1 has three words up to five letters, giving two columns. Each column holds 3
        // fragments plus 1 decoy, so it has 4 buttons.
        s.EnterLevel("初 中 模 式", 1);
        Assert.Equal("初中-1", s.Game.levelText.GetComponent<Text>().text);
        Assert.Equal("1000", s.Game.scoreText.GetComponent<Text>().text);
        Assert.Equal(2, s.Mode.partWordImages.Count);
        Assert.All(s.Mode.partWordImages, column => Assert.Equal(4, column.GetComponent<PartWordImage>().buttons.Count(b => b.activeInHierarchy)));
        Assert.Equal("剩余：3", s.Game.remainText.GetComponent<Text>().text);
        Assert.Equal(new[] { "提 示", "帮 助", "分 享" }, new[] { s.Game.tipButton, s.Game.freeButton, s.Game.shareButton }.Where(b => b.activeSelf).Select(Session.TextOf));
    }

    [Fact]
    public void ARightWordIsExplainedAndEarnsCoins()
    {
        using Session s = new Session();
        s.EnterLevel("初 中 模 式", 1);
        s.Form("apple");
        Assert.Equal("apple", s.Game.wordText.GetComponent<Text>().text);
        Assert.Equal("单词解释：", s.gameManager.translationTitleText.GetComponent<Text>().text);
        Assert.Equal("苹果，苹果树", s.gameManager.translationText.GetComponent<Text>().text);
        Assert.Equal("剩余：2", s.Game.remainText.GetComponent<Text>().text);
        Assert.Equal(1050, s.Mode.score);
        s.Run("wait 2");
        Assert.Equal("1050", s.Game.scoreText.GetComponent<Text>().text);
        // The column had 4 buttons; the formed word removes one.
        Assert.Equal(3, s.Mode.partWordImages[0].GetComponent<PartWordImage>().buttons.Count);
        // The last fragment tapped while the one before it is still typed: the word counts once.
        System.Collections.Generic.List<GameObject> cat = s.Fragments("cat");
        // The second fragment is tapped 0.2 s after the first, while "cat" is still being typed.
        // The score rises once, by 30: 1050 + 30 = 1080.
        s.Run("click " + Session.At(cat[0].transform.position), "wait 0.2", "click " + Session.At(cat[1].transform.position), "wait 5");
        Assert.Equal("剩余：1", s.Game.remainText.GetComponent<Text>().text);
        Assert.Equal(1080, s.Mode.score);
    }

    [Fact]
    public void DraggingAFragmentDownMovesItToThatSlot()
    {
        using Session s = new Session();
        s.EnterLevel("初 中 模 式", 1);
        System.Collections.Generic.List<GameObject> buttons = s.Mode.partWordImages[0].GetComponent<PartWordImage>().buttons;
        GameObject[] before = buttons.ToArray();
        Vector2 slot2 = s.Mode.positions[0][2];
        // Dragging the top fragment down to slot 2 puts it at index 2, and the two below it each
        // move up one place.
        s.Run("drag " + Session.At(before[0].transform.position) + " " + Session.At(slot2));
        s.Run("wait 1.5");
        Assert.Equal(new[] { before[1], before[2], before[0], before[3] }, buttons);
        Assert.Equal(slot2, (Vector2)before[0].transform.position);
        Assert.Equal(s.Mode.positions[0][0], (Vector2)before[1].transform.position);
        Assert.False(before[0].GetComponent<PartWordButton>().selected);
        // A drag while a right word blocks input leaves the fragment clickable afterwards.
        System.Collections.Generic.List<GameObject> cat = s.Fragments("cat");
        GameObject other = buttons.First(b => b != cat[0]);
        // The 0.6 s wait lets the right word block input while the drag below runs.
        s.Run("click " + Session.At(cat[0].transform.position), "wait 0.6", "click " + Session.At(cat[1].transform.position), "wait 0.6");
        s.Run("drag " + Session.At(other.transform.position) + " " + Session.At(slot2), "wait 4");
        s.Run("click " + Session.At(other.transform.position), "wait 0.6");
        Assert.True(other.GetComponent<PartWordButton>().selected);
    }

    [Fact]
    public void ClearingALevelLeadsToTheNextAndSavesProgress()
    {
        using Session s = new Session();
        s.EnterLevel("初 中 模 式", 1);
        foreach (string word in new[] { "cat", "book", "apple" })
        {
            s.Form(word);
        }
        s.Run("wait 6");
        Assert.Equal("成功过关", s.Game.passText.GetComponent<Text>().text);
        Assert.True(s.Game.nextButton.activeSelf);
        // 1000 + 30 + 40 + 50 = 1120, which is 10 coins a letter. Level0 stays 0 until a word of
        // the next level is formed.
        Assert.Equal(1120, PlayerPrefs.GetInt("Score"));
        Assert.Equal(0, PlayerPrefs.GetInt("Level0"));
        Assert.All(s.Mode.partWordImages, column => Assert.False(column.GetComponent<PartWordImage>().buttons.Single().activeSelf));
        s.Run("click 下一关", "wait 4");
        Assert.Equal("初中-2", s.Game.levelText.GetComponent<Text>().text);
        Assert.Equal("剩余：3", s.Game.remainText.GetComponent<Text>().text);
        s.Form("desk");
        // Forming a word of level 2 saves both the level and the words passed there. The score is
        // 1120 + 40 = 1160.
        Assert.Equal(2, PlayerPrefs.GetInt("Level0"));
        Assert.Equal("desk", PlayerPrefs.GetString("PassedWords0"));
        Assert.Equal(1160, s.Mode.score);
        // The last level has no 下一关, and leaving it keeps progress on the last level button.
        foreach (string word in new[] { "milk", "happy" })
        {
            s.Form(word);
        }
        s.Run("wait 6", "click 下一关", "wait 4");
        foreach (string word in new[] { "school", "friend", "teacher", "kitchen" })
        {
            s.Form(word);
        }
        s.Run("wait 6");
        Assert.Equal("成功过关", s.Game.passText.GetComponent<Text>().text);
        Assert.False(s.Game.nextButton.activeSelf);
        s.Run("click returnButton", "wait 3");
        // Returning from the last level saves 3, so all three buttons show numbers.
        Assert.Equal(3, PlayerPrefs.GetInt("Level0"));
        Assert.Equal(new[] { "1", "2", "3" }, s.Mode.levelButtons.Select(Session.TextOf));
    }

    [Fact]
    public void TipsFirstExplainThenSelectAndCostCoins()
    {
        using Session s = new Session();
        // In a Chinese locale the first tip shows the next word's meaning.
        Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
        s.EnterLevel("初 中 模 式", 1);
        s.Run("click 提 示", "wait 1");
        Assert.Equal("确认花掉100金币获取提示吗？", Session.TextOf(s.Game.tipPanel));
        s.Run("click 确定", "wait 3");
        Assert.False(s.Game.tipPanel.activeSelf);
        Assert.Equal("猫", s.gameManager.translationText.GetComponent<Text>().text);
        // Each tip costs 100 in this mode: 1000, then 900, then 800.
        Assert.Equal(900, s.Mode.score);
        s.Run("click 提 示", "wait 1", "click 确定", "wait 3");
        PartWordImage first = s.Mode.partWordImages[0].GetComponent<PartWordImage>();
        Assert.Equal(s.Fragments("cat")[0], first.selectedButton);
        Assert.True(first.isSelectedButtonByTip);
        Assert.Equal(800, s.Mode.score);
    }

    [Fact]
    public void SharingSendsTheScoreAndAScreenshot()
    {
        using Session s = new Session();
        s.EnterLevel("初 中 模 式", 1);
        s.Run("click 分 享", "wait 0.8");
        Assert.True(s.Game.logoImage.activeSelf);
        s.Run("wait 1");
        Assert.Contains("Umeng Analytics.Event(ShareScore, 0:1000:1)", s.Log);
        string screenshot = Path.Combine(s.dataPath, "screenshot.png");
        Assert.True(File.Exists(screenshot));
        Assert.Contains("Android startActivity: action android.intent.action.SEND, type image/png, text 一边过关得分，一边记忆单词，英语消消乐，轻松记忆6000+单词！, stream file://" + s.dataPath + "/screenshot.png", s.Log);
        // The logo fades back out after the screenshot.
        Assert.Equal(0, s.Game.logoImage.GetComponent<Image>().color.a);
    }

    [Fact]
    public void BackClosesTheTipThenLeavesTheLevelThenTheMode()
    {
        using Session s = new Session();
        s.EnterLevel("初 中 模 式", 1);
        s.Form("cat");
        s.Run("click 提 示", "wait 1", "key escape", "wait 1");
        Assert.False(s.Game.tipPanel.activeSelf);
        Assert.True(s.gameManager.gamePanel.activeSelf);
        s.Run("key escape", "wait 3");
        Assert.False(s.gameManager.gamePanel.activeSelf);
        Assert.Equal("LevelChoose", s.gameManager.display);
        // 1000 + 30 for "cat". Leaving the level saves the score, the level and the passed word.
        Assert.Equal(1030, PlayerPrefs.GetInt("Score"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level0"));
        Assert.Equal("cat", PlayerPrefs.GetString("PassedWords0"));
        s.Run("click returnButton", "wait 3");
        Assert.Contains("Umeng GA.FinishLevel(mode0)", s.Log);
        Assert.True(s.gameManager.welcomePanel.activeSelf);
        Assert.False(s.gameManager.levelChoosePanel.activeSelf);
        s.Run("key escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void HelpOpensTheAboutPanelThatCloseAndEscapeClose()
    {
        using Session s = new Session();
        s.EnterLevel("初 中 模 式", 1);
        s.Run("click 帮 助", "wait 0.5");
        Assert.True(s.gameManager.aboutPanel.activeSelf);
        s.Run("click 关 闭", "wait 1");
        Assert.False(s.gameManager.aboutPanel.activeSelf);
        s.Run("click 帮 助", "wait 0.5", "key escape", "wait 1");
        Assert.False(s.gameManager.aboutPanel.activeSelf);
        Assert.True(s.gameManager.gamePanel.activeSelf);
        s.Run("key escape", "wait 1");
        Assert.Equal("LevelChoose", s.gameManager.display);
    }

    [Fact]
    public void AnalyticsFollowPauseResumeAndQuit()
    {
        using Session s = new Session();
        s.Run("wait 6", "pause", "resume", "key escape");
        Assert.Contains("Umeng Analytics.onPause()\nUmeng Analytics.onResume()\nUmeng Analytics.onKillProcess()", s.Log.Replace("\r", ""));
    }

    [Fact]
    public void TestEnterGameOpensTheLevelDirectly()
    {
        using Session s = new Session();
        // The arguments open mode 3 at level 3. Its four words of at least six letters give three
        // columns of 4 + 1 decoy = 5 buttons.
        s.Run("wait 6", "call GameManager.TestEnterGame 3 3", "wait 6");
        Assert.Equal("六级-3", s.Game.levelText.GetComponent<Text>().text);
        Assert.Equal(3, s.Mode.partWordImages.Count);
        Assert.All(s.Mode.partWordImages, column => Assert.Equal(5, column.GetComponent<PartWordImage>().buttons.Count));
        Assert.Equal("剩余：4", s.Game.remainText.GetComponent<Text>().text);
    }

    [Fact]
    public void TheExampleSceneStartsAndFinishesALevel()
    {
        using Session s = new Session(example: true);
        s.Run("wait 0.1", "click StartLevel", "wait 0.1", "click FinishLevel", "wait 0.1");
        Assert.Contains("Umeng Analytics.SetLogEnabled(True)", s.Log);
        Assert.Contains("Umeng GA.StartLevel(your level name)\nUmeng GA.FinishLevel(your level name)", s.Log.Replace("\r", ""));
    }
}
