/*
 * Builds the game's object tree through Make and its helpers. Each call creates a named object,
 * parents it, places it by a local offset and size, and adds scripts. The result is stored in the
 * field of the script that refers to it, and Button clicks are wired straight to script methods.
 * Creation order is hierarchy order, and the player's searches treat later siblings as drawn on
 * top. The dialogs, the about panel and the prefab holder start inactive, so the player's find,
 * click and print skip them until they are shown.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that the game's Unity scene held: their scripts, the fields the
/// inspector set and the buttons' wiring, laid out as rects on the 1080 × 1920 screen. Art is
/// left blank.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Welcome, LevelChoose, Game, the dialog scripts and About are fetched with GetComponent right
    /// after Make adds them, so their fields can be set, and their methods handed to button
    /// listeners, on the same instance.
    /// </summary>
    public static GameManager BuildGame()
    {
        // Made with the bare constructor rather than Make, so it has no parent, position or size;
        // it only carries scripts, with NativeShare and UmengManager on the same object as
        // GameManager.
        GameObject managerObject = new GameObject("GameManager");
        GameManager gameManager = managerObject.AddComponent<GameManager>();
        managerObject.AddComponent<NativeShare>();
        managerObject.AddComponent<UmengManager>();

        // Centred on the screen and as large as it, so a child's local (0, 0) is the screen middle
        // and y grows upward. With a 1080 × 1920 screen, mode1Button at local (0, -200) sits at
        // (540, 760), and its 600 × 150 rect spans x 240 to 840 and y 685 to 835, so "click 540
        // 760" hits it.
        GameObject canvas = Make("Canvas", null, Screen.width / 2, Screen.height / 2, Screen.width, Screen.height);

        gameManager.studioLogoImage = Make("studioLogoImage", canvas, 0, 0, Screen.width, Screen.height, typeof(Image));
        // A child of the logo image, so hiding the logo image also takes this background out of
        // the player's searches and printout.
        gameManager.studioLogoBackgroundImage = Make("studioLogoBackgroundImage", gameManager.studioLogoImage, 0, 0, Screen.width, Screen.height, typeof(Image));

        // The welcome panel holds exactly the four mode buttons, in mode order.
        gameManager.welcomePanel = Make("welcomePanel", canvas, 0, 0, Screen.width, Screen.height, typeof(Image), typeof(Welcome));
        Welcome welcome = gameManager.welcomePanel.GetComponent<Welcome>();
        // The five letter images below are children of this logo, each 150 wide and set 160 apart
        // from x = -320 to 320, which leaves a gap of 10 between neighbours.
        welcome.logoImage = Make("logoImage", gameManager.welcomePanel, 0, 500, 900, 500, typeof(Image));
        welcome.ying = Make("ying", welcome.logoImage, -320, 50, 150, 150, typeof(Image));
        welcome.yu = Make("yu", welcome.logoImage, -160, 50, 150, 150, typeof(Image));
        welcome.xiao1 = Make("xiao1", welcome.logoImage, 0, 50, 150, 150, typeof(Image));
        welcome.xiao2 = Make("xiao2", welcome.logoImage, 160, 50, 150, 150, typeof(Image));
        welcome.le = Make("le", welcome.logoImage, 320, 50, 150, 150, typeof(Image));
        welcome.dog = Make("dog", welcome.logoImage, 0, -150, 200, 200, typeof(Image));
        // The labels are empty, so these buttons are found by object name, as in "click
        // mode0Button", or by point. They stand 200 apart and are 150 tall, which leaves 50
        // between them.
        gameManager.mode0Button = MakeButton("mode0Button", gameManager.welcomePanel, 0, 0, 600, 150, string.Empty, gameManager.OnMode0ButtonClick);
        gameManager.mode1Button = MakeButton("mode1Button", gameManager.welcomePanel, 0, -200, 600, 150, string.Empty, gameManager.OnMode1ButtonClick);
        gameManager.mode2Button = MakeButton("mode2Button", gameManager.welcomePanel, 0, -400, 600, 150, string.Empty, gameManager.OnMode2ButtonClick);
        gameManager.mode3Button = MakeButton("mode3Button", gameManager.welcomePanel, 0, -600, 600, 150, string.Empty, gameManager.OnMode3ButtonClick);

        gameManager.levelChoosePanel = Make("levelChoosePanel", canvas, 0, 0, Screen.width, Screen.height, typeof(Image), typeof(LevelChoose));
        LevelChoose levelChoose = gameManager.levelChoosePanel.GetComponent<LevelChoose>();
        levelChoose.headerText = MakeText("headerText", gameManager.levelChoosePanel, 0, 820, 800, 120);
        levelChoose.returnButton = MakeButton("returnButton", gameManager.levelChoosePanel, -440, 820, 150, 120, string.Empty, levelChoose.OnReturnClick);
        // The scroll view is a field of GameManager, while the image inside it belongs to
        // LevelChoose.
        gameManager.levelChooseScrollView = MakeScrollView("levelChooseScrollView", gameManager.levelChoosePanel, 0, 0, 1000, 1500);
        levelChoose.levelChooseImage = Make("levelChooseImage", gameManager.levelChooseScrollView, 0, 0, 1000, 1500, typeof(Image));
        levelChoose.messageText = MakeText("messageText", gameManager.levelChoosePanel, 0, -850, 1000, 100);
        levelChoose.tipPanel = MakeDialog("tipPanel", gameManager.levelChoosePanel, typeof(LevelChooseTip));
        // This confirm button is kept in no field; it is the dialog's second child, after the
        // message Text that MakeDialog adds.
        MakeButton("confirmButton", levelChoose.tipPanel, 0, -120, 300, 120, string.Empty, levelChoose.tipPanel.GetComponent<LevelChooseTip>().OnConfirmClick);

        // The game panel stands after the level-choose panel, which stays open under it during a
        // level, so that it is drawn on top.
        gameManager.gamePanel = Make("gamePanel", canvas, 0, 0, Screen.width, Screen.height, typeof(Image), typeof(Game));
        Game game = gameManager.gamePanel.GetComponent<Game>();
        // At x = -470 with width 120, the button spans -530 to -410, just inside the panel's 540
        // half-width.
        game.returnButton = MakeButton("returnButton", gameManager.gamePanel, -470, 860, 120, 100, string.Empty, game.OnReturnClick);
        game.levelText = MakeText("levelText", gameManager.gamePanel, -280, 860, 300, 100);
        game.coinImage = Make("coinImage", gameManager.gamePanel, 150, 860, 80, 80, typeof(Image));
        game.scoreText = MakeText("scoreText", gameManager.gamePanel, 320, 860, 240, 100, typeof(ScoreText));
        game.wordText = MakeText("wordText", gameManager.gamePanel, 0, 720, 800, 120);
        game.logoImage = Make("logoImage", gameManager.gamePanel, 0, 560, 400, 150, typeof(Image));
        // Made empty; nothing in this method adds children to it.
        gameManager.rootWordPanel = Make("rootWordPanel", gameManager.gamePanel, 0, 100, 1000, 1100, typeof(Image));
        game.remainText = MakeText("remainText", gameManager.gamePanel, 0, -470, 400, 80, typeof(RestText));
        gameManager.translationPanel = Make("translationPanel", gameManager.gamePanel, 0, -650, 1000, 260, typeof(Image));
        // The scroll view fills the translation panel exactly. The title text spans y 60 to 120
        // and the translation text spans y -120 to 60, so the two meet without overlapping.
        gameManager.translationScrollView = MakeScrollView("translationScrollView", gameManager.translationPanel, 0, 0, 1000, 260);
        gameManager.translationTitleText = MakeText("translationTitleText", gameManager.translationScrollView, 0, 90, 960, 60);
        gameManager.translationText = MakeText("translationText", gameManager.translationScrollView, 0, -30, 960, 180);
        game.tipButton = MakeButton("tipButton", gameManager.gamePanel, -350, -860, 300, 120, string.Empty, game.OnTipClick);
        game.freeButton = MakeButton("freeButton", gameManager.gamePanel, 0, -860, 300, 120, string.Empty, game.OnAboutClick);
        game.shareButton = MakeButton("shareButton", gameManager.gamePanel, 350, -860, 300, 120, string.Empty, game.OnShareClick);
        game.passText = MakeText("passText", gameManager.gamePanel, 0, 300, 600, 150);
        game.nextButton = MakeButton("nextButton", gameManager.gamePanel, 0, 0, 400, 150, string.Empty, game.OnNextClick);
        // The letter text and the pentagram image both sit at the panel centre and are switched
        // off at once, so they stay out of the player's searches and printout until something
        // activates them.
        game.letterText = MakeText("letterText", gameManager.gamePanel, 0, 0, 60, 60, typeof(Pentagram));
        game.letterText.SetActive(false);
        game.pentagramImage = Make("pentagramImage", gameManager.gamePanel, 0, 0, 60, 60, typeof(Image), typeof(Pentagram));
        game.pentagramImage.SetActive(false);
        game.tipPanelScoreNotEnough = MakeDialog("tipPanelScoreNotEnough", gameManager.gamePanel, typeof(TipScoreNotEnough));
        TipScoreNotEnough notEnough = game.tipPanelScoreNotEnough.GetComponent<TipScoreNotEnough>();
        notEnough.confirmButton = MakeButton("confirmButton", game.tipPanelScoreNotEnough, 0, -120, 300, 120, string.Empty, notEnough.OnConfirmClick);
        // Several dialogs have a child named confirmButton. Each dialog starts hidden and the
        // player's search skips inactive objects, so "click confirmButton" reaches the one in the
        // open dialog, or the later one in hierarchy order if more than one is open.
        game.tipPanel = MakeDialog("tipPanel", gameManager.gamePanel, typeof(Tip));
        Tip tip = game.tipPanel.GetComponent<Tip>();
        // At ±180 with width 300, the two buttons span -330 to -30 and 30 to 330, so 60 separates
        // them.
        tip.confirmButton = MakeButton("confirmButton", game.tipPanel, -180, -120, 300, 120, string.Empty, tip.OnConfirmClick);
        tip.cancelButton = MakeButton("cancelButton", game.tipPanel, 180, -120, 300, 120, string.Empty, tip.OnCancelClick);

        // Made after the game panel, so it is drawn over it; at 1000 × 1400 it leaves a margin of
        // screen around it.
        gameManager.aboutPanel = Make("aboutPanel", canvas, 0, 0, 1000, 1400, typeof(Image), typeof(About));
        MakeText("aboutText", gameManager.aboutPanel, 0, 100, 900, 1000).GetComponent<Text>().text = "每列选一个片段，拼回完整的单词。";
        // Once the panel is open, this button can be clicked by its label: "click" joins the words
        // back with spaces, and the search matches the child Text but returns the button itself.
        MakeButton("closeButton", gameManager.aboutPanel, 0, -600, 300, 120, "关 闭", gameManager.aboutPanel.GetComponent<About>().OnCloseClick);
        gameManager.aboutPanel.SetActive(false);

        // Prefab assets are outside the scene: they are kept under an inactive holder.
        GameObject prefabs = Make("Prefabs", null, 0, 0, Screen.width, Screen.height);
        prefabs.SetActive(false);
        // Made with no listener because the LevelButton script must be added first; its OnClick is
        // then wired to the button's onClick.
        gameManager.levelButton = MakeButton("levelButton", prefabs, 0, 0, 100, 100, string.Empty, null);
        LevelButton levelButton = gameManager.levelButton.AddComponent<LevelButton>();
        gameManager.levelButton.GetComponent<Button>().onClick.AddListener(levelButton.OnClick);
        gameManager.partWordImage = Make("partWordImage", prefabs, 0, 0, 100, 100, typeof(Image), typeof(PartWordImage));
        // This prefab gets PartWordButton, but no click listener is wired here.
        gameManager.partWordButton = MakeButton("partWordButton", prefabs, 0, 0, 100, 100, string.Empty, null);
        gameManager.partWordButton.AddComponent<PartWordButton>();
        gameManager.newScoreText = MakeText("newScoreText", prefabs, 0, 0, 200, 80);
        return gameManager;
    }

    /// <summary>
    /// Example.cs's own scene: one object holding Example.
    /// </summary>
    public static void BuildExample()
    {
        // Nothing else is built: there is no canvas and no GameManager, only the Example script on
        // a root object.
        new GameObject("Example").AddComponent<Example>();
    }

    /// <summary>
    /// Shared by every builder here. A null parent makes a root, and the offset is set after
    /// SetParent, so x and y are relative to the parent's position, or are screen coordinates for a
    /// root.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x, float y, float width, float height, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        // The player's point search reads this sizeDelta as a rect centred on the object's
        // position.
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        foreach (Type component in components)
        {
            // Scripts are added in the order given.
            go.AddComponent(component);
        }
        return go;
    }

    static GameObject MakeText(string name, GameObject parent, float x, float y, float width, float height, params Type[] components)
    {
        // Prepend puts Text ahead of the other scripts, so it is already on the object when they
        // are added.
        return Make(name, parent, x, y, width, height, components.Prepend(typeof(Text)).ToArray());
    }

    // Each button has an Image and a child Text.
    static GameObject MakeButton(string name, GameObject parent, float x, float y, float width, float height, string label, UnityAction onClick)
    {
        GameObject go = Make(name, parent, x, y, width, height, typeof(Image), typeof(Button));
        // The label is a child named Text that covers the whole button; an empty label leaves it
        // blank.
        MakeText("Text", go, 0, 0, width, height).GetComponent<Text>().text = label;
        // A null onClick wires nothing, for callers that add the listener after adding a script.
        if (onClick != null)
        {
            go.GetComponent<Button>().onClick.AddListener(onClick);
        }
        return go;
    }

    static GameObject MakeScrollView(string name, GameObject parent, float x, float y, float width, float height)
    {
        GameObject go = Make(name, parent, x, y, width, height, typeof(Image), typeof(ScrollRect));
        // The vertical scrollbar sits against the right edge: for a 1000-wide view it is placed at
        // x = 490 and spans 480 to 500. No horizontal scrollbar is made.
        go.GetComponent<ScrollRect>().verticalScrollbar = Make("scrollbar", go, width / 2 - 10, 0, 20, height, typeof(Scrollbar)).GetComponent<Scrollbar>();
        return go;
    }

    // A dialog starts hidden; its message Text comes before its buttons.
    static GameObject MakeDialog(string name, GameObject parent, Type script)
    {
        // Every dialog is 800 × 400 at its parent's centre. The message Text spans y -40 to 160,
        // and buttons that callers place at y -120 with height 120 span -180 to -60, inside the
        // dialog's -200 to 200.
        GameObject go = Make(name, parent, 0, 0, 800, 400, typeof(Image), script);
        MakeText("Text", go, 0, 60, 700, 200);
        // Deactivated only after its script and Text are added.
        go.SetActive(false);
        return go;
    }
}
