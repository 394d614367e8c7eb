/*
 * Builds and animates the level-choose screen for the current mode. InitLevelChoosePanel hides the
 * other header controls and lays out one button per level in a grid sized from the scroll view's
 * width. It then marks the levels already passed and fades the buttons in column by column. When
 * the current level's label finishes fading, a looping pulse is added over that button, and once
 * the whole sequence ends the level and word totals are typed out. The button list lives on
 * gameManager.mode, so the layout and both animation steps share it and read it by index.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelChoose : MonoBehaviour
{
    public GameObject headerText;
    public GameObject returnButton;
    public GameObject messageText;
    public GameObject tipPanel;
    public GameManager gameManager;
    public GameObject ongoingLevelButton;
    public GameObject levelChooseImage;
    /// <summary>
    /// Only the local of the same name inside InitLevelChoosePanel sets how many buttons are built.
    /// </summary>
    private int levelButtonCount = 500;
    /// <summary>
    /// Set during layout and reused for the pulsing overlay button, so InitLevelChoosePanel must
    /// run before PlayOngoingLevelButtonAnimation.
    /// </summary>
    private float widthButton;
    private float heightButton;
    public bool isGameEntered = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns a new array on each read, so changing it does not change which controls get hidden.
    /// </summary>
    public GameObject[] uIControls
    {
        get
        {
            return new GameObject[] { headerText, returnButton, messageText, tipPanel };
        }
    }

    //关卡选择界面文字
    public void SetLevelChooseHeaderText()
    {
        Common.SetFontSize(headerText, 0.6f);
        headerText.GetComponentInChildren<Text>().text = Common.GetModeName(gameManager.modeIndex);
    }

    //绘制关卡选择面板
    public void InitLevelChoosePanel()
    {
        //关闭所有不相干UI控件
        for (var i = 0; i < this.uIControls.Length; i++)
        {
            this.uIControls[i].SetActive(false);
        }

        //显示关卡选择滚动视图
        this.gameManager.levelChooseScrollView.SetActive(true);

        //从容器的宽度定义分配每个关卡按钮的宽度和高度
        tipPanel.GetComponent<LevelChooseTip>().gameManager = this.gameManager;
        // The grid is sized from the scroll view's rect. For example, a width of 800 gives a unit
        // of 50, buttons 100 square and a 50 gap.
        var levelChooseScrollViewWidth = Common.GetWidth(this.gameManager.levelChooseScrollView.GetComponent<RectTransform>());
        var levelChooseScrollViewHeight = Common.GetHight(this.gameManager.levelChooseScrollView.GetComponent<RectTransform>());
        print(levelChooseScrollViewWidth + " " + levelChooseScrollViewHeight);

        var widthUnit = levelChooseScrollViewWidth / 16;
        widthButton = widthUnit * 2;
        heightButton = widthButton;
        float fSpace = widthUnit;

        //加载关卡选择面板上的关卡按钮
        GameObject buttonInstance;
        RectTransform leveButtonRT;
        // The count comes from gameManager.maxLevelByDegree, but the fade step loops to
        // mode.maxLevel, so that value must not exceed this count.
        var levelButtonCount = this.gameManager.maxLevelByDegree;
        var count = 0;
        var row = 0;
        // The row count is rounded up, so a last row that is not full still gets its buttons.
        for (; row < (levelButtonCount + Common.levelButtonCountByRow - 1) / Common.levelButtonCountByRow; row++)
        {
            for (var j = 0; j < Common.levelButtonCountByRow; j++)
            {
                count++;
                // With 5 buttons per row and 12 levels there are 3 rows. Counts 13 to 15 are
                // skipped, so the last row holds only 2 buttons.
                if (count > levelButtonCount) continue;
                //实例化关卡按钮
                buttonInstance = Instantiate(this.gameManager.levelButton);
                buttonInstance.transform.SetParent(levelChooseImage.transform);
                // Kept hidden until FadeInLevelButtons zeroes its alpha and shows it, so it never
                // appears at full opacity before the fade.
                buttonInstance.SetActive(false);

                //设置逻辑
                LevelButton levelButton = buttonInstance.GetComponent<LevelButton>();
                levelButton.gameManager = this.gameManager;
                // Status 2 is what every button starts with. Passed levels are set to 0 below, and
                // the last passed level to 1.
                levelButton.status = 2;

                //设置样式
                leveButtonRT = buttonInstance.GetComponent<RectTransform>();
                leveButtonRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
                leveButtonRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);
                // Columns step by 1.5 button widths. With the numbers above, column j sits 50 +
                // 150·j from the left.
                leveButtonRT.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,
                    fSpace + (widthButton + widthButton * 0.5f) * j, widthButton);
                // Rows step by a button height plus the gap. With the numbers above, row r sits 10
                // + 150·r from the top.
                leveButtonRT.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,
                    heightButton / 10 + (heightButton + fSpace) * row, heightButton);

                // Buttons are added in level order and later read by index from 0, so this relies
                // on the list starting empty.
                this.gameManager.mode.levelButtons.Add(buttonInstance);
            }
        }
        // row is the loop's final value, the total row count, so this sets the scrollable height.
        var maxLevelChooseContentSize = heightButton / 10 + (heightButton + fSpace) * row;
        levelChooseImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,
            maxLevelChooseContentSize);

        //渲染当前已完成关卡的按钮
        int level = this.gameManager.mode.GetSavedLevel();
        // A saved level of 3 marks buttons 0 to 2 as passed. A saved level of 0 marks none and
        // leaves ongoingLevelButton as it was.
        for (var i = 0; i <= level - 1; i++)
        {
            GameObject levelButton = this.gameManager.mode.levelButtons[i];

            levelButton.GetComponent<LevelButton>().status = 0;
            levelButton.GetComponent<Image>().sprite =
                Resources.Load("bg_levelpassedbutton", typeof(Sprite)) as Sprite;

            levelButton.GetComponentInChildren<Text>().text = (i + 1).ToString();
            Common.SetFontSize(levelButton);

            //设置当前已完成的最后一个关卡按钮
            if (i == level - 1)
            {
                // The last passed button becomes the ongoing one, and its label fade later starts
                // the pulse.
                levelButton.GetComponent<LevelButton>().status = 1;
                this.ongoingLevelButton = levelButton;
            }
        }

        //游戏界面的初始位置
        this.gameManager.mode.SetLevelChooseScrollPosition();

        FadeInHeaders();
        FadeInLevelButtons();
    }

    //头部和尾部的淡入动画
    private void FadeInHeaders()
    {
        Common.FadeInText(this.headerText, 2);
        Common.FadeInButton(this.returnButton, 2);
    }

    //关卡按钮的淡入动画
    private void FadeInLevelButtons()
    {
        int level = this.gameManager.mode.GetSavedLevel();

        // Tweens are inserted at fixed times rather than appended, so many of them run at once.
        Sequence mySequence = DOTween.Sequence(); //使用Sequence控制动画
        GameObject levelButton;
        Tweener tweener;
        for (int i = 0; i < this.gameManager.mode.maxLevel; i++)
        {
            levelButton = this.gameManager.mode.levelButtons[i];

            // Alpha is zeroed before activation so the fade starts from invisible.
            Common.ResetAlpha(levelButton, 0);
            Common.ResetTextAlpha(levelButton.GetComponentInChildren<Text>(), 0);
            levelButton.SetActive(true);

            tweener = levelButton.GetComponent<Image>().DOFade(1, 1);
            // The delay depends only on the column: every row's column 0 starts at 0 s, column 1
            // at 0.2 s, and so on.
            mySequence.Insert((i % Common.levelButtonCountByRow) * 0.2f, tweener);

            tweener = levelButton.GetComponentInChildren<Text>().DOFade(1, 1);
            // Only the text tween of the ongoing level gets the callback, so the pulse starts once
            // that label is fully visible.
            if (i == level - 1)
            {
                tweener.OnComplete(PlayOngoingLevelButtonAnimation);
            }
            mySequence.Insert((i % Common.levelButtonCountByRow) * 0.2f, tweener);
        }

        // Runs after the last inserted tween ends, so the totals appear only once every button has
        // faded in.
        mySequence.OnComplete(() =>
        {
            PlayMessageTextAniamtion();
        });
    }

    private void PlayMessageTextAniamtion()
    {
        this.messageText.SetActive(true);
        int wordCount = this.gameManager.mode.wordNames.Count;
        int maxLevel = this.gameManager.mode.maxLevel;
        string text = string.Format("关卡总数：{0}   单词总数：{1}", maxLevel, wordCount);
        // The text is cleared first so DOText types the message out from empty over one second.
        this.messageText.GetComponent<Text>().text = string.Empty;
        Common.SetFontSize(this.messageText, 0.5f);
        this.messageText.GetComponent<Text>()
            .DOText(text, 1);
    }

    //当前关卡按钮动画
    private void PlayOngoingLevelButtonAnimation()
    {

        //设置关卡按钮外观
        this.ongoingLevelButton.GetComponent<Image>().sprite =
                Resources.Load("bg_levelanimationbutton", typeof(Sprite)) as Sprite;
        // Color takes components from 0 to 1, so the orange-yellow 255, 198, 0 is scaled down.
        this.ongoingLevelButton.GetComponentInChildren<Text>().color = new Color(1f, 198f / 255f, 0);

        int level = this.gameManager.mode.GetSavedLevel();

        //关卡按钮逻辑
        GameObject buttonInstance = Instantiate(this.gameManager.levelButton);
        // The overlay is parented to the ongoing button, so it moves and scrolls with that button.
        buttonInstance.transform.SetParent(this.ongoingLevelButton.transform);

        LevelButton levelButton = buttonInstance.GetComponent<LevelButton>();
        levelButton.gameManager = this.gameManager;
        levelButton.isInOngoingLevelButtonAnimation = true;

        //关卡按钮样式
        RectTransform leveButtonRT = buttonInstance.GetComponent<RectTransform>();
        leveButtonRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthButton);
        leveButtonRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, heightButton);

        //设置关卡按钮动画控制变量
        this.gameManager.mode.animationLevelButton = buttonInstance;

        //设置关卡按钮外观
        buttonInstance.GetComponent<Image>().sprite =
                Resources.Load("bg_levelongoingbutton", typeof(Sprite)) as Sprite;
        Text buttonText = buttonInstance.GetComponentInChildren<Text>();
        // The label shows the saved level, which is the ongoing button's number, but its alpha is
        // zeroed so only the image pulses.
        buttonText.text = level.ToString();
        Common.ResetTextAlpha(buttonText, 0);

        //设置关卡按钮无穷动画
        buttonInstance.transform.position = this.ongoingLevelButton.transform.position;
        // Each loop restarts the scale from 0 and grows it to 1.1 times the ongoing button's scale
        // in one second, and SetLoops(-1) repeats it without end.
        var initLocalScale = new Vector2(0, 0);
        var endLocalScale = (Vector2)this.ongoingLevelButton.transform.localScale * 1.1f;
        buttonInstance.transform.localScale = initLocalScale;
        buttonInstance.GetComponent<RectTransform>().DOScale(endLocalScale, 1).SetLoops(-1);
    }
    //关卡选择界面返回按钮的处理事件
    public void OnReturnClick()
    {
        // A Common helper runs with the mode index before the return click is passed to the mode's
        // IEventHandler handler.
        Common.EndUmeng(gameManager.modeIndex);
        (this.gameManager.mode as IEventHandler).OnReturnInLevelChoosePanelClick();
    }

}
