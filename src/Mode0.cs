/*
 * Runs one word-building game mode: a static word list is loaded once from a text resource, each
 * level's words are cut into fragments spread across side-by-side panels of buttons, and the
 * player picks one fragment per panel to rebuild a word. Layout code sizes panels and buttons and
 * records each button's resting position in positions, which drag reordering, shake feedback and
 * gap closing all read and update. Accepting a word chains DOTween sequences: buttons fade, fly
 * onto the word text, the translation types out, a burst plays, and isButtonClickValid stays false
 * until the remaining buttons settle. Score, the furthest level and found words persist through
 * PlayerPrefs, and tips, level navigation and screenshot sharing hang off public click handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using DG.Tweening;
using System.Collections;

public class Mode0 : Mode, IEventHandler
{
    /// <summary>
    /// Both are picked in InitParams by comparing the level's longest word with
    /// Common.wordLengthToSeperateWordSet; they hold references to the shared static lists returned
    /// by the getters.
    /// </summary>
    public List<string> currentSubsetWordsMiddle;
    public List<string> currentSubsetWords;

    /// <summary>
    /// panelCount is how many fragment columns the level uses; maxLengthByLevel is the length of
    /// the level's longest word, from which panelCount is derived.
    /// </summary>
    public int panelCount;
    public int maxLengthByLevel;
    /// <summary>
    /// idleWordCount extra words are mixed into every panel; allWordCountCurrentLevel, the level's
    /// word count plus these, is the number of buttons each panel gets.
    /// </summary>
    public int idleWordCount;
    public int allWordCountCurrentLevel;

    /// <summary>
    /// Gate for clicks, drags and drops: set false when a word is accepted and set true again only
    /// by UpdatePositions, once the remaining buttons have closed the gap.
    /// </summary>
    public bool isButtonClickValid = true;

    /// <summary>
    /// Cached by the maxLevel getter; zero means not yet computed.
    /// </summary>
    static int m_MaxLevel;
    /// <summary>
    /// The idle words drawn with the current split; IsSelectedPartWordInSplitedWords skips splits
    /// whose joined word is one of these.
    /// </summary>
    public List<string> wordsIdleCurrentLevel;

    /// <summary>
    /// Each inner list is one word cut into fragments, indexed by panel; SetTextOfButtons gives
    /// fragment p of some entry to a button of panel p.
    /// </summary>
    public List<List<string>> splitedRandomWords;

    /// <summary>
    /// Vertical gap between neighbouring buttons, set in AddButtonsPartWord; a row pitch is one
    /// button height plus this gap, the unit every drop and gap-closing move uses.
    /// </summary>
    public float edgeVertical;
    /// <summary>
    /// Resting screen position of each button slot, by panel and then row from the top; slots stay
    /// fixed while buttons move between them, and the lists are rebuilt after a word's buttons
    /// leave.
    /// </summary>
    public List<List<Vector2>> positions;

    /// <summary>
    /// Kept so a new translation typing can kill the previous one before both write into the same
    /// texts.
    /// </summary>
    public Sequence lastTranslationAnimationSequence;

    /// <summary>
    /// Points for the last accepted word, rebuilt by UpdateNewScore.
    /// </summary>
    public int newScore;

    /// <summary>
    /// Resting transforms captured by InitTransforms before any animation moves these objects; the
    /// shake, pass text and next button return to them.
    /// </summary>
    public Vector2 positionPassText;
    public Vector2 localScalePassText;
    public Vector2 positionNextButton;
    public Vector2 positionWordText;

    /// <summary>
    /// isTranslationTiped means a tip already typed the translation, so the next tip picks
    /// fragments instead; isPassTextShowing means the level-cleared text is up, which blocks tips
    /// and a second pass animation.
    /// </summary>
    public bool isTranslationTiped;
    public bool isPassTextShowing;

    public override String degree {
        get {
            return "Junior";
        }
    }

    public override int modeIndex
    {
        get
        {
            return 0;
        }
    }

    void Start () {
	    
	}
    
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// These statics are shared by every Mode0 instance and filled once by InitWordContainers. Each
    /// record is one '#'-separated entry split on '|': field 0 is the word, field 1 the translation
    /// text, field 2 the sentence text and field 3 the level.
    /// </summary>
    static List<string[]> m_Words;
    public override List<string[]> words {
        get {
            return m_Words;
        }
    }

    static List<string> m_WordNames;
    public override List<string> wordNames {
        get {
            return m_WordNames;
        }
    }

    static List<string> m_WordNamesCurrentLevel;
    public override List<string> wordNamesCurrentLevel
    {
        get {
            if (m_WordNamesCurrentLevel == null) {
                m_WordNamesCurrentLevel = new List<string>();
            }
            return m_WordNamesCurrentLevel;
        }
    }

    /// <summary>
    /// Maps each current-level word to true while it is still unfound; a solved word flips to
    /// false, which GetRemainCount, the tip code and GetPassedWords all read.
    /// </summary>
    static Dictionary<string, bool> m_DictWordNamesCurrentLevel;
    public override Dictionary<string, bool> dictWordNamesCurrentLevel
    {
        get {
            if (m_DictWordNamesCurrentLevel == null) {
                m_DictWordNamesCurrentLevel = new Dictionary<string, bool>();
            }
            return m_DictWordNamesCurrentLevel;
        }
    }

    static List<string> m_SubsetWords1;
    public override List<String> subsetWords1 {
        get {
            return m_SubsetWords1;
        }
    }

    static List<string> m_SubsetWords2;
    public override List<string> subsetWords2 {
        get {
            return m_SubsetWords2;
        }
    }

    static List<string> m_SubsetWordsMiddle1;
    public override List<string> subsetWordsMiddle1 {
        get {
            return m_SubsetWordsMiddle1;
        }
    }

    static List<string> m_SubsetWordsMiddle2;
    public override List<string> subsetWordsMiddle2 {
        get {
            return m_SubsetWordsMiddle2;
        }
    }

    /// <summary>
    /// Computed from the full word list on first use and cached in the static; a computed value of
    /// 0 is recomputed on every call.
    /// </summary>
    public override int maxLevel
    {
        get
        {
            if (m_MaxLevel == 0) {
                m_MaxLevel = Common.GetMaxLevel(words);
            }
            return m_MaxLevel;
        }
    }

    /// <summary>
    /// Loads the word resource once per process, with the static m_Words doubling as the loaded
    /// flag. Records whose level is 0 or below stay in words but join none of the name lists, so
    /// GetTranslation returns an empty string for them.
    /// </summary>
    public override void InitWordContainers() {

        if (m_Words != null) {
            return;
        }

        m_Words = new List<string[]>();
        m_WordNames = new List<string>();

        m_SubsetWords1 = new List<string>();
        m_SubsetWords2 = new List<string>();

        m_SubsetWordsMiddle1 = new List<string>();
        m_SubsetWordsMiddle2 = new List<string>();

        // The resource name joins "ProdWords" with degree, so this mode reads ProdWordsJunior; a
        // missing resource makes the .text read throw.
        string rawWordStr = ((TextAsset)Resources.Load("ProdWords" + degree)).text;
        string[] rawWordsArr = rawWordStr.Split(new char [] {'#'});

        foreach (string rawWordStrPerLine in rawWordsArr)
        {
            // Each record needs at least four fields with a numeric fourth, or the next loop
            // throws on words[i][3] or on Int32.Parse.
            string[] arr = rawWordStrPerLine.Split(new char[] {'|'});
            words.Add(arr);
        }

        for (int i = 0; i < words.Count; i++)
        {
            string word = words[i][0];
            int level = Int32.Parse(words[i][3]);

            // Length buckets against the threshold T: shorter words go to subsetWords1, exactly T
            // to subsetWordsMiddle1, longer to subsetWords2, and exactly T+1 also to
            // subsetWordsMiddle2, so a word of length T+1 sits in two lists.
            if (level > 0)
            {
                wordNames.Add(word);

                if (word.Length < Common.wordLengthToSeperateWordSet) {
                    subsetWords1.Add(word);
                }

                if (word.Length == Common.wordLengthToSeperateWordSet)
                {
                    subsetWordsMiddle1.Add(word);
                }

                if (word.Length > Common.wordLengthToSeperateWordSet)
                {
                    subsetWords2.Add(word);
                }

                if (word.Length == Common.wordLengthToSeperateWordSet + 1)
                {
                    subsetWordsMiddle2.Add(word);
                }
                   
            }
        }
    }

    /// <summary>
    /// Rebuilds the level's list and lookup from the static records on each level start. A word
    /// listed twice at the same level makes Dictionary.Add throw, so words within a level must be
    /// unique.
    /// </summary>
    public override void InitWordContainersCurrentLevel()
    {
        wordNamesCurrentLevel.Clear();
        dictWordNamesCurrentLevel.Clear();

        for (int i = 0; i < words.Count; i++)
        {
            string word = words[i][0];
            int level = Int32.Parse(words[i][3]);
            if (level == currentLevel)
            {
                wordNamesCurrentLevel.Add(word);
                dictWordNamesCurrentLevel.Add(word, true);
            }
        }
    }

    int GetTotalLength() {
        int totalLength = 0;
        for (int i = 0; i < wordNames.Count; i++)
        {
            totalLength += wordNames[i].Length;
        }
        return totalLength;
    }

    void TestAllLevels()
    {
        InitWordContainers();
        int maxLevel = gameManager.maxLevelByDegree;
        for (int currentLevel = 1; currentLevel <= maxLevel; currentLevel++)
        {
            this.currentLevel = currentLevel;
            InitParams();
            List<List<string>> splitedWords = GetSplitedWords();
            StringBuilder builder = new StringBuilder(currentLevel + " - ");
            for (int i = 0; i < splitedWords.Count; i++)
            {
                builder.Append(splitedWords[i][0] + " " + splitedWords[i][1]);
                builder.Append(" | ");
            }
            Debug.Log(builder.ToString());
        }
    }

    /// <summary>
    /// Hides every control the Game component lists plus the translation texts; called on panel
    /// entry and on moving to the next level so the controls can animate in again.
    /// </summary>
    void HideUIControls()
    {
        GameObject[] uIControls = gameManager.gamePanel.GetComponent<Game>().uIControls;
        for (int i = 0; i < uIControls.Length; i++)
        {
            uIControls[i].SetActive(false);
        }

        for (int i = 0; i < gameManager.texts.Length; i++)
        {
            gameManager.texts[i].SetActive(false);
        }
    }

    /// <summary>
    /// Order matters: resting transforms are recorded before anything moves, and InitLayout runs
    /// only after the panel has finished sliding, so the button positions recorded during the
    /// in-animation are taken with the panel at its final place.
    /// </summary>
    public override void PlayGamePanelInAnimation()
    {
        ClearLevelButtons();
        InitTransforms();
        HideUIControls();

        gameManager.gamePanel.GetComponent<Game>().coinImage.SetActive(false);

        // Sets the panel's x to -Screen.width/2 and tweens it to Screen.width/2 over one second.
        Vector2 position = new Vector2(-Screen.width / 2, Screen.height / 2);
        gameManager.gamePanel.transform.position = position;
        gameManager.gamePanel.GetComponent<RectTransform>().DOMoveX(Screen.width / 2, 1f).OnComplete(()=>{
            InitLayout();
            PlayLayoutInAnimation();
        });
    }

    /// <summary>
    /// Captures resting positions and the pass text's scale once per panel entry; later animations
    /// start these objects off-screen or scaled and bring them back to these values.
    /// </summary>
    void InitTransforms()
    {
        Game game = gameManager.gamePanel.GetComponent<Game>();
        positionPassText = game.passText.transform.position;
        localScalePassText = game.passText.transform.localScale;
        positionNextButton = game.nextButton.transform.position;
        positionWordText = game.wordText.transform.position;
    }

    /// <summary>
    /// Sets the level list's vertical scrollbar from the saved level: at or beyond maxLevel it is
    /// set to 0, and for saved levels up to 20 lastSegPercentage is 0, giving 0.999999.
    /// </summary>
    public override void SetLevelChooseScrollPosition()
    {
        int savedLevel = GetSavedLevel();
        float position;
        if (savedLevel >= maxLevel)
        {
            position = 0f;
        }
        else
        {
            int maxSeg = savedLevel / Common.levelButtonCountByRow * Common.levelButtonCountByRow + (savedLevel - 200) / 20;
            float lastSegPercentage = savedLevel <= 20 ? 0f : ((float)maxSeg / gameManager.maxLevelByDegree);
            position = 0.999999f - lastSegPercentage;
        }
        gameManager.levelChooseScrollView.GetComponent<ScrollRect>().verticalScrollbar.value = position;
    }

    /// <summary>
    /// Integer division rounds the level down to the first level of its row before taking it as a
    /// fraction of all levels. With 5 buttons per row and 100 levels, level 37 gives 35, then 0.35,
    /// then a scrollbar value of 0.649999.
    /// </summary>
    public void SetLevelChooseScrollPosition(int level) {
        int lastSegLevel = level / Common.levelButtonCountByRow * Common.levelButtonCountByRow;
        float lastSegPercentage = (float)lastSegLevel / gameManager.maxLevelByDegree;
        gameManager.levelChooseScrollView.GetComponent<ScrollRect>().verticalScrollbar.value = 0.999999f - lastSegPercentage;
    }

    /// <summary>
    /// Order is required: InitParams fixes panelCount and the buttons per panel, panels and buttons
    /// are created from those, and only then can the buttons receive fragment text.
    /// </summary>
    public override void InitLayout()
    {
        InitParams();
        AddPanelsAndButtons();
        SetTextOfButtons();
        InitTextOfTexts();
    }

    /// <summary>
    /// Derives the level's shape from its words: the panel count and the subset lists from the
    /// longest word's length, and buttons per panel as the level's word count plus its idle-word
    /// count. With 4 level words and 2 idle words, each panel gets 6 buttons. The score is reloaded
    /// from PlayerPrefs and is 0 when none was saved.
    /// </summary>
    void InitParams()
    {
        InitWordContainersCurrentLevel();
        maxLengthByLevel = Common.GetMaxWordLength(wordNamesCurrentLevel);
        panelCount = Common.GetPanelCount(maxLengthByLevel);
        currentSubsetWordsMiddle = GetSubsetWordsMiddle(maxLengthByLevel);
        currentSubsetWords = GetSubsetWords(maxLengthByLevel);
        idleWordCount = Common.GetIdleWordCountByLevel(currentLevel);
        allWordCountCurrentLevel = wordNamesCurrentLevel.Count + idleWordCount;
        score = PlayerPrefs.GetInt("Score");
    }

    /// <summary>
    /// Resets the header texts and font scales for the level and empties every translation text, so
    /// the previous word's explanation does not linger.
    /// </summary>
    void InitTextOfTexts()
    {
        Game game = gameManager.gamePanel.GetComponent<Game>();
        game.levelText.GetComponent<Text>().text = GetLevelTextString();
        game.scoreText.GetComponent<Text>().text = score.ToString();

        Common.SetFontSize(game.levelText, 0.8f);
        Common.SetFontSize(game.scoreText, 0.7f);
        Common.SetFontSize(game.wordText, 0.8f);

        Common.SetFontSize(gameManager.translationTitleText, 0.6f);
        Common.SetFontSize(gameManager.translationText, 0.1f);

        for (int i = 0; i < gameManager.texts.Length; i++)
        {
            gameManager.texts[i].GetComponentInChildren<Text>().text = string.Empty;
        }
    }

    /// <summary>
    /// Builds the header label from the mode name with spaces removed and cut to its first two
    /// characters: a name "Ab Cd" at level 3 gives "Ab-3". A name shorter than two characters after
    /// removing spaces makes Substring throw.
    /// </summary>
    string GetLevelTextString() {
        string modeName = Common.GetModeName(modeIndex).Replace(" ", string.Empty).Substring(0, 2);
        string levelTextString = modeName + "-" + currentLevel.ToString();
        return levelTextString;
    }

    /// <summary>
    /// The panel images animate first and the button drop is chained to their completion, while the
    /// headers and the coin animate at once.
    /// </summary>
    void PlayLayoutInAnimation()
    {
        PlayPartWordImagesInAnimation();
        Game game = gameManager.gamePanel.GetComponent<Game>();
        game.PlayHeadersInAnimation();
        game.PlayCoinAnimation();
    }

    /// <summary>
    /// Each panel is a fixed fraction of the root width, root/4.2, and the leftover width is split
    /// into panelCount+1 equal gaps. For a root 840 wide, panels are 200 wide; two panels leave
    /// gaps of (840-400)/3 ≈ 146.7 and three leave (840-600)/4 = 60. Vertically each panel keeps a
    /// margin of the root height / 40 at top and bottom.
    /// </summary>
    void AddPanelsAndButtons()
    {
        float rootPanelWidth = Common.GetWidth(gameManager.rootWordPanel.GetComponent<RectTransform>());
        float rootPanelHight = Common.GetHight(gameManager.rootWordPanel.GetComponent<RectTransform>());

        float panelWidth = rootPanelWidth / 4.2f;

        float padding = (rootPanelWidth - panelWidth * panelCount) / (panelCount + 1);

        float originOfImgPart = rootPanelHight / 40;
        float panelHight = rootPanelHight - originOfImgPart * 2;

        for (int i = 0; i < panelCount; i++)
        {
            // Created inactive and shown by PlayPartWordImagesInAnimation. The index set here is
            // the panel's column, the index positions and the fragment lists of splitedRandomWords
            // use.
            GameObject imagePartObj = Instantiate(gameManager.partWordImage);
            imagePartObj.transform.SetParent(gameManager.rootWordPanel.transform, false);
            imagePartObj.SetActive(false);
            imagePartObj.GetComponent<PartWordImage>().index = i;
            partWordImages.Add(imagePartObj);
            
            RectTransform rec = imagePartObj.GetComponent<RectTransform>();

            //In order to account for panelWidth, bottom of RecTransform is changed to the left; 
            //and Right is changed to width.
            rec.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, panelWidth);
            rec.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, panelHight);

            // The left inset is one gap plus one gap-and-panel stride per earlier panel; panel 1
            // of the 840 example starts at 146.7 + 346.7 ≈ 493.3.
            rec.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, padding + (padding + panelWidth) * i, panelWidth);
            rec.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, originOfImgPart, panelHight);

            AddButtonsPartWord(imagePartObj);
        }
    }

    /// <summary>
    /// The left panel slides in from just past the left edge. With two panels the right one slides
    /// in from beyond the right edge; with three the middle fades in and the right one slides. The
    /// button drop is chained to the right panel's tween, so it starts only in these two cases.
    /// </summary>
    void PlayPartWordImagesInAnimation()
    {
        GameObject partWordImage = partWordImages[0];

        partWordImage.SetActive(true);
        float imagePartWidth = partWordImage.GetComponent<RectTransform>().rect.width;
        Vector2 originPositionImagePart1 = partWordImage.transform.position;
        Vector2 positionImagePart1 = new Vector2(-imagePartWidth, originPositionImagePart1.y);

        partWordImage.transform.position = positionImagePart1;
        partWordImage.GetComponent<RectTransform>().DOMove(originPositionImagePart1, 0.5f);
        
        if (partWordImages.Count == 2)
        {
            int partIndex = 1;
            partWordImage = partWordImages[partIndex];
            partWordImage.SetActive(true);
            imagePartWidth = partWordImage.GetComponent<RectTransform>().rect.width;
            Vector2 originPositionImagePart2 = partWordImage.transform.position;
            Vector2 positionImagePart2 = new Vector2(Screen.width + imagePartWidth, originPositionImagePart2.y);

            partWordImage.transform.position = positionImagePart2;
            partWordImage.GetComponent<RectTransform>().DOMove(originPositionImagePart2, 0.5f).OnComplete(()=>{
                PlayPartWordButtonsInAnimation();
            });
        } 

        if (partWordImages.Count == 3)
        {
            //For middle image, fade in;
            int partIndex = 1;
            partWordImage = partWordImages[partIndex];
            partWordImage.SetActive(true);
            Common.ResetAlpha(partWordImage, 0f);
            partWordImage.GetComponent<Image>().DOFade(1f, 0.5f);

            //For right image, slide in;
            partIndex = 2;
            partWordImage = partWordImages[partIndex];
            partWordImage.SetActive(true);
            imagePartWidth = partWordImage.GetComponent<RectTransform>().rect.width;
            Vector2 originPositionImagePart2 = partWordImage.transform.position;
            Vector2 positionImagePart2 = new Vector2(Screen.width + imagePartWidth, originPositionImagePart2.y);

            partWordImage.transform.position = positionImagePart2;
            partWordImage.GetComponent<RectTransform>().DOMove(originPositionImagePart2, 0.5f).OnComplete(()=>{
                PlayPartWordButtonsInAnimation();
            });
        }
    }

    /// <summary>
    /// Buttons per panel equal allWordCountCurrentLevel. The width leaves a margin of a panel width
    /// / 11 on each side, the height is an eighth of the panel, and edgeVertical spreads the
    /// leftover height into count+1 equal gaps. For an 800-high panel and 6 buttons: height 100 and
    /// gap (800-600)/7 ≈ 28.6. At 8 buttons the gap is 0; above 8 it turns negative and buttons
    /// overlap.
    /// </summary>
    void AddButtonsPartWord(GameObject imagePartObj)
    {
        float imagePartWidth = Common.GetWidth(imagePartObj.GetComponent<RectTransform>());
        float imagePartHight = Common.GetHight(imagePartObj.GetComponent<RectTransform>());

        print(imagePartWidth + " " + imagePartHight);

        var count = allWordCountCurrentLevel;

        float buttonOriginX = imagePartWidth / 11;
        float buttonWidth = imagePartWidth - buttonOriginX * 2;
        float buttonHight = imagePartHight / 8;

        // Written to the shared field once per panel; all panels were given the same size, so each
        // pass stores the same value.
        edgeVertical = (imagePartHight - buttonHight * count) / (count + 1);

        for (int j = 0; j < count; j++)
        {
            GameObject partButtonObj = Instantiate(gameManager.partWordButton);
            partButtonObj.SetActive(false);
            InitButtonEvent(partButtonObj.GetComponent<Button>());
            partButtonObj.GetComponent<PartWordButton>().gameManager = this.gameManager;
            partButtonObj.transform.SetParent(imagePartObj.transform, false);
            partButtonObj.GetComponent<PartWordButton>().fatherContainer = imagePartObj;
            // Each button is kept twice: in its panel's buttons list, whose order is the
            // top-to-bottom row order that the drag and gap code keep in step, and in
            // partWordButtons for bulk destruction.
            imagePartObj.GetComponent<PartWordImage>().buttons.Add(partButtonObj);
            partWordButtons.Add(partButtonObj);
            RectTransform rec = partButtonObj.GetComponent<RectTransform>();

            //In order to account for edgeVertical, bottom of RecTransform is changed to the top;
            rec.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, buttonWidth);
            rec.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, buttonHight);

            rec.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, buttonOriginX, buttonWidth);
            // The top inset is one gap plus one row pitch per earlier row; row 2 of the 800
            // example sits at 28.6 + 128.6 × 2 ≈ 285.7 from the panel top.
            rec.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, edgeVertical + (buttonHight + edgeVertical) * j, buttonHight);
        }
    }

    /// <summary>
    /// Button j of panel i shows fragment i of entry randomSequence[j]. Each panel's permutation
    /// differs from the previous panel's at every row, so no word's consecutive fragments share a
    /// row. With three rows and a previous [0,1,2], [1,2,0] is accepted while [2,1,0] is redrawn
    /// because row 1 matches. splitedRandomWords needs at least as many entries as a panel has
    /// buttons.
    /// </summary>
    void SetTextOfButtons()
    {
        // A fresh split is drawn here, so every layout gets new idle words.
        splitedRandomWords = GetSplitedWords();

        //For the 1st part, we initialize the order of buttons with natural order;
        List<int> lastSequence = Common.GetOrderSequence(allWordCountCurrentLevel - 1);

        for (int i = 0; i < panelCount; i++)
        {
            List<GameObject> buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;
            List<int> randomSequence = GetRandomSequence(lastSequence, buttons.Count - 1);
            lastSequence = randomSequence;

            for (int j = 0; j < buttons.Count; j++)
            {
                GameObject partButtonObj = buttons[j];
                Text textBtn = partButtonObj.GetComponentInChildren<Text>();
                int index = randomSequence[j];
                textBtn.text = splitedRandomWords[index][i];
            }
        }
    }

    /// <summary>
    /// Records the resting slots before moving anything, so positions holds where the layout placed
    /// each button; drags, shakes and gap closing all return buttons to these entries.
    /// </summary>
    void PlayPartWordButtonsInAnimation()
    {
        positions = new List<List<Vector2>>();
        for (int i = 0; i < partWordImages.Count; i++)
        {
            List<Vector2> sublist = new List<Vector2>();
            List<GameObject> buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;
            for (int j = 0; j < buttons.Count; j++)
            {
                sublist.Add(buttons[j].transform.position);
            }
            positions.Add(sublist);

        }

        if (positions.Count == 0)
        {
            Debug.Log("no position in PlayPartWordButtonsAnimation.");
        }

        // This is only a stagger, unlike the edgeVertical field: with rows counted from the
        // bottom, each higher row starts a further third of the screen above the top. All tweens
        // share one start and one duration, so upper rows travel faster and the column lands
        // together.
        float staggerVertical = Screen.height / 3;
        // One height read from the first created button serves every panel, as all buttons were
        // given the same size.
        float heightOfButton = partWordButtons[0].GetComponent<RectTransform>().rect.height;

        for (int i = 0; i < partWordImages.Count; i++)
        {
            List<GameObject> buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;
            for (int j = 0; j < buttons.Count; j++)
            {
                // Row j from the top starts at Screen.height + h + (stagger + h) × (count-1-j):
                // with 6 rows, h 100 and a 1920-high screen (stagger 640), the bottom row starts
                // at 2020 and the top at 2020 + 740 × 5 = 5720.
                buttons[j].transform.position = new Vector2(positions[i][j].x, Screen.height + heightOfButton + (staggerVertical + heightOfButton) * (buttons.Count - 1 - j));
            }
        }

        Sequence seq = DOTween.Sequence();

        for (int i = 0; i < partWordImages.Count; i++)
        {
            List<GameObject> buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;
            for (int j = 0; j < buttons.Count; j++)
            {
                buttons[j].SetActive(true);

                Tweener tweener = buttons[j].GetComponent<RectTransform>().DOMove(positions[i][j], 1f).SetEase(Ease.OutQuart);
                // Every tween is inserted at 0.02 s so all run together; the sequence completes
                // when the last button lands.
                seq.Insert(0.02f, tweener);
            }
        }

        // The operation buttons and the remaining-words counter appear only once every button is
        // in place, the counter starting from the level's word count.
        seq.OnComplete(()=>{
            int wordCount = wordNamesCurrentLevel.Count;
            Game game = gameManager.gamePanel.GetComponent<Game>();
            game.PlayOperationButtonsInAnimation();

            RestText restText = game.remainText.GetComponent<RestText>();
            restText.PlayTextAnimation(wordCount);
        });
    }

    /// <summary>
    /// Routes click, release and drag on each button to this mode through EventTriggerListener.
    /// </summary>
    void InitButtonEvent(Button button)
    {
        EventTriggerListener.Get(button.gameObject).onClick = OnButtonClick;
        EventTriggerListener.Get(button.gameObject).onUp = OnButtonUp;
        EventTriggerListener.Get(button.gameObject).onDrag = OnButtonDrag;
    }


    /// <summary>
    /// A click that ends a drag of this same button is ignored; otherwise OnClickInTime waits until
    /// no button anywhere is mid-drag, so a selection never lands while a dropped button is still
    /// moving to its slot.
    /// </summary>
    void OnButtonClick(GameObject go) {
        print("clicked"); 
        if (go.GetComponent<PartWordButton>().isInDrag) {
            return;
        }
        StartCoroutine(OnClickInTime(go));
    } 

    /// <summary>
    /// Polls every 0.1 s. A user click clears its panel's tip mark, so MarkTipButton treats that
    /// panel's choice as the player's own again.
    /// </summary>
    IEnumerator OnClickInTime(GameObject go) {
        while (true) {
            if (IsButtonDragsFinished())
            {
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
        go.GetComponent<PartWordButton>().fatherContainer.GetComponent<PartWordImage>().isSelectedButtonByTip = false;
        ProcessOnButtonClick(go);
    }

    bool IsButtonDragsFinished() {
        for (int i = 0; i < partWordImages.Count; i++) {
            List<GameObject> buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;
            for (int j = 0; j < buttons.Count; j++) {
                if (buttons[j].GetComponent<PartWordButton>().isInDrag) {
                    return false;
                }
            }
        }        
        return true;
    }

    /// <summary>
    /// The validity gate sits here rather than in the handlers, so tips that call this directly are
    /// blocked too while a word animates. Translation texts become visible again only when a tip
    /// has typed the translation.
    /// </summary>
    void ProcessOnButtonClick(GameObject go) {

        if (!isButtonClickValid) {
            return;
        }

        //Select a button;
        go.GetComponent<PartWordButton>().SwitchSelect();
        //Show the texts getting from server;
        SetTranlationTextsVisibility(isTranslationTiped);
        //Set Text of WordText;
        PlayShowPartWordsAnimation(go);
    }

    void SetTranlationTextsVisibility(bool visibility) {
        for (int i = 0; i < gameManager.texts.Length; i++) {
           gameManager.texts[i].SetActive(visibility);
        }
    }

    /// <summary>
    /// Joins the texts of all selected buttons in panel order and types them into the word text at
    /// half alpha over 0.5 s before checking the word. With nothing selected the text is cleared
    /// and an empty string is typed.
    /// </summary>
    void PlayShowPartWordsAnimation(GameObject go) {
        GameObject wordText = gameManager.gamePanel.GetComponent<Game>().wordText;
        Common.ResetTextAlpha(wordText.GetComponent<Text>(), 0.5f);

        List<GameObject> buttons = GetSelectedButtons();

        if (buttons.Count == 0)
        {
            wordText.GetComponent<Text>().text = string.Empty;
        }

        string text = string.Empty;
        for (int i = 0; i < buttons.Count; i++)
        {
            text += buttons[i].GetComponentInChildren<Text>().text;
        }

        wordText.SetActive(true);
        wordText.GetComponent<Text>().DOText(text, 0.5f).OnComplete(()=>{
            ShowPartWord(go);
        });
    }

    void ShowPartWord(GameObject go) {
        // A click that deselected the button, or one whose typing ends after a word was accepted,
        // does not trigger the correctness check.
        if (!go.GetComponent<PartWordButton>().selected || !isButtonClickValid) {
            return;
        }

        // correctSelectedWord is null when a panel has no chosen fragment or the joined fragments
        // are not in wordNames. Only a full selection, one button per panel, that fails earns a
        // shake; a partial one waits for more clicks.
        List<GameObject> buttons = GetSelectedButtons();
        string correctSelectedWord = GetCorrectSelectedWord();

        //If selected word doesn't exist;
        if (correctSelectedWord == null) {
            if (buttons.Count != partWordImages.Count) {
                return;
            }
            //Shake;
            StartCoroutine(ShakeOnWordIncorrect(buttons));
            return;
        }

        //Selected word exists;
        isButtonClickValid = false;

        //Hide Buttons;
        Sequence seq = DOTween.Sequence();
        for (int i = 0; i < buttons.Count; i++)
        {
            GameObject button = buttons[i];
            Tweener tw = button.GetComponent<Image>().DOFade(0f, 0.5f);
            seq.Insert(0f, tw);
        }

        seq.OnComplete(()=>{
            //Mark restText;
            if (dictWordNamesCurrentLevel.ContainsKey(correctSelectedWord)) {
                dictWordNamesCurrentLevel[correctSelectedWord] = false;
            }

            //play WordCrushAnimation;
            PlayWordAnimation(correctSelectedWord);
        });
    }

    /// <summary>
    /// Waits 0.25 s, then shakes the word text by ±width/20 and each selected button by ±width/10,
    /// so a 200-wide button swings between origin-20 and origin+20. Origins come from
    /// positionWordText and positions, not the current transform, so repeated shakes do not drift.
    /// Seven 0.1 s hops alternate right and left, starting right, and the completion snaps every
    /// object back to its origin.
    /// </summary>
    IEnumerator ShakeOnWordIncorrect(List<GameObject> selectedButtons) {
        yield return new WaitForSeconds (0.25f);

        Game game = gameManager.gamePanel.GetComponent<Game>();
        //Set objs to shake;
        List<GameObject> objsToShake = new List<GameObject>();
        objsToShake.Add(game.wordText);
        objsToShake.AddRange(selectedButtons);

        List<Vector2> positionOrigins = new List<Vector2>();

        Sequence sequence = DOTween.Sequence();

        for (int i = 0; i < objsToShake.Count; i++) {
            
            //Set the shake distance;
            float rate = i == 0 ? 20 : 10;

            //Get origin positions of these objects;
            GameObject obj = objsToShake[i];
            float widthObj = obj.GetComponent<RectTransform>().rect.width;

            Vector2 position;
            if (i == 0) {
                position = positionWordText;
            } else {
                //For button:
                PartWordImage partWordImage = obj.GetComponent<PartWordButton>().fatherContainer.GetComponent<PartWordImage>();
                List<GameObject> partButtons = partWordImage.buttons;
                position = positions[partWordImage.index][partButtons.IndexOf(obj)];
            }

            positionOrigins.Add(position);

            //Compute left and right positions;
            Vector2 positionLeft = new Vector2(position.x - widthObj / rate, position.y);
            Vector2 positionRight = new Vector2(position.x + widthObj / rate, position.y);

            //Set origin position for the start;
            objsToShake[i].transform.position = positionLeft;

            float duration = 0.1f;

            //Shake;
            //Go to right when n is even;
            //Go to left when n is odd;
            for (int n = 0; n <= 6; n++) {
                Vector2 positionTo = n % 2 == 0 ? positionRight : positionLeft;                  
                Tweener tweener = objsToShake[i].GetComponent<RectTransform>().DOMove(positionTo, duration);
                sequence.Insert(n * duration, tweener);
            }
        }

        sequence.OnComplete(()=>{
            
            for (int i = 0; i < objsToShake.Count; i++) {
                objsToShake[i].transform.position = positionOrigins[i];
            }
        });
        
    }

    void OnButtonDrag(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        print("dragged");
        // The drag flag is set before the validity check; a release while input is blocked clears
        // it again, as the button did not move.
        go.GetComponent<PartWordButton>().isInDrag = true;
        if (!isButtonClickValid) {
            return;
        }
        // Follows the pointer's screen position directly; OnButtonUp decides where the button
        // settles.
        go.transform.position = eventData.position;
    }

    void OnButtonDown(GameObject go) {

    }

    /// <summary>
    /// The button snaps back to its own slot if dropped more than half a button width outside the
    /// panel horizontally, or moved vertically by no more than half a row pitch, (button height +
    /// edgeVertical)/2. Otherwise it takes a new row and the buttons in between shift one pitch to
    /// fill its old slot. The drag flag clears when its move tween ends, which releases waiting
    /// clicks.
    /// </summary>
    void OnButtonUp(GameObject go)
    {
        print("button up"); 
        if (!isButtonClickValid) {
            go.GetComponent<PartWordButton>().isInDrag = false;
            return;
        }

        GameObject imagePartObj = go.GetComponent<PartWordButton>().fatherContainer;
        List<GameObject> partWordButtons = imagePartObj.GetComponent<PartWordImage>().buttons;

        float edgeAxisLeft, edgeAxisRight;
        float widthOfImgPart = imagePartObj.GetComponent<RectTransform>().rect.width;

        edgeAxisLeft = imagePartObj.transform.position.x - widthOfImgPart / 2;
        edgeAxisRight = imagePartObj.transform.position.x + widthOfImgPart / 2;
        float widthOfButton = go.GetComponent<RectTransform>().rect.width;
        int buttonIndex = partWordButtons.IndexOf(go);

        int partWordImageIndex = imagePartObj.GetComponent<PartWordImage>().index;
        // positions is indexed by slot and buttonIndex is the button's current row, so this is the
        // slot it came from.
        Vector2 positionBtnOrigin = positions[partWordImageIndex][buttonIndex];
        
        Vector2 positionBtnMoved = go.transform.position;

        Vector2 positionBtnTo;

        float heightBtn = go.GetComponent<RectTransform>().rect.height;
        if (positionBtnMoved.x < edgeAxisLeft - widthOfButton / 2 || positionBtnMoved.x > edgeAxisRight + widthOfButton / 2 || Mathf.Abs(positionBtnMoved.y - positionBtnOrigin.y) <= (heightBtn + edgeVertical) / 2)
        {
            go.GetComponent<RectTransform>().DOMove(positionBtnOrigin, Common.durationButtonMove).OnComplete(()=>{
                go.GetComponent<PartWordButton>().isInDrag = false;
            });
            return;
        }

        // Scans rows top to bottom for the first button whose current y lies below the drop point,
        // defaulting to the last row. The dragged button itself sits exactly at the drop point, so
        // it never matches.
        int fullCount = partWordButtons.Count - 1;
        int indexToSwap = fullCount;

        for (int i = 0; i < partWordButtons.Count; i++)
        {
            if (positionBtnMoved.y > partWordButtons[i].transform.position.y)
            {
                indexToSwap = i;
                break;
            }
        }

        if (indexToSwap > partWordButtons.Count - 1)
        {
            indexToSwap = partWordButtons.Count - 1;
        }

        //Compute the dist between indexSwapped and indexSwap;
        //If dist is below threshold, use indexSwap - 1;
        int indexToSwapLogical = positionBtnMoved.y - partWordButtons[indexToSwap].transform.position.y > (edgeVertical + heightBtn) / 2 ? indexToSwap - 1 : indexToSwap;
        if (indexToSwapLogical < 0) {
            indexToSwapLogical = 0;
        }

        positionBtnTo = positions[partWordImageIndex][indexToSwapLogical];
        go.GetComponent<RectTransform>().DOMove(positionBtnTo, Common.durationButtonMove).OnComplete(()=>{
            go.GetComponent<PartWordButton>().isInDrag = false;
        });

        //Up Swap, index(the moved one) > indexToSwap;
        if (positionBtnMoved.y > positionBtnOrigin.y)
        {
            //Update buttons;
            indexToSwap = indexToSwapLogical;

            // Moving up, rows from the target down to just above the old row slide down one pitch
            // and their list entries shift down by one, so in the example the list becomes b0, b3,
            // b1, b2 and list order keeps matching row order.
            for (int i = indexToSwap; i < buttonIndex; i++)
            {
                float yPosBtn = partWordButtons[i].transform.position.y - (heightBtn + edgeVertical);
                partWordButtons[i].GetComponent<RectTransform>().DOMoveY(yPosBtn, Common.durationButtonMove);
            }

            for (int i = buttonIndex - 1; i >= indexToSwapLogical; i--)
            {
                partWordButtons[i + 1] = partWordButtons[i];
            }

            partWordButtons[indexToSwapLogical] = go;
        }
        //Down Swap, index(the moved one) < indexToSwap;
        else
        {
            //Update buttons;
            indexToSwap = indexToSwapLogical;

            // Moving down mirrors this: rows below the old one, down to the target, slide up one
            // pitch and their entries shift up by one.
            for (int i = indexToSwap; i > buttonIndex; i--)
            {
                float yPosBtn = partWordButtons[i].transform.position.y + (heightBtn + edgeVertical);
                partWordButtons[i].GetComponent<RectTransform>().DOMoveY(yPosBtn, Common.durationButtonMove);
            }

            for (int i = buttonIndex + 1; i <= indexToSwapLogical; i++)
            {
                partWordButtons[i - 1] = partWordButtons[i];
            }

            partWordButtons[indexToSwapLogical] = go;
        }
    }

    void UpdateButtonsDown(List<GameObject> buttons, GameObject go, int buttonIndex, int indexToSwap) {
        for (int i = buttonIndex - 1; i >= indexToSwap; i--)
        {
            buttons[i + 1] = buttons[i];
        }
        buttons[indexToSwap] = go;
    }

    void UpdateButtonsUp(List<GameObject> buttons, GameObject go, int buttonIndex, int indexToSwap) {
        for (int i = buttonIndex + 1; i <= indexToSwap; i++)
        {
            buttons[i] = buttons[i + 1];
        }
        buttons[indexToSwap] = go;
    }

    /// <summary>
    /// Collects selected buttons panel by panel, top to bottom. PlayWordAnimation and
    /// AdjustPositionOfRestButtons read entry i as panel i's button, which holds when each panel
    /// has exactly one selection.
    /// </summary>
    List<GameObject> GetSelectedButtons() {
        GameObject partWordImage;
        List<GameObject> selectedButtons = new List<GameObject>();

        for (int i = 0; i < partWordImages.Count; i++) {
            partWordImage = partWordImages[i];
            for (int j = 0; j < partWordImage.GetComponent<PartWordImage>().buttons.Count; j++) {
                GameObject button = partWordImage.GetComponent<PartWordImage>().buttons[j];
                if (button.GetComponent<PartWordButton>().selected) {
                    selectedButtons.Add(button);
                }
            }
        }

        return selectedButtons;
    }

    /// <summary>
    /// Flies each selected button onto the word text while scaling it by wordText width / button
    /// width, 600/200 giving 3, over Common.durationButtonMove. On completion the column gaps
    /// close, the button texts fade and the buttons are destroyed, and the full word fades in to
    /// start the translation. The remaining counter and any score award run at once, not after the
    /// flight.
    /// </summary>
    public void PlayWordAnimation(string correctSelectedWord)
    {
        Vector2[] positionTos4WordAnimation = GetPositionTos4WordAnimation();

        Sequence seq = DOTween.Sequence();

        List<GameObject> selectedButtons = GetSelectedButtons();

        for (int i = 0; i < selectedButtons.Count; i++)
        {
            GameObject button = selectedButtons[i];

            button.GetComponentInChildren<Text>().font = gameManager.gamePanel.GetComponent<Game>().wordText.GetComponent<Text>().font;
            Common.ResetTextAlpha(button.GetComponentInChildren<Text>(), 0.5f);

            GameObject wordText = gameManager.gamePanel.GetComponent<Game>().wordText;
            float widthText = wordText.GetComponent<RectTransform>().rect.width;
            float widthButton = button.GetComponent<RectTransform>().rect.width;
            float ratio = widthText / widthButton;
            //Change the size of buttons to fit the size of wordText;
            Vector2 sizeTo = new Vector2(ratio, ratio);
            Tweener tweener = button.GetComponent<RectTransform>().DOScale(sizeTo, Common.durationButtonMove).SetEase(Ease.OutSine);
            seq.Insert(0f, tweener);

            //Move buttons into target places;
            Vector2 positionTo = positionTos4WordAnimation[i];
            tweener = button.GetComponent<RectTransform>().DOMove(positionTo, Common.durationButtonMove).SetEase(Ease.OutSine);
            seq.Insert(0f, tweener);
        }

        seq.OnComplete(()=>{
            AdjustPositionOfRestButtons(selectedButtons);

            Sequence seq0 = DOTween.Sequence();

            for (int i = 0; i < selectedButtons.Count; i++)
            {
                GameObject button = selectedButtons[i];
                Tweener tweener = button.GetComponentInChildren<Text>().DOFade(0f, 0.5f);
                seq0.Insert(0f, tweener);
            }

            seq0.OnComplete(()=>{
                for (int i = 0; i < selectedButtons.Count; i++)
                {
                    Destroy(selectedButtons[i]);
                }
            });

            gameManager.gamePanel.GetComponent<Game>().wordText.SetActive(true);
            gameManager.gamePanel.GetComponent<Game>().wordText.GetComponent<Text>().text = correctSelectedWord;

            FadeInWordText(correctSelectedWord);
        });

        UpdateRestText();

        // This local maxLevel is the furthest saved level, not the mode's last level. On that
        // level a word earns points only if it is not already in the saved space-separated found
        // list, so found words earn nothing twice; on lower levels nothing is awarded.
        int maxLevel = GetSavedLevel();
        if (currentLevel == maxLevel) {
            string passedWords = PlayerPrefs.GetString("PassedWords" + modeIndex);
            string[] words = passedWords.Split(new char[]{' '});
            if (!Common.IsContained(correctSelectedWord, words)) {
                PlayNewScoreAnimation(selectedButtons);
            }
        }

        // On the level one past the saved one, progress is saved before the points are awarded.
        if (currentLevel == maxLevel + 1) {
            //Save Level Preferences;
            SaveLevel();
            PlayNewScoreAnimation(selectedButtons);
        }
    }

    /// <summary>
    /// Estimates a letter's width as 0.4 of the word text height and places fragments so neighbours
    /// touch. Two panels: with height 100 (letter 40) and lengths 2 and 3, the targets start at
    /// x-40 and x+60, then shift by -60 so the longer fragment sits at the centre, giving x-100 and
    /// x. Three panels: the middle goes to the centre and each outer one is offset by half the
    /// summed lengths of it and the middle. Other panel counts leave zero vectors.
    /// </summary>
    Vector2[] GetPositionTos4WordAnimation()
    {
        Vector2[] positionTos = new Vector2[partWordImages.Count];
        float heightOfWordText = gameManager.gamePanel.GetComponent<Game>().wordText.GetComponent<RectTransform>().rect.height;
        Vector2 positionWordText = gameManager.gamePanel.GetComponent<Game>().wordText.transform.position;
        float widthOfLetter = heightOfWordText * 0.8f * 0.5f;
        if (partWordImages.Count == 2)
        {
            float lengthPartWord1 = partWordImages[0].GetComponent<PartWordImage>().selectedPartWord.Length;
            positionTos[0] = new Vector2(positionWordText.x - widthOfLetter * lengthPartWord1 / 2, positionWordText.y);

            float lengthPartWord2 = partWordImages[1].GetComponent<PartWordImage>().selectedPartWord.Length;
            positionTos[1] = new Vector2(positionWordText.x + widthOfLetter * lengthPartWord2 / 2, positionWordText.y);

            float movedHorizontalDist = lengthPartWord1 == lengthPartWord2 ? 0f : (lengthPartWord1 > lengthPartWord2 ? positionWordText.x - positionTos[0].x : positionWordText.x - positionTos[1].x);
            positionTos[0] = new Vector2(positionTos[0].x + movedHorizontalDist, positionTos[0].y);
            positionTos[1] = new Vector2(positionTos[1].x + movedHorizontalDist, positionTos[1].y);
        } 
        if (partWordImages.Count == 3) {
            float lengthPartWord1, lengthPartWord2;

            lengthPartWord1 = partWordImages[1].GetComponent<PartWordImage>().selectedPartWord.Length;
            lengthPartWord2 = partWordImages[0].GetComponent<PartWordImage>().selectedPartWord.Length;
            positionTos[0] = new Vector2(positionWordText.x - widthOfLetter * (lengthPartWord1 + lengthPartWord2) / 2, positionWordText.y);

            positionTos[1] = new Vector2(positionWordText.x, positionWordText.y);

            lengthPartWord2 = partWordImages[2].GetComponent<PartWordImage>().selectedPartWord.Length;
            positionTos[2] = new Vector2(positionWordText.x + widthOfLetter * (lengthPartWord1 + lengthPartWord2) / 2, positionWordText.y);
        }


        return positionTos;
    }

    void UpdateRestText() {
        int remainCount = GetRemainCount();
        gameManager.gamePanel.GetComponent<Game>().remainText.GetComponent<RestText>().UpdateText(remainCount);
    }

    /// <summary>
    /// Counts unfound current-level words; 0 means the level is cleared.
    /// </summary>
    int GetRemainCount() {
        int count = 0;
        foreach (KeyValuePair<string, bool> pair in dictWordNamesCurrentLevel) {
            if (pair.Value == true) {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// In each panel, every button above the removed one slides down one row pitch and the removed
    /// one leaves the list, so columns stay packed at the bottom: with rows at 700, 600, 500 and
    /// the bottom button taken, the others end at 600 and 500. The pitch uses rect height, which
    /// DOScale does not change, so the enlarged button still gives the original row height.
    /// UpdatePositions runs after the slides.
    /// </summary>
    void AdjustPositionOfRestButtons(List<GameObject> selectedButtons) {
        int buttonIndex;
        Sequence seq = DOTween.Sequence();
        for (int i = 0; i < partWordImages.Count; i++) {
            List<GameObject> buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;
            GameObject selectedButton = selectedButtons[i];
            buttonIndex = buttons.IndexOf(selectedButton);
            float hightBtn = selectedButton.GetComponent<RectTransform>().rect.height;
            for (int j = 0; j < buttonIndex; j++) {
                float yPosBtn = buttons[j].transform.position.y - (hightBtn + edgeVertical);
                Tweener tweener = buttons[j].GetComponent<RectTransform>().DOMoveY(yPosBtn, Common.durationButtonMove);
                seq.Insert(0f, tweener);
            }

            buttons.Remove(selectedButton);
        }

        seq.OnComplete(()=>{
            UpdatePositions();
        });
    }

    /// <summary>
    /// Rebuilds every slot list from where the buttons now rest, one slot fewer per panel, then
    /// lifts the input gate closed at word acceptance.
    /// </summary>
    void UpdatePositions() {
        for (int i = 0; i < partWordImages.Count; i++)
        {
            positions[i].Clear();
            List<GameObject> buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;
            for (int j = 0; j < buttons.Count; j++)
            {
                positions[i].Add(buttons[j].transform.position);
            }
        }

        isButtonClickValid = true;
    }

    /// <summary>
    /// Spawns one floating points text per fragment at its button, at three times the button's
    /// current, already enlarged scale, and flies it to the score text's left edge while shrinking
    /// to scale 1 over 2 s. The score is updated and the floats destroyed only after they arrive,
    /// and the score is not saved here.
    /// </summary>
    void PlayNewScoreAnimation(List<GameObject> selectedButtons) {

        UpdateNewScore(selectedButtons);
        int wordScore = newScore;

        List<GameObject> newSocreTexts = new List<GameObject>();
        Sequence seq = DOTween.Sequence();

        for (int i = 0; i < selectedButtons.Count; i++) {
            GameObject selectedButton = selectedButtons[i];
            string selectedPartWord = selectedButton.GetComponent<PartWordButton>().fatherContainer.GetComponent<PartWordImage>().selectedPartWord;
            // Each fragment is worth its length × 10 × (mode index + 1). In this mode, "ab" plus
            // "cde" gives 20 + 30 = 50. The total is added once, from the word's own copy of the
            // field set by UpdateNewScore.
            int partWordScore = selectedPartWord.Length * 10 * (modeIndex + 1);
            GameObject newScoreText = Instantiate(gameManager.newScoreText);
            newSocreTexts.Add(newScoreText);
            newScoreText.transform.SetParent(gameManager.gamePanel.transform);
            newScoreText.transform.position = selectedButton.transform.position;
            newScoreText.transform.localScale = selectedButton.transform.localScale * 3f;
            newScoreText.GetComponent<Text>().text = "+ " + partWordScore.ToString();

            Common.SetFontSize(newScoreText, 0.8f);

            Vector2 originPositionNewScoreText = gameManager.gamePanel.GetComponent<Game>().scoreText.transform.position;
            float scoreTextWidth = gameManager.gamePanel.GetComponent<Game>().scoreText.GetComponent<RectTransform>().rect.width;
            Vector2 positionNewScoreText = new Vector2(originPositionNewScoreText.x - scoreTextWidth / 2, originPositionNewScoreText.y);
            
            Tweener tweener = newScoreText.GetComponent<RectTransform>().DOMove(positionNewScoreText, 2f).SetEase(Ease.InOutSine);
            seq.Insert(0f, tweener);

            tweener = newScoreText.GetComponent<RectTransform>().DOScale(1f, 2f).SetEase(Ease.InOutSine);
            seq.Insert(0f, tweener);
        }

        seq.OnComplete(()=>{
            ScoreText scoreTextScript = gameManager.gamePanel.GetComponent<Game>().scoreText.GetComponent<ScoreText>();
            scoreTextScript.lastScore = score;
            // This adds this word's total, which a later word's UpdateNewScore cannot overwrite.
            score += wordScore;
            scoreTextScript.score = score;
            scoreTextScript.PlayScoreAnimation();

            for (int i = 0; i < newSocreTexts.Count; i++)
            {
                Destroy(newSocreTexts[i]);
            }
        });
    }

    /// <summary>
    /// Rebuilt from zero for each accepted word by summing the same per-fragment points the floats
    /// display.
    /// </summary>
    void UpdateNewScore(List<GameObject> selectedButtons) {
        newScore = 0;
        for (int i = 0; i < selectedButtons.Count; i++) {

            GameObject selectedButton = selectedButtons[i];
            string selectedPartWord = selectedButton.GetComponent<PartWordButton>().fatherContainer.GetComponent<PartWordImage>().selectedPartWord;
            newScore += selectedPartWord.Length * 10 * (modeIndex + 1);
        }
    }

    /// <summary>
    /// Drops the word text to transparent, fades it to Common.wordTransparent over 0.5 s, then
    /// types the translation with the crush enabled.
    /// </summary>
    void FadeInWordText(string correctSelectedWord) {
        Common.ResetTextAlpha(gameManager.gamePanel.GetComponent<Game>().wordText.GetComponent<Text>(), 0f);
        gameManager.gamePanel.GetComponent<Game>().wordText.GetComponent<Text>().DOFade(Common.wordTransparent, 0.5f).OnComplete(()=>{
            PlayTranslationAndSentencesAnimation(correctSelectedWord, true);
        });
    }

    /// <summary>
    /// Shared by accepted words and by translation tips. The title and the translation are typed
    /// one after the other, each taking Common.durationUnitTranslationAnimation per character, so a
    /// 10-character translation takes ten units. Any earlier sequence is killed first so two
    /// typings never write the same texts.
    /// </summary>
    void PlayTranslationAndSentencesAnimation(string word, bool fireCrush)
    {

        gameManager.translationScrollView.GetComponent<ScrollRect>().verticalScrollbar.value = 1f;

        if (lastTranslationAnimationSequence != null)
        {
            lastTranslationAnimationSequence.Pause().Kill();
        }

        for (int i = 0; i < gameManager.texts.Length; i++)
        {
            gameManager.texts[i].SetActive(true);
            gameManager.texts[i].GetComponentInChildren<Text>().text = string.Empty;
        }

        Sequence seq = DOTween.Sequence();

        lastTranslationAnimationSequence = seq;

        Tweener tweener;
        string title = "单词解释：";
        tweener = gameManager.translationTitleText.GetComponentInChildren<Text>().DOText(title, Common.durationUnitTranslationAnimation * title.Length);
        seq.Append(tweener);

        string text = GetTranslation(word);
        tweener = gameManager.translationText.GetComponentInChildren<Text>().DOText(text, Common.durationUnitTranslationAnimation * text.Length);
        seq.Append(tweener);

        // A tip only types the text; returning here leaves the sequence without a completion, so
        // no burst or clear check follows.
        if (!fireCrush)
        {
            return;
        }

        // After the typing ends the word text fades, the word bursts, and if no unfound word
        // remains the leftover buttons burst one by one.
        seq.OnComplete(()=>{
            FadeOutWordText();
            PlayWordCrushAnimation();

            if (GetRemainCount() == 0)
            {
                StartCoroutine(PlayRemainWordsCrushAnimation());
            }
          
        });
    }

    /// <summary>
    /// Spawns 41 copies of the pentagram image at the object's position, for i from -20 to 20, each
    /// shot with i × Screen.width/5 using integer division; a 1080-wide screen gives steps of 216,
    /// from -4320 to 4320.
    /// </summary>
    void PlayPentagramAnimation(GameObject go)
    {
        GameObject pentagramImg = gameManager.gamePanel.GetComponent<Game>().pentagramImage;
        Vector2 explosionPosition = go.transform.position;
        Transform gamePanelTransform = gameManager.gamePanel.transform;
        float edgex = Screen.width / 5;
        for (int i = -20; i < 21; i++)
        {
            GameObject pentagram = Instantiate(pentagramImg);
            pentagram.transform.SetParent(gamePanelTransform);

            pentagram.SetActive(false);
            pentagram.transform.position = explosionPosition;

            pentagram.GetComponent<Pentagram>().Shoot(edgex * i);
        }
    }

    /// <summary>
    /// One text per character, shot with offsets centred on the word: index minus half the length,
    /// with integer division. A five-letter word gives offsets -2 to 2; a four-letter word gives -2
    /// to 1.
    /// </summary>
    void PlayLetterAnimation(GameObject go)
    {
        GameObject letter = gameManager.gamePanel.GetComponent<Game>().letterText;
        string partWord = go.GetComponentInChildren<Text>().text;

        for (int i = 0; i < partWord.Length; i++)
        {
            GameObject letterTextObj = Instantiate(letter);
            letterTextObj.transform.SetParent(gameManager.gamePanel.transform);
            letterTextObj.GetComponent<Text>().text = partWord[i].ToString();
            Common.SetFontSize(letterTextObj, 0.8f);
            letterTextObj.transform.position = go.transform.position;

            float edgeHori = Screen.width / 5;
            letterTextObj.GetComponent<Pentagram>().Shoot((edgeHori) * (i - partWord.Length / 2));
        }
    }

    /// <summary>
    /// Clears per-panel selection state before the burst so the next word starts from an empty
    /// choice.
    /// </summary>
    void PlayWordCrushAnimation()
    {
        RestoreParams();
        
        GameObject wordText = gameManager.gamePanel.GetComponent<Game>().wordText;
      
        PlayPentagramAnimation(wordText);
        PlayLetterAnimation(wordText);
    }

    /// <summary>
    /// Bursts the buttons still in the panels one at a time, 0.8 s before the first and 0.5 s
    /// between the rest. Destroyed buttons compare equal to null in Unity and are skipped without
    /// costing a delay.
    /// </summary>
    IEnumerator PlayRemainWordsCrushAnimation() {
        int count = 0;
        for (int i = 0; i < partWordImages.Count; i++) {
            List<GameObject> buttons = partWordImages[i].GetComponent<PartWordImage>().buttons;
            for (int j = 0; j < buttons.Count; j++)
            {
                if (buttons[j] == null)
                {
                    continue;
                }

                float duration = count == 0 ? 0.8f : 0.5f;
                yield return new WaitForSeconds(duration);

                count++;
                buttons[j].SetActive(false);

                PlayPentagramAnimation(buttons[j]);
                PlayLetterAnimation(buttons[j]);
            }
        }
    }

    /// <summary>
    /// On the clearing word the fade lasts 2 s, then the score is persisted and the pass text
    /// shown; the flag check keeps the pass text from starting while already up. Otherwise the word
    /// text fades to 0.4 over 1 s.
    /// </summary>
    void FadeOutWordText()
    {
        GameObject wordText = gameManager.gamePanel.GetComponent<Game>().wordText;
        if (GetRemainCount() == 0 && !isPassTextShowing)
        {
            wordText.GetComponent<Text>().DOFade(0.4f, 2f).OnComplete(()=>{
                PlayerPrefs.SetInt("Score", score);
                PlayPassTextAnimation();
            });
            
        }
        else {
             wordText.GetComponent<Text>().DOFade(0.4f, 1f);
        }
    }

    void RestoreParams()
    {
        isTranslationTiped = false;
        for (int i = 0; i < partWordImages.Count; i++)
        {
            PartWordImage pwImgScript = partWordImages[i].GetComponent<PartWordImage>();
            pwImgScript.isSelectedButtonByTip = false;
            pwImgScript.selectedButton = null;
            pwImgScript.selectedPartWord = string.Empty;
        }
    }

    /// <summary>
    /// Sets the pass flag, fills the pass text with its fixed string, and shrinks it from scale 7
    /// to the scale recorded by InitTransforms over 0.5 s.
    /// </summary>
    void PlayPassTextAnimation()
    {
        isPassTextShowing = true;
        GameObject passText = gameManager.gamePanel.GetComponent<Game>().passText;
        passText.SetActive(true);
        passText.GetComponent<Text>().text = "成功过关";
        Common.SetFontSize(passText, 0.6f);

        passText.transform.localScale = new Vector2(7, 7);
        passText.GetComponent<RectTransform>().DOScale(localScalePassText, 0.5f).OnComplete(()=>{
            // The last level has no next one; the return button leaves it.
            if (currentLevel < maxLevel) {
                PlayNextButtonAnimation();
            }
        });
    }

    /// <summary>
    /// Drops the next button from just above the top of the screen to its recorded position with a
    /// bouncing ease over 1 s.
    /// </summary>
    void PlayNextButtonAnimation()
    {
        GameObject nextButton = gameManager.gamePanel.GetComponent<Game>().nextButton;
        nextButton.SetActive(true);
        Common.SetFontSize(nextButton, 0.6f);
        nextButton.GetComponentInChildren<Text>().text = "下一关";

        float hightNextButton = nextButton.GetComponent<RectTransform>().rect.height;
        nextButton.transform.position = new Vector2(positionNextButton.x, Screen.height + hightNextButton);
        nextButton.GetComponent<RectTransform>().DOMove(positionNextButton, 1f).SetEase(Ease.OutBounce);
    }

    /// <summary>
    /// Returns an empty string for null and for words outside wordNames, which covers level-0
    /// records. A listed word with a null translation is logged and still passed to
    /// FormatTranslation.
    /// </summary>
    string GetTranslation(string word) {

        if (word == null) {
            return string.Empty;
        }

        if (!wordNames.Contains(word)) {
            return string.Empty;
        }

        string translation = GetRawTranslation(word);
        if (translation == null) {
            Debug.LogError(string.Format("Translation of {0} is null", word));
        }
        FormatTranslation(ref translation);
        return translation;
    }

    /// <summary>
    /// Scans every record without stopping, so the last record with a matching word wins; null when
    /// none matches.
    /// </summary>
    string GetRawTranslation(string word) {

        List<string[]> words = this.words;
        string translation = null;

        for (int i = 0; i < words.Count; i++) {
            if (words[i][0] == word) {
                translation = words[i][1];
            }
        }

        return translation;
    }

    /// <summary>
    /// Keeps only runs of CJK unified ideographs, U+4E00 to U+9FFF, drops repeated runs and joins
    /// the distinct ones with a full-width comma: runs A, B, A, C give A，B，C. The count check comes
    /// before each add, so at most five runs are kept.
    /// </summary>
    void FormatTranslation(ref string translation) {
        //Get Chinese only;
        Regex regex = new Regex(@"[\u4E00-\u9FFF]+");
        MatchCollection mc = regex.Matches(translation);
        List<string> chineseTokens = new List<string>();
        StringBuilder text = new StringBuilder(string.Empty);

        for (int i = 0; i < mc.Count; i++)
        {
            Match m = mc[i];
            if (chineseTokens.Count > 4) {
                break;
            }

            if (chineseTokens.Contains(m.Value)) {
                continue;
            }

            chineseTokens.Add(m.Value);
        }

        for (int i = 0; i < chineseTokens.Count; i++)
        {
            text.Append(chineseTokens[i]);
            if (i != chineseTokens.Count - 1)
            {
                text.Append("，");
            }
        }

        translation = text.ToString();
        translation = translation.Replace(";", "；\n").Replace("；", "；\n");
    }

    string GetSentences(string word)
    {
        if (word == null)
        {
            return string.Empty;
        }

        if (!wordNames.Contains(word))
        {
            return string.Empty;
        }

        string sentences = GetRawSentence(word);
        if (sentences == null)
        {
            Debug.LogError(string.Format("Sentence of {0} is null", word));
        }
        MarkWordInSentences(word, ref sentences);

        return sentences;
    }

    string GetRawSentence(string word)
    {
        string sentence = null;

        List<string[]> words = this.words;

        for (int i = 0; i < words.Count; i++)
        {
            if (words[i][0] == word)
            {
                sentence = words[i][2];
            }
        }

        return sentence;
    }

    void MarkWordInSentences(string word, ref string sentence)
    {
        Regex regex = new Regex(word, RegexOptions.IgnoreCase);
        MatchCollection mc = regex.Matches(sentence);
        for (int i = mc.Count - 1; i >= 0; i--)
        {
            //Insert flag into sentence;
            StringBuilder builder = new StringBuilder();
            Match m = mc[i];
            builder.Append("<b><i><color=#ffc700ff>");
            builder.Append(m.Value);
            builder.Append("</color></i></b>");

            sentence = sentence.Remove(m.Index, m.Length);
            sentence = sentence.Insert(m.Index, builder.ToString());
        }
    }

    /// <summary>
    /// Joins every panel's selectedPartWord in panel order, returning null as soon as one is empty.
    /// The result is checked against wordNames, the words of every level, so an idle word can also
    /// match.
    /// </summary>
    string GetCorrectSelectedWord()
    {
        string partWord;
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < partWordImages.Count; i++)
        {
            partWord = partWordImages[i].GetComponent<PartWordImage>().selectedPartWord;
            if (partWord == string.Empty)
            {
                return null;
            }
            builder.Append(partWord);
        }

        string selectedWord = builder.ToString();

        if (wordNames.Contains(selectedWord))
        {
            return selectedWord;
        }

        return null;
    }

    /// <summary>
    /// Destroys the panel images and empties the list; paired with DestroyPartWordButtons before a
    /// new layout or on leaving the game panel.
    /// </summary>
    void DestroyPartWordImages()
    {
        for (int i = 0; i < partWordImages.Count; i++)
        {
            Destroy(partWordImages[i]);
        }

        partWordImages.Clear();
    }

    void DestroyPartWordButtons() {
        for (int i = 0; i < partWordButtons.Count; i++)
        {
            Destroy(partWordButtons[i]);
        }

        partWordButtons.Clear();
    }

    /// <summary>
    /// Removes the level-choice buttons, including animationLevelButton when set, before the game
    /// panel takes over or the welcome screen returns.
    /// </summary>
    void ClearLevelButtons() 
    {
        for (int i = 0; i < levelButtons.Count; i++)
        {
            Destroy(levelButtons[i]);
        }

        levelButtons.Clear();

        if (animationLevelButton != null) {
            Destroy(animationLevelButton);
        }
    }

    /// <summary>
    /// Draws Common.GenerateRandomSequence(max) repeatedly until no position holds the same entry
    /// as lastSequence at that index, then returns that draw.
    /// </summary>
    List<int> GetRandomSequence(List<int> lastSequence, int max)
    {
        while (true)
        {
            List<int> randomSequence;
            bool containsSameIndex = false;
            randomSequence = Common.GenerateRandomSequence(max);
            for (int i = 0; i < randomSequence.Count; i++)
            {
                if (randomSequence[i] != lastSequence[i])
                {
                    continue;
                }

                containsSameIndex = true;
                break;
            }

            if (!containsSameIndex)
            {
                return randomSequence;
            }
        }
    }

    /// <summary>
    /// Only two and three panels have a split routine; any other panelCount yields null.
    /// </summary>
    List<List<string>> GetSplitedWords()
    {
        switch (panelCount)
        {
            case 2:
                return GetSplitedWordsFor2Panels();
            case 3:
                return GetSplitedWordsFor3Panels();
            default:
                return null;
        }
    }

    /// <summary>
    /// 2 panels;
    /// </summary>
    List<List<string>> GetSplitedWordsFor2Panels()
    {
        // Redraws idle words and a fresh split until Common.RandomMergedWordFor2PanelsExsits
        // reports false, giving up after 5000 attempts and keeping the last draw. Idle words come
        // from subsetWordsMiddle1, and each try overwrites wordsIdleCurrentLevel.
        List<List<string>> mergedWordsSplited;
        int totalTime = 0;
        while (true)
        {
            totalTime++;
            wordsIdleCurrentLevel = Common.GetIdleWords(idleWordCount, subsetWordsMiddle1, gameManager.wordsTotal);
            mergedWordsSplited = Common.GetSplitedWordsFor2Panels(wordNamesCurrentLevel, wordsIdleCurrentLevel, subsetWordsMiddle1, gameManager.wordsTotal);
            if (!Common.RandomMergedWordFor2PanelsExsits(wordNamesCurrentLevel, mergedWordsSplited, gameManager.wordsTotal))
            {
                break;
            }

            if (totalTime > 5000) {
                break;
            }
        }

       
        return mergedWordsSplited;
    }

    /// <summary>
    /// Same retry loop drawing from subsetWordsMiddle2; an attempt cap applies only on level 11,
    /// where the loop stops after more than 20 tries.
    /// </summary>
    List<List<string>> GetSplitedWordsFor3Panels()
    {
        List<List<string>> mergedWordsSplited;
        int totalTime = 0;
        while (true)
        {
            totalTime ++;
            wordsIdleCurrentLevel = Common.GetIdleWords(idleWordCount, subsetWordsMiddle2, gameManager.wordsTotal);
            mergedWordsSplited = Common.GetSplitedWordsFor3Panels(wordNamesCurrentLevel, wordsIdleCurrentLevel, subsetWordsMiddle2, gameManager.wordsTotal);
            if (!Common.RandomMergedWordFor3PanelsExsits(wordNamesCurrentLevel, mergedWordsSplited, gameManager.wordsTotal))
            {
                break;
            }

            if (currentLevel == 11 && totalTime > 20) {
                break;
            }
        }
        return mergedWordsSplited;
    }

    /// <summary>
    /// Levels whose longest word is below the threshold use set 1 and all others set 2;
    /// GetSubsetWords applies the same rule.
    /// </summary>
    List<string> GetSubsetWordsMiddle(int maxLengthByLevel) 
    {
        if (maxLengthByLevel < Common.wordLengthToSeperateWordSet)
        {
            return subsetWordsMiddle1;
        }
        return subsetWordsMiddle2;
    }

    List<string> GetSubsetWords(int maxLengthByLevel) 
    {        
        if (maxLengthByLevel < Common.wordLengthToSeperateWordSet)
        {
            return subsetWords1;
        }
        return subsetWords2;
    }

    List<string> GetRandomWords()
    {
        List<string> randomWords = new List<string>();
        List<string> wordsForRandomSelect = GetWordsForRandomSelect(Common.wordLengthToSeperateWordSet);
        List<int> randomNumbers = Common.GenerateRandomNumbers(wordsForRandomSelect.Count - 1);
        for (int i = 0; i < randomNumbers.Count; i++)
        {
            int randomNumber = randomNumbers[i];
            randomWords.Add(wordsForRandomSelect[randomNumber]);
        }
        return randomWords;
    }

    List<string> GetWordsForRandomSelect(int wordLength)
    {
        List<string> words = new List<string>();
        for (int i = 0; i < this.words.Count; i++)
        {
            if (this.words[i][0].Length <= wordLength)
            {
                words.Add(this.words[i][0]);
            }
        }
        return words;
    }
    
    /// <summary>
    /// Does nothing once the pass text shows. Otherwise the score is compared with the tip cost's
    /// absolute value: too little opens the not-enough panel, enough opens the tip panel. Both set
    /// isShowing, which the return button reads to close them first.
    /// </summary>
    public void OnTipClick() {
        if (isPassTextShowing) {
            return;
        }

        if (score < Mathf.Abs(Common.GetTipCost(gameManager)))
        {
            GameObject notEnough = gameManager.gamePanel.GetComponent<Game>().tipPanelScoreNotEnough;
            notEnough.SetActive(true);
            notEnough.GetComponent<TipScoreNotEnough>().gameManager = gameManager;
            notEnough.GetComponent<TipScoreNotEnough>().isShowing = true;
        }
        else
        {
            GameObject tip = gameManager.gamePanel.GetComponent<Game>().tipPanel;
            tip.GetComponent<Tip>().gameManager = gameManager;
            tip.GetComponent<Tip>().isShowing = true;
            tip.GetComponent<Tip>().SetTextText();
            tip.SetActive(true);
        }
    }

    public void OnTipConfirmClick() {
        MarkTipButton();
        // With no word left, MarkTipButton gives no tip, so no coins are taken.
        if (GetRemainCount() > 0) {
            PlayTipCostAnimation();
        }
    }

    /// <summary>
    /// Floats a cost text from the confirm button, at six times its scale, to the score text over 2
    /// s; the score drops and animates only on arrival and is not saved here.
    /// </summary>
    void PlayTipCostAnimation()
    {
        Sequence seq = DOTween.Sequence();
        GameObject tipCostText = Instantiate(gameManager.newScoreText);
        tipCostText.transform.SetParent(gameManager.gamePanel.transform);

        Tweener tweener;
        GameObject confirmButton = gameManager.gamePanel.GetComponent<Game>().tipPanel.GetComponent<Tip>().confirmButton;
        tipCostText.transform.position = confirmButton.transform.position;
        tipCostText.transform.localScale = confirmButton.transform.localScale * 6f;
        tipCostText.GetComponent<Text>().text = "- " + Mathf.Abs(Common.GetTipCost(gameManager)).ToString();
        
        Common.SetFontSize(tipCostText, 0.5f);

        Vector2 originPositionNewScoreText = gameManager.gamePanel.GetComponent<Game>().scoreText.transform.position;
        float scoreTextWidth = gameManager.gamePanel.GetComponent<Game>().scoreText.GetComponent<RectTransform>().rect.width;
        Vector2 positionNewScoreText = new Vector2(originPositionNewScoreText.x - scoreTextWidth / 2, originPositionNewScoreText.y);

        tweener = tipCostText.GetComponent<RectTransform>().DOMove(positionNewScoreText, 2f).SetEase(Ease.InOutSine);
        seq.Insert(0f, tweener);

        tweener = tipCostText.GetComponent<RectTransform>().DOScale(1f, 2f).SetEase(Ease.InOutSine);
        seq.Insert(0f, tweener);

        seq.OnComplete(()=>{
            ScoreText scoreTextScript = gameManager.gamePanel.GetComponent<Game>().scoreText.GetComponent<ScoreText>();
            scoreTextScript.lastScore = score;
            score -= Common.GetTipCost(gameManager);
            scoreTextScript.score = score;
            scoreTextScript.PlayScoreAnimation();
            
            Destroy(tipCostText);
        });
    }

    /// <summary>
    /// Gives one hint toward an unfound word. Outside English, the first hint types that word's
    /// translation without the burst and clears the word text. Later hints, or any in English,
    /// first pass through the click path each panel's selected button whose fragment belongs to no
    /// real word of the split, then take the first panel not marked by a tip whose choice differs
    /// from the target fragment and click the button showing it. Target ab+cd with ab already
    /// chosen: panel 1 gets cd.
    /// </summary>
    void MarkTipButton()
    {
        // -1 means no unfound word remains, so no hint is given.
        int indexOfSplitedRandomWord = GetIndexOfSplitedRandomWord();
        if (indexOfSplitedRandomWord == -1){
            Debug.Log("There is no availalbe spilted word found when showing tip word.");
            return;
        }
        List<string> splitedWords = splitedRandomWords[indexOfSplitedRandomWord];

        if (!Common.IsEnglish() && !isTranslationTiped)
        {
            ShowTranslationAsTip(Common.GetMergedWord(splitedWords));
            gameManager.gamePanel.GetComponent<Game>().wordText.GetComponent<Text>().text = string.Empty;
            isTranslationTiped = true;
        }
        else
        {
            List<GameObject> partWordButtons;
            for (int i = 0; i < partWordImages.Count; i++) {
                partWordButtons = partWordImages[i].GetComponent<PartWordImage>().buttons;
                for (int j = 0; j < partWordButtons.Count; j++)
                {
                    bool isSelected = partWordButtons[j].GetComponent<PartWordButton>().selected;
                    bool isSelectedPartWordInSplitedWords = IsSelectedPartWordInSplitedWords(partWordButtons[j]);
                    if (isSelected && !isSelectedPartWordInSplitedWords)
                    {
                        ProcessOnButtonClick(partWordButtons[j]);
                        break;
                    }
                }
            }

            int k = 0;
            for (; k < partWordImages.Count; k++)
            {
                PartWordImage pwImgScript = partWordImages[k].GetComponent<PartWordImage>();
                if (!pwImgScript.isSelectedButtonByTip && pwImgScript.selectedPartWord != splitedWords[k])
                {
                    break;
                }
            }

            partWordButtons = partWordImages[k].GetComponent<PartWordImage>().buttons;
            for (int i = 0; i < partWordButtons.Count; i++)
            {
                if (partWordButtons[i].GetComponentInChildren<Text>().text == splitedWords[k])
                {
                    partWordImages[k].GetComponent<PartWordImage>().isSelectedButtonByTip = true;//Marked selected button by tip;
                    ProcessOnButtonClick(partWordButtons[i]);
                    break;
                }
            }
        } 
    }

    /// <summary>
    /// Judge if selectedButton is a part of splitedWords[0].
    /// Please make sure (when shuffling buttons)
    /// (1) There is no pair like 「选择」
    /// (2) There is no word like 「选」,「择」
    /// (3) There is no idle word in the last panel.
    /// </summary>
    /// <param name="selectedButton"></param>
    /// <returns></returns>
    bool IsSelectedPartWordInSplitedWords(GameObject selectedButton)
    {
        // True when the button's text equals the fragment at its panel index in any split whose
        // joined word is not an idle word, so the fragment belongs to a real word of the level.
        string textSelectedBtn = selectedButton.GetComponentInChildren<Text>().text;
        for (int i = 0; i < splitedRandomWords.Count; i++)
        {
            List<string> splitedTips = splitedRandomWords[i];

            string mergedWord = Common.GetMergedWord(splitedTips);

            if (wordsIdleCurrentLevel.Contains(mergedWord))
            {
                continue;                
            }

            string splitedWord = splitedTips[selectedButton.GetComponent<PartWordButton>().fatherContainer.GetComponent<PartWordImage>().index];
            if (textSelectedBtn == splitedWord)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Return the index of the first splited word not yet passed
    /// </summary>
    /// <returns></returns>
    int GetAvailableIndexOfSplitedRandomWord()
    {
        // A split counts only if its joined word is a current-level key still marked true; -1 when
        // all are found.
        List<string> splitedWords;
        StringBuilder builder;
        for (int i = 0; i < splitedRandomWords.Count; i++)
        {
            builder = new StringBuilder();
            splitedWords = splitedRandomWords[i];
            for (int j = 0; j < splitedWords.Count; j++)
            {
                builder.Append(splitedWords[j]);
            }
            string mergedWord = builder.ToString();
            if (dictWordNamesCurrentLevel.ContainsKey(mergedWord) && dictWordNamesCurrentLevel[mergedWord])
            {
                return i;
            }
        }
        return -1;
    }

    void ShowTranslationAsTip(string splitedWord)
    {
        PlayTranslationAndSentencesAnimation(splitedWord, false);
    }

    /// <summary>
    /// Continues the player's choice where possible: panels are scanned left to right, and for each
    /// the first split whose fragment equals that panel's current selection and whose word is still
    /// unfound is returned. With ab chosen in panel 0 and ab+cd unfound, that split wins. Without a
    /// match the first unfound split is used.
    /// </summary>
    int GetIndexOfSplitedRandomWord()
    {
        List<string> splittedWords;
        string partWordText, partWord;
        for (int i = 0; i < partWordImages.Count; i++)
        {
            for (int j = 0; j < splitedRandomWords.Count; j++)
            {
                splittedWords = splitedRandomWords[j];
                partWordText = splittedWords[i];
                partWord = partWordImages[i].GetComponent<PartWordImage>().selectedPartWord;
                string mergedWord = Common.GetMergedWord(splitedRandomWords[j]);
                if (!dictWordNamesCurrentLevel.ContainsKey(mergedWord))
                {
                    continue;
                }

                if (partWordText == partWord && dictWordNamesCurrentLevel[mergedWord])
                {
                    return j;
                }
            }
        }

        return GetAvailableIndexOfSplitedRandomWord();
    }

    int GetIndexOfSplitedRandomWord(string splitedWord, int containerIndex)
    {
        List<string> splittedWords;
        for (int i = 0; i < splitedRandomWords.Count; i++)
        {
            splittedWords = splitedRandomWords[i];
            if (splittedWords[containerIndex] == splitedWord)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Starts the next level in place: old panels and buttons are destroyed, the level and
    /// per-level flags advance or reset, and the layout is rebuilt and animated without the slide
    /// used on entry.
    /// </summary>
    public void OnNextClick()
    {
        DestroyPartWordButtons();
        DestroyPartWordImages();
        
        currentLevel += 1;
        isTranslationTiped = false;
        isPassTextShowing = false;
        HideUIControls();
        InitLayout();
        PlayLayoutInAnimation();
    }

    /// <summary>
    /// Closes an open tip panel first, then an open not-enough panel; only with neither open does
    /// it leave, saving score and level before destroying the layout and opening level choice.
    /// </summary>
    public void OnReturnInGamePanelClick() 
    {
        GameObject tipPanel = gameManager.gamePanel.GetComponent<Game>().tipPanel;
        GameObject tipPanelNotEnough = gameManager.gamePanel.GetComponent<Game>().tipPanelScoreNotEnough;

        if (tipPanel.GetComponent<Tip>().isShowing)
        {
            tipPanel.SetActive(false);
            tipPanel.GetComponent<Tip>().isShowing = false;
            return;
        }

        if (tipPanelNotEnough.GetComponent<TipScoreNotEnough>().isShowing) {
            tipPanelNotEnough.SetActive(false);
            tipPanelNotEnough.GetComponent<TipScoreNotEnough>().isShowing = false;
            return;
        }

        gameManager.display = "LevelChoose";
        gameManager.gamePanel.GetComponent<Game>().wordText.GetComponent<Text>().text = string.Empty;
        SaveScore();
        SaveLevel();

        DestroyPartWordButtons();
        DestroyPartWordImages();
        gameManager.ChooseLevel();
    }

    /// <summary>
    /// Closes an open tip on the level-choice panel and clears isGameEntered; otherwise clears the
    /// level buttons and returns to the welcome screen.
    /// </summary>
    public void OnReturnInLevelChoosePanelClick()
    {
        GameObject tip = gameManager.levelChoosePanel.GetComponent<LevelChoose>().tipPanel;
        if (tip.GetComponent<LevelChooseTip>().isShowing)
        {
            gameManager.levelChoosePanel.GetComponent<LevelChoose>().isGameEntered = false;
            tip.SetActive(false);
            tip.GetComponent<LevelChooseTip>().isShowing = false;
            return;
        }
        else
        {           
            ClearLevelButtons();
            gameManager.Welcome();
        }
    }

    void SaveScore() {
        PlayerPrefs.SetInt("Score", score);
    }

    void SaveLevel() 
    {        
        //Must be called at game panel;
        if (GetRemainCount() == 0 && currentLevel < maxLevel)
        {
            // When the level is cleared, progress points at the next level, if there is one.
            currentLevel++;
        }
        // Progress only moves forward: a level below the saved one writes nothing. Otherwise
        // "Level0" gets the level and "PassedWords0" the words found in the current dictionary, so
        // the found list reflects only the latest level. Saved 5 while replaying 3 writes nothing;
        // playing 5 with two words found writes level 5 and those two words.
        int savedLevel = GetSavedLevel();

        if (currentLevel < savedLevel)
        {
            return;
        }

        PlayerPrefs.SetInt("Level" + modeIndex, currentLevel);

        //Save passed Words;
        string passedWords = GetPassedWords();
        PlayerPrefs.SetString("PassedWords" + modeIndex, passedWords);
    }

    /// <summary>
    /// Joins the found words, those marked false, with single spaces in dictionary enumeration
    /// order; with none found the result is an empty string.
    /// </summary>
    string GetPassedWords()
    {
        StringBuilder builder = new StringBuilder();

        foreach (KeyValuePair<string, bool> pair in dictWordNamesCurrentLevel)
        {
            if (pair.Value)
            {
                continue;
            }
            builder.Append(pair.Key);
            builder.Append(" ");
        }

        return builder.ToString().Trim();
    }

    /// <summary>
    /// PlayerPrefs returns 0 for a missing key, so a fresh install starts at level 1.
    /// </summary>
    public override int GetSavedLevel()
    {
        int savedLevel = PlayerPrefs.GetInt("Level" + modeIndex);
        if(savedLevel == 0)
        {
            savedLevel = 1;
        }
        return savedLevel;
    }

    public void OnShareInGamePanelClick()
    {
        ShareScreenshot();
    }

    /// <summary>
    /// Reports the score through Common, fades the logo in over 0.5 s so it appears in the capture,
    /// then captures. The share runs 0.5 s later through Invoke by method name, so the string must
    /// keep matching ShareScreenshotInTime.
    /// </summary>
    void ShareScreenshot() 
    {
        Common.UmengShareScore(modeIndex, score, currentLevel);

        GameObject logoImage = gameManager.gamePanel.GetComponent<Game>().logoImage; 
        Common.ResetAlpha(logoImage, 0f);
        logoImage.SetActive(true);
        logoImage.GetComponent<Image>().DOFade(1f, 0.5f).OnComplete(()=>{
            Application.CaptureScreenshot(Common.screenshotName);
            Invoke("ShareScreenshotInTime", 0.5f);
        });
    }

    /// <summary>
    /// Hands the game manager to the NativeShare component, starts the share, and fades the logo
    /// out again.
    /// </summary>
    void ShareScreenshotInTime(){
        NativeShare nativeShare = gameManager.GetComponent<NativeShare>();
        nativeShare.gameManager = gameManager;
        nativeShare.Share();

        gameManager.gamePanel.GetComponent<Game>().logoImage.GetComponent<Image>().DOFade(0f, 0.5f);
    }
}
