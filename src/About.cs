using DG.Tweening;
using UnityEngine;

/// <summary>
/// The about panel that the help button opens; its close button and Escape hide it again.
/// </summary>
public class About : MonoBehaviour {

  public GameManager gameManager { get; set; }

  public void OnCloseClick()
  {
    // Escape goes back to the level as soon as the panel starts to close.
    gameManager.display = "Game";
    // Alpha is restored after hiding so the next show starts opaque.
    Common.PlayPanelFadeOutAnimation(gameObject)
    .OnComplete(delegate {
      gameObject.SetActive(false);
      Common.ResetPanelAlpha(this.gameObject, 1f);
    });
  }
}
