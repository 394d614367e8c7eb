/*
 * A popup on the level-choose screen that tells the player a level is still locked. On Start it
 * places itself at the horizontal centre and two thirds up the screen, then sets its message and
 * button labels. Its confirm button fades it out, clears LevelChoose.isGameEntered, hides it and
 * restores its alpha for the next showing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelChooseTip : MonoBehaviour
{
    /// <summary>
    /// Assigned by LevelChoose.InitLevelChoosePanel, and OnConfirmClick needs it set before it
    /// runs.
    /// </summary>
    public GameManager gameManager { get; set; }

    public bool isShowing;

    private void Start()
    {
        SetPosition();
        SetTextText();
        SetButtonText();
    }

    private void Update()
    {

    }

    /// <summary>
    /// Screen coordinates count y from the bottom, so Screen.height·2/3 places the popup in the
    /// upper third.
    /// </summary>
    private void SetPosition()
    {
        //设置为下面，避免下面小方块被menu panel覆盖
        this.gameObject.transform.position = new Vector2(Screen.width / 2, Screen.height * 2 / 3);
    }

    private void SetTextText()
    {
        Text text = this.gameObject.GetComponentInChildren<Text>();
        text.text = "关卡未解锁，请完成前面的关卡来解锁。";
        Common.SetFontSize(text.gameObject, 0.25f);
    }

    private void SetButtonText()
    {
        Button button = this.gameObject.GetComponentInChildren<Button>();
        Text buttonText = button.GetComponentInChildren<Text>();
        buttonText.text = "确 定";
        Common.SetFontSize(button.gameObject);
    }

    public void OnConfirmClick()
    {
        Common.PlayPanelFadeOutAnimation(gameObject).OnComplete(() =>
        {
            //先反注册关卡选择界面
            this.gameManager.levelChoosePanel.GetComponent<LevelChoose>().isGameEntered = false;

            //设置提示框为false
            this.gameObject.SetActive(false);
            isShowing = false;

            // Alpha goes back to 1 after hiding, so the next time the popup is shown it is not
            // still transparent from the fade.
            Common.ResetPanelAlpha(this.gameObject, 1);
        });
    }
}
