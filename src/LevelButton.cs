/*
 * Level-select button that enters the game at the level shown in its label, unless the
 * level-choose tip panel is open, a level was already chosen, or its status is 2; status 2 opens
 * the tip panel instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public GameManager gameManager { get; set; }
    public int status { get; set; }
    public bool isInOngoingLevelButtonAnimation = false;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClick()
    {
        LevelChoose levelChoose = gameManager.levelChoosePanel.GetComponent<LevelChoose>();
        if (levelChoose.tipPanel.GetComponent<LevelChooseTip>().isShowing)
        {
            return;
        }
        if (levelChoose.isGameEntered)
        {
            return;
        }
        // The flag is set before the status check, so a status-2 click also blocks further level
        // clicks while the tip panel shows.
        gameManager.levelChoosePanel.GetComponent<LevelChoose>().isGameEntered = true;
        if (status == 2)
        {
            levelChoose.tipPanel.SetActive(true);
            levelChoose.tipPanel.GetComponent<LevelChooseTip>().isShowing = true;
            return;
        }

        Text buttonText = GetComponentInChildren<Text>();
        string sLevel = buttonText.text;
        if (sLevel == string.Empty)
        {
            return;
        }
        // The label text is the level number; a non-numeric label makes int.Parse throw.
        int level = int.Parse(sLevel);

        gameManager.EnterGame(level);
    }
}
