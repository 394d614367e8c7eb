/*
 * Holds the in-game panel's UI references and plays its entry animations, sliding headers down
 * from above the screen and sliding operation buttons in from the right. Button clicks are
 * forwarded to the current GameManager.mode through IEventHandler, so that mode must implement the
 * interface. The About click hands control to the about panel by setting GameManager.display.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Game : MonoBehaviour
{
    public GameManager gameManager { get; set; }

    public GameObject levelText;
    public GameObject returnButton;
    public GameObject coinImage;
    public GameObject scoreText;
    public GameObject remainText;
    public GameObject tipButton;
    public GameObject freeButton;
    public GameObject shareButton;
    public GameObject wordText;
    public GameObject letterText;
    public GameObject pentagramImage;
    public GameObject passText;
    public GameObject nextButton;
    public GameObject logoImage;
    public GameObject tipPanelScoreNotEnough;
    public GameObject tipPanel;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Builds a new array on each read.
    /// </summary>
    public GameObject[] uIControls
    {
        get
        {
            return new GameObject[] { levelText, returnButton, coinImage, scoreText, remainText, tipButton, freeButton, shareButton, wordText, passText, nextButton, tipPanelScoreNotEnough, tipPanel };
        }
    }

    /// <summary>
    /// ScoreText receives the GameManager before the header becomes visible. Each header is pushed
    /// up by one screen height and then tweened back to its original y; with y 1800 on a 1920-pixel
    /// screen, it starts at 3720 and slides down to 1800.
    /// </summary>
    public void PlayHeadersInAnimation()
    {
        logoImage.SetActive(false);
        scoreText.GetComponent<ScoreText>().gameManager = this.gameManager;

        GameObject[] gameObjects = { returnButton, levelText, coinImage, scoreText };
        for (int i = 0; i < gameObjects.Length; i++)
        {
            gameObjects[i].SetActive(true);
            Vector2 position = gameObjects[i].transform.position;
            gameObjects[i].transform.position = new Vector2(position.x, Screen.height + position.y);
            gameObjects[i].GetComponent<RectTransform>().DOMoveY(position.y, Common.durationGameControlsInAnimation);
        }
    }

    public void PlayCoinAnimation()
    {
        // Adds 360 degrees about the local Y axis each cycle; a loop count of -1 repeats forever.
        coinImage.GetComponent<RectTransform>().DORotate(new Vector3(0, 360, 0), Common.durationGameControlsInAnimation, RotateMode.LocalAxisAdd).SetLoops(-1);
    }

    public void PlayOperationButtonsInAnimation()
    {
        GameObject[] gameObjects = { tipButton, freeButton, shareButton };
        gameObjects[0].GetComponentInChildren<Text>().text = "提 示";
        gameObjects[1].GetComponentInChildren<Text>().text = "帮 助";
        gameObjects[2].GetComponentInChildren<Text>().text = "分 享";
        for (int i = 0; i < gameObjects.Length; i++)
        {
            GameObject button = gameObjects[i];
            button.SetActive(true);
            // Font size is set before the move, so the label is already at half the button height
            // when it slides in.
            Common.SetFontSize(button, 0.5f);
            Vector2 position = button.transform.position;
            float width = button.GetComponent<RectTransform>().rect.width;
            // Starts each button half its width past the right screen edge, then tweens x back to
            // its original position.
            button.transform.position = new Vector2(Screen.width + width / 2, position.y);
            button.GetComponent<RectTransform>().DOMoveX(position.x, Common.durationGameControlsInAnimation);
        }
    }

    public void OnTipClick()
    {
        // The `as` cast yields null when the mode does not implement IEventHandler, and the next
        // call would then throw.
        IEventHandler eventHandler = gameManager.mode as IEventHandler;
        eventHandler.OnTipClick();
    }

    public void OnNextClick()
    {
        IEventHandler eventHandler = gameManager.mode as IEventHandler;
        eventHandler.OnNextClick();
    }

    public void OnReturnClick()
    {
        IEventHandler eventHandler = gameManager.mode as IEventHandler;
        eventHandler.OnReturnInGamePanelClick();
    }

    public void OnShareClick()
    {
        IEventHandler eventHandler = gameManager.mode as IEventHandler;
        eventHandler.OnShareInGamePanelClick();
    }

    public void OnAboutClick()
    {
        gameManager.aboutPanel.GetComponent<About>().gameManager = this.gameManager;
        // Switching display to "About" makes GameManager.Update route Escape to
        // About.OnCloseClick.
        gameManager.display = "About";
        gameManager.aboutPanel.SetActive(true);
    }

}
