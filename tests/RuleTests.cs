/*
 * These xUnit tests pin down the game's rules in two ways. The first tests call Common's static
 * helpers directly: panel and decoy counts, splitting words into fragments, finding cross-words
 * and picking decoys. The later tests build a fresh scene through Session, which redirects the
 * console and must be disposed. They drive that scene with player commands such as "wait N",
 * "click" and "key escape", or step the Engine directly. Some tests write PlayerPrefs before
 * entering a level, because that stored progress decides what happens during play.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Each argument is a word with '|' marking fragment boundaries, so "te|ach|er" becomes ["te",
    /// "ach", "er"].
    /// </summary>
    static List<List<string>> Splits(params string[] words)
    {
        return words.Select(word => word.Split('|').ToList()).ToList();
    }

    [Fact]
    public void PanelAndDecoyCountsFollowTheirThresholds()
    {
        // The panel count switches from 2 to 3 between arguments 5 and 6, and the decoy count
        // switches from 1 to 2 between 99 and 100.
        Assert.Equal(2, Common.GetPanelCount(5));
        Assert.Equal(3, Common.GetPanelCount(6));
        Assert.Equal(1, Common.GetIdleWordCountByLevel(99));
        Assert.Equal(2, Common.GetIdleWordCountByLevel(100));
    }

    [Fact]
    public void SplitsJoinBackIntoTheirWords()
    {
        // Splitting is random, so it runs 50 times to catch an unlucky split. The merged results
        // come back in input order, with the first list before the second.
        for (int i = 0; i < 50; i++)
        {
            List<List<string>> two = Common.GetSplitedWordsFor2Panels(new List<string> { "apple", "cat" }, new List<string> { "bok" }, null, null);
            Assert.Equal(new[] { "apple", "cat", "bok" }, two.Select(Common.GetMergedWord));
            Assert.All(two, split => Assert.All(split, part => Assert.NotEmpty(part)));
            List<List<string>> three = Common.GetSplitedWordsFor3Panels(new List<string> { "teacher", "school" }, new List<string>(), null, null);
            Assert.Equal(new[] { "teacher", "school" }, three.Select(Common.GetMergedWord));
            Assert.All(three, split => Assert.All(split, part => Assert.True(part.Length >= 2)));
        }
        // A word shorter than six letters in a three-column level is split into three fragments too.
        Task<List<List<string>>> shortWord = Task.Run(() => Common.GetSplitedWordsFor3Panels(new List<string> { "teacher" }, new List<string> { "cat" }, null, null));
        // The five-second wait turns a hang on a short word into a failure instead of a blocked
        // test run.
        Assert.True(shortWord.Wait(5000));
        // "cat" is the second input, so it is at index 1 and splits into single letters.
        Assert.Equal(new[] { "c", "a", "t" }, shortWord.Result[1]);
    }

    [Fact]
    public void CrossWordsAreFoundButTheLevelsOwnWordsAreNot()
    {
        // "c" from cat plus "og" from dog makes "cog", which is not one of the level's own words.
        Assert.True(Common.RandomMergedWordFor2PanelsExsits(new List<string> { "cat", "dog" }, Splits("c|at", "d|og"), new List<string> { "cog" }));
        // Every pairing (c+at, b+at) rebuilds cat or bat, and both are listed, so nothing is
        // found.
        Assert.False(Common.RandomMergedWordFor2PanelsExsits(new List<string> { "cat", "bat" }, Splits("c|at", "b|at"), new List<string> { "cat", "bat" }));
        // te + ach + en crosses the two words into "teachen".
        Assert.True(Common.RandomMergedWordFor3PanelsExsits(new List<string> { "teacher", "kitchen" }, Splits("te|ach|er", "ki|tch|en"), new List<string> { "teachen" }));
        Assert.False(Common.RandomMergedWordFor3PanelsExsits(new List<string> { "teacher", "kitchen" }, Splits("te|ach|er", "ki|tch|en"), new List<string> { "teacher", "kitchen" }));
    }

    [Fact]
    public void DecoysAreNeverListedWords()
    {
        List<string> listed = new List<string> { "chool", "shool", "scool", "schol" };
        // The one-letter deletions of "school" are chool, shool, scool, schol and schoo. Only
        // "schoo" is unlisted, so it fills all three decoy slots.
        Assert.Equal(new[] { "schoo", "schoo", "schoo" }, Common.GetIdleWords(3, new List<string> { "school" }, listed));
    }

    [Fact]
    public void WordListsAreSortedByLengthAndLevel()
    {
        using Session s = new Session();
        // The wait lets the scene load its word lists before they are read.
        s.Run("wait 3");
        Mode junior = s.gameManager.modes[0];
        Assert.Equal(new[] { "cat", "book", "apple", "desk", "milk", "happy" }, junior.subsetWords1);
        Assert.Equal(new[] { "school", "friend" }, junior.subsetWordsMiddle1);
        Assert.Equal(new[] { "teacher", "kitchen" }, junior.subsetWords2);
        Assert.Equal(new[] { "teacher", "kitchen" }, junior.subsetWordsMiddle2);
        Assert.Equal(new[] { "planet", "museum" }, s.gameManager.modes[1].subsetWordsMiddle1);
        Assert.Equal(new[] { "culture", "journey" }, s.gameManager.modes[1].subsetWordsMiddle2);
        // Level 2 of the first mode gets the last three short words, and every entry in the
        // level's dictionary is true after init.
        junior.currentLevel = 2;
        junior.InitWordContainersCurrentLevel();
        Assert.Equal(new[] { "desk", "milk", "happy" }, junior.wordNamesCurrentLevel);
        Assert.All(junior.dictWordNamesCurrentLevel.Values, Assert.True);
    }

    [Fact]
    public void TranslationsKeepAtMostFiveDistinctChineseRuns()
    {
        using Session s = new Session();
        Mode0 mode = new GameObject("mode").AddComponent<Mode0>();
        object[] args = { "n. 苹果；苹果树 v. 吃 adj. 苹果 红色 绿色 黄色" };
        // The method is private and is reached by reflection. The result is read back from
        // args[0], so the string comes back through that array slot. Part-of-speech tags are
        // dropped, the repeated run is kept once, and the output stops after five runs, joined
        // with full-width commas.
        typeof(Mode0).GetMethod("FormatTranslation", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mode, args);
        Assert.Equal("苹果，苹果树，吃，红色，绿色", args[0]);
    }

    [Fact]
    public void AWrongWordShakesAndASecondClickDeselects()
    {
        using Session s = new Session();
        s.EnterLevel("初 中 模 式", 1);
        GameObject head = s.Fragments("cat")[0];
        GameObject tail = s.Fragments("book")[1];
        // slotX is the tail's resting x, taken from column 1's positions at the button's index.
        float slotX = s.Mode.positions[1][s.Mode.partWordImages[1].GetComponent<PartWordImage>().buttons.IndexOf(tail)].x;
        // The head of "cat" with the tail of "book" forms a wrong word.
        s.Run("click " + Session.At(head.transform.position), "wait 0.6", "click " + Session.At(tail.transform.position));
        bool shaken = false;
        // The loop steps 60 frames and records any move of more than one unit away from the slot
        // as a shake.
        for (int i = 0; i < 60; i++)
        {
            Engine.Step();
            shaken |= Math.Abs(tail.transform.position.x - slotX) > 1;
        }
        Assert.True(shaken);
        Assert.Equal(slotX, tail.transform.position.x, 3);
        // The remaining count is unchanged after a wrong word.
        Assert.Equal("剩余：3", s.Game.remainText.GetComponent<Text>().text);
        // A second click on a selected fragment deselects only that fragment.
        s.Run("click " + Session.At(tail.transform.position), "wait 0.6");
        Assert.False(tail.GetComponent<PartWordButton>().selected);
        Assert.Equal(string.Empty, s.Mode.partWordImages[1].GetComponent<PartWordImage>().selectedPartWord);
        Assert.True(head.GetComponent<PartWordButton>().selected);
        s.Run("click " + Session.At(head.transform.position), "wait 0.6");
        Assert.Equal(string.Empty, s.Game.wordText.GetComponent<Text>().text);
    }

    [Fact]
    public void DragsUpReorderAndShortOrStrayDragsSnapBack()
    {
        using Session s = new Session();
        s.EnterLevel("初 中 模 式", 1);
        List<GameObject> buttons = s.Mode.partWordImages[0].GetComponent<PartWordImage>().buttons;
        GameObject[] before = buttons.ToArray();
        Vector2 origin = s.Mode.positions[0][3];
        // A 30-unit upward drag is too short, and the next drag lands 600 units to the side. Both
        // snap back and leave the order unchanged.
        Engine.Drag(before[3], new Vector2(origin.x, origin.y + 30));
        s.Run("wait 1.5");
        Engine.Drag(before[3], new Vector2(origin.x + 600, s.Mode.positions[0][1].y));
        s.Run("wait 1.5");
        Assert.Equal(before, buttons);
        Assert.Equal(origin, (Vector2)before[3].transform.position);
        // Dropping button 3 on slot 1 inserts it there and shifts the others down, giving [0, 3,
        // 1, 2].
        Engine.Drag(before[3], s.Mode.positions[0][1]);
        s.Run("wait 1.5");
        Assert.Equal(new[] { before[0], before[3], before[1], before[2] }, buttons);
        Assert.Equal(s.Mode.positions[0][2], (Vector2)before[1].transform.position);
    }

    [Fact]
    public void CoinsComeOnlyOnTheNewestLevelForANewWordAndProgressNeverDrops()
    {
        using Session s = new Session();
        // The stored progress is level 2 with "desk" already passed.
        PlayerPrefs.SetInt("Level0", 2);
        PlayerPrefs.SetString("PassedWords0", "desk");
        s.EnterLevel("初 中 模 式", 1);
        // Level 1 is older than the stored level, so forming a word there leaves the score at
        // 1000.
        s.Form("cat");
        Assert.Equal(1000, s.Mode.score);
        s.Run("click returnButton", "wait 3");
        // Returning does not lower the stored level or clear the passed words.
        Assert.Equal(2, PlayerPrefs.GetInt("Level0"));
        Assert.Equal("desk", PlayerPrefs.GetString("PassedWords0"));
        s.Run("click 2", "wait 6");
        // "desk" is already passed and earns nothing, while "milk" is new and adds 40.
        s.Form("desk");
        Assert.Equal(1000, s.Mode.score);
        s.Form("milk");
        Assert.Equal(1040, s.Mode.score);
    }

    [Fact]
    public void TipCostFollowsTheModeAndCancelKeepsTheCoins()
    {
        using Session s = new Session();
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        PlayerPrefs.SetInt("FirstLaunch", 1);
        // The tip costs 200 here. Cancel keeps 300, confirm leaves 100, and then the next tip
        // cannot be paid.
        PlayerPrefs.SetInt("Score", 300);
        s.EnterLevel("高 中 模 式", 1);
        s.Run("click 提 示", "wait 1");
        Assert.Equal("确认花掉200金币获取提示吗？", Session.TextOf(s.Game.tipPanel));
        s.Run("click 取消", "wait 1");
        Assert.False(s.Game.tipPanel.activeSelf);
        Assert.Equal(300, s.Mode.score);
        s.Run("click 提 示", "wait 1", "click 确定", "wait 3");
        Assert.Equal(100, s.Mode.score);
        Assert.Equal(string.Empty, s.gameManager.translationText.GetComponent<Text>().text);
        Assert.True(s.Mode.partWordImages[0].GetComponent<PartWordImage>().isSelectedButtonByTip);
        s.Run("click 提 示", "wait 1");
        Assert.Equal("需要200金币，您的金币不够。", Session.TextOf(s.Game.tipPanelScoreNotEnough));
        // Buttons are found by their label, and this panel's confirm label is spaced differently
        // from the tip panel's.
        s.Run("click 确 定", "wait 1");
        Assert.False(s.Game.tipPanelScoreNotEnough.activeSelf);
    }

    [Fact]
    public void EscapeClosesTheLockedLevelTipBeforeLeavingTheMode()
    {
        using Session s = new Session();
        s.Run("wait 6", "click 初 中 模 式", "wait 5");
        // Clicking the second level button shows the locked-level tip.
        Engine.Click(s.Mode.levelButtons[1]);
        // The first escape closes only the tip, and the second leaves for the welcome panel.
        s.Run("wait 0.5", "key escape", "wait 0.5");
        Assert.False(s.gameManager.levelChoosePanel.GetComponent<LevelChoose>().tipPanel.activeSelf);
        Assert.True(s.gameManager.levelChoosePanel.activeSelf);
        s.Run("key escape", "wait 0.5");
        Assert.True(s.gameManager.welcomePanel.activeSelf);
        Assert.False(s.gameManager.levelChoosePanel.activeSelf);
    }
}
