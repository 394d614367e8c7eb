/*
 * Shows a remaining count in a fixed label. PlayTextAnimation clears the text and types the label
 * in over one second with DOText, while UpdateText replaces the text at once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RestText : MonoBehaviour {

  // Use this for initialization
  void Start () {
    Common.SetFontSize(gameObject, 0.6F);
  }

  // Update is called once per frame
  void Update () {
  }

  public void PlayTextAnimation(int restCount)
  {
    GetComponent<Text>().text = string.Empty;
    string s = string.Format("剩余：{0}", restCount);
    gameObject.SetActive(true);
    gameObject.GetComponent<Text>().DOText(s, 1.0F);
  }

  public void UpdateText(int restCount)
  {
    gameObject.GetComponent<Text>().text = string.Format("剩余：{0}", restCount);
  }
}
