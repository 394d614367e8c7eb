/*
 * Shows a panel telling the player the tip cost and that their coins are insufficient. It is
 * placed like the tip confirmation panel and has a single button that fades it out, hides it and
 * restores its alpha.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipScoreNotEnough : MonoBehaviour {

  public GameManager gameManager;

  public GameObject confirmButton;

  public bool isShowing;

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

  private void SetTextText()
  {
    Text text = gameObject.GetComponentInChildren<Text>();
    int tipCost = Common.GetTipCost(gameManager);
    // Shows the absolute tip cost, the same figure the confirmation panel displays.
    text.text = string.Format("需要{0}金币，您的金币不够。", Mathf.Abs(tipCost));
    Common.SetFontSize(text.gameObject, 0.25f);
  }

  private void SetButtonText()
  {
    // This local variable hides the confirmButton field; the label goes on the first Button found
    // among this object's children.
    Button confirmButton = gameObject.GetComponentInChildren<Button>();
    Text confirmText = confirmButton.GetComponentInChildren<Text>();
    confirmText.text = "确 定";
    Common.SetFontSize(confirmButton.gameObject);
  }

  public void OnConfirmClick()
  {
    Common.PlayPanelFadeOutAnimation(gameObject)
    .OnComplete(delegate {
      gameObject.SetActive(false);
      isShowing = false;
      Common.ResetPanelAlpha(this.gameObject, 1f);
    });
  }
}
