/*
 * An abstract base for game modes that holds each mode's word lists, level counters and UI object
 * lists as overridable properties. Its virtual methods do nothing or return neutral defaults, so a
 * mode only overrides what it uses. LevelChoose fills levelButtons and sets animationLevelButton,
 * and reads GetSavedLevel and maxLevel through this type.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public abstract class Mode : MonoBehaviour
{
    /// <summary>
    /// Defaults of -1 here and null for degree stand for a mode that does not override them.
    /// </summary>
    virtual public int modeIndex { get { return -1; } }
    virtual public GameManager gameManager { get; set; }
    virtual public List<string[]> words { get; set; }
    virtual public List<string> wordNames { get; set; }
    virtual public List<string> wordNamesCurrentLevel { get; set; }
    virtual public Dictionary<string, bool> dictWordNamesCurrentLevel { get; set; }
    virtual public int currentLevel { get; set; }
    virtual public int maxLevel { get; set; }
    virtual public string degree { get { return null; } }
    virtual public int score { get; set; }
    virtual public int tipCount { get; set; } //用于进入预测模式时，预测按钮的个数
    virtual public List<string> subsetWords1 { get; set; } //右边拼合单词的词词组
    /// <summary>
    /// Created inline, so LevelChoose can add to it without any setup step.
    /// </summary>
    public List<GameObject> levelButtons = new List<GameObject>(); //关卡按钮
    public List<GameObject> partWordImages = new List<GameObject>(); //单词背景
    virtual public List<string> subsetWordsMiddle1 { get; set; } //右边正确的子集
    virtual public List<string> subsetWords2 { get; set; } //左边拼合单词的词词组
    virtual public List<string> subsetWordsMiddle2 { get; set; } //左边正确的子集
    public List<GameObject> partWordButtons = new List<GameObject>();
    public GameObject animationLevelButton { get; set; }

    /// <summary>
    /// A saved level of 0 makes LevelChoose mark no button as passed and start no pulse.
    /// </summary>
    virtual public int GetSavedLevel() { return 0; }
    virtual public void SetLevelChooseScrollPosition() { }
    virtual public void InitWordContainers() { }
    virtual public void InitWordContainersCurrentLevel() { }
    virtual public void PlayGamePanelInAnimation()
    {

    }
    virtual public void InitLayout()
    {

    }
}
