/*
 * Makes the buttons of one PartWordImage act like a radio group. Selecting a button resets every
 * button in the parent's list to the normal sprite and text colour, then highlights this one and
 * records its text and itself on the parent. Tapping an already selected button clears that
 * record.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PartWordButton : MonoBehaviour {

  /*
   * Public Fields
   */
  public GameObject fatherContainer;

  public bool selected = false;
  public bool isInDrag = false;

  public GameManager gameManager;

  /*
   * Private Fields
   */
  private Color textColor;

  // Use this for initialization
  void Start () {
    SetTextFontSize();

    // This is read in Start, before any selection turns the text white, so it holds the unselected
    // colour that SwitchSelect restores.
    textColor = gameObject.GetComponentInChildren<Text>().color;
  }
  
  // Update is called once per frame
  void Update () {
  }

  private void SetTextFontSize()
  {
    Common.SetFontSize(gameObject);
  }

  public void SwitchSelect()
  {
    if (!selected) {
      List<GameObject> buttons = fatherContainer.GetComponent<PartWordImage>().buttons;
      // Resetting every listed button, this one included, before selecting leaves only this button
      // selected; each button gets this button's saved colour.
      for (int i = 0; i < buttons.Count; i++) {
        buttons[i].GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("bg_partwordbutton");
        buttons[i].GetComponent<PartWordButton>().selected = false;
        buttons[i].GetComponentInChildren<Text>().color = textColor;
      }
      selected = true;
      gameObject.GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("bg_selectedpartwordbutton");

      string selectedPartWord = gameObject.GetComponentInChildren<Text>().text;
      fatherContainer.GetComponent<PartWordImage>().selectedPartWord = selectedPartWord;
      fatherContainer.GetComponent<PartWordImage>().selectedButton = gameObject;

      gameObject.GetComponentInChildren<Text>().color = Color.white;

    } else {
      gameObject.GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("bg_partwordbutton");
      // An empty string and null tell the parent that nothing is selected.
      fatherContainer.GetComponent<PartWordImage>().selectedPartWord = string.Empty;
      fatherContainer.GetComponent<PartWordImage>().selectedButton = null;
      gameObject.GetComponentInChildren<Text>().color = textColor;

      selected = false;
    }
  }
}
