/*
 * Runs the confirmation panel for buying a tip. On Start it places itself at the horizontal
 * centre, two thirds up the screen, and sets its message and button labels. Both buttons fade the
 * panel out, hide it and restore its alpha; confirm also passes the request to the current mode.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Tip : MonoBehaviour {

  public GameObject confirmButton;
  public GameObject cancelButton;

  public bool isShowing;

  public GameManager gameManager { get; set; }

  // Use this for initialization
  void Start () {
    SetPosition();

    SetTextText();

    SetButtonText();
  }

  // Update is called once per frame
  void Update () {
  }

  private void SetPosition()
  {
    gameObject.transform.position = new Vector2(Screen.width / 2, 
      Screen.height * 2 / 3);
  }

  public void SetTextText()
  {
    Text text = gameObject.GetComponentInChildren<Text>();
    int tipCost = Common.GetTipCost(gameManager);
    // Mathf.Abs shows the cost as a positive number whatever sign GetTipCost returns.
    text.text = string.Format("确认花掉{0}金币获取提示吗？", Mathf.Abs(tipCost));
    Common.SetFontSize(text.gameObject, 0.25f);
  }

  private void SetButtonText()
  {
    Text confirmText = confirmButton.GetComponentInChildren<Text>();
    confirmText.text = "确定";
    Common.SetFontSize(confirmButton);

    Text cancelText = cancelButton.GetComponentInChildren<Text>();
    cancelText.text = "取消";
    Common.SetFontSize(cancelButton);
  }

  public void OnCancelClick()
  {
    Common.PlayPanelFadeOutAnimation(gameObject)
    .OnComplete(delegate {
      gameObject.SetActive(false);
      isShowing = false;
      // Alpha is restored after hiding so the panel is fully visible the next time it is shown.
      Common.ResetPanelAlpha(this.gameObject, 1f);
    });
  }

  public void OnConfirmClick()
  {
    Common.PlayPanelFadeOutAnimation(gameObject)
    .OnComplete(delegate {
      gameObject.SetActive(false);
      isShowing = false;
      Common.ResetPanelAlpha(this.gameObject, 1f);
    });

    // This runs at once, not after the fade; the cast throws if gameManager.mode does not
    // implement IEventHandler.
    IEventHandler evtHandler = (IEventHandler)gameManager.mode;
    evtHandler.OnTipConfirmClick();
  }
}
