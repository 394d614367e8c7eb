/*
 * Counts the displayed score up from lastScore to score. PlayScoreAnimation tweens a private
 * counter over two seconds, and Update copies it into the Text each frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScoreText : MonoBehaviour {

  public GameManager gameManager { get; set; }

  public int lastScore { get; set; }
  public int score { get; set; }

  private int scoreUpdating = 0;

  public bool isInAnimation;

  // Use this for initialization
  void Start () {
  }
  
  // Update is called once per frame
  void Update () {
    if (!isInAnimation) {
      return;
    }
    gameObject.GetComponent<Text>().text = scoreUpdating.ToString();
    // The text is written before this check and the tween ends exactly on score, so the final
    // value is shown before updates stop.
    if (scoreUpdating == score) {
      isInAnimation = false;
    }
  }

  public void PlayScoreAnimation()
  {
    isInAnimation = true;
    scoreUpdating = lastScore;

    Tweener scoreTween = DOTween.To(()=> scoreUpdating, 
      x => {
        scoreUpdating = x;
      }, score, 2f);
    scoreTween.SetEase(Ease.InOutSine);
  }
}
