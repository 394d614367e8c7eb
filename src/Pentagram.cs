/*
 * Plays a one-shot flight for a star image and then destroys it. Shoot spins the object endlessly
 * and slides it sideways by xOffset over 1.2 seconds, while a DOTween sequence handles the
 * vertical path and the scale. When the sequence completes it destroys the object, so the
 * sequence's length sets the object's lifetime.
 */
using DG.Tweening;
using UnityEngine;

public class Pentagram : MonoBehaviour {

  public GameManager gameManager;

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
  }

  public void Shoot(float xOffset)
  {
    float scale = 1.5F;
    gameObject.SetActive(true);

    Sequence scaleSequence = DOTween.Sequence();
    Vector2 pos = gameObject.transform.position;
    RectTransform trans = gameObject.GetComponent<RectTransform>();

    Tweener rotation = trans.DORotate(new Vector3(0, 0, 360), 0.6f, RotateMode.LocalAxisAdd);
    rotation.SetEase(Ease.Linear);
    rotation.SetLoops(-1);

    float xDuration = 1.2F;
    Tweener xMove = trans.DOMoveX(pos.x + xOffset, xDuration);
    xMove.SetEase(Ease.Linear);

    float targetHeight = 0F;
    // Random.Range on ints returns a value in [-height, height), so yOffset lies within a fifth of
    // the screen height above or below.
    float yOffset = UnityEngine.Random.Range(-Screen.height, Screen.height) / 5F;
    if (yOffset >= 0) {
      trans.localScale = new Vector2(0, 0);
      // Rise time scales with height: on a 1000-pixel screen, a yOffset of 100 gives 0.3 * 100 /
      // 200 = 0.15 s. A yOffset of 0 takes this branch with no rise.
      float yUpDuration = 0.3F * yOffset / (Screen.height / 5);
      Tweener moveUp = trans.DOMoveY(pos.y + yOffset, yUpDuration);
      moveUp.SetEase(Ease.OutSine);
      scaleSequence.Insert(0, moveUp);

      Tweener scaleUp = trans.DOScale(scale, 0.5f);
      scaleSequence.Insert(0, scaleUp);

      // With a 0.15 s rise, the fall and shrink last 1.5 s and end 1.65 s in, after the sideways
      // move has finished.
      float yDownDuration = xDuration + 2 * yUpDuration;

      Tweener moveDown = trans.DOMoveY(targetHeight, yDownDuration);
      moveDown.SetEase(Ease.InSine);
      scaleSequence.Insert(yUpDuration, moveDown);

      Tweener scaleDown = trans.DOScale(0, yDownDuration);
      scaleSequence.Insert(yUpDuration, scaleDown);

    } else {
      trans.localScale = new Vector2(1F, 1F) * scale;
      Tweener moveDown = trans.DOMoveY(targetHeight, xDuration);
      moveDown.SetEase(Ease.OutSine);
      scaleSequence.Insert(0, moveDown);
    }

    scaleSequence.OnComplete(delegate
      { 
        Destroy(gameObject);
      });
  }
}
