using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the piece buttons of one word image and which one is currently selected.
/// </summary>
public class PartWordImage : MonoBehaviour {

  public GameObject selectedButton;
  public string selectedPartWord;
  public bool isSelectedButtonByTip;
  public int index;

  public List<GameObject> buttons = new List<GameObject>();

  // Use this for initialization
  void Start () {
  }
  
  // Update is called once per frame
  void Update () {
  }
}
