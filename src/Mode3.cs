/*
 * Holds the mode-3 word data, loaded once from the text resource "ProdWordsL6" into static fields
 * that every Mode3 instance shares. InitWordContainers has to come first, since words, wordNames,
 * the subsets and maxLevel return null before it. InitWordContainersCurrentLevel then lists and
 * indexes the words whose level equals currentLevel.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mode3 : Mode0 {

  private static int m_MaxLevel = 0;

  /// <summary>
  /// Each element holds one record's fields: the word at index 0, and its level as text at index 3.
  /// </summary>
  private static List<string[]> m_Words;
  private static List<string> m_WordNames;
  private static List<string> m_WordNamesCurrentLevel;
  private static Dictionary<string, bool> m_DictWordNamesCurrentLevel;

  private static List<string> m_SubsetWords1;
  private static List<string> m_SubsetWords2;
  private static List<string> m_SubsetWordsMiddle1;
  private static List<string> m_SubsetWordsMiddle2;

  public override int modeIndex
  {
    get { return 3; }
  }

  public override string degree
  {
    get { return "L6"; }
  }

  public override List<string[]> words
  {
    get { return m_Words; }
  }

  public override List<string> wordNames
  {
    get { return m_WordNames; }
  }

  public override List<string> wordNamesCurrentLevel 
  {
    get {
      if (m_WordNamesCurrentLevel == null) {
        m_WordNamesCurrentLevel = new List<string>();
      }
      return m_WordNamesCurrentLevel; 
    }
  }

  public override Dictionary<string, bool> dictWordNamesCurrentLevel 
  {
    get {
      if (m_DictWordNamesCurrentLevel == null) {
        m_DictWordNamesCurrentLevel = new Dictionary<string, bool>();
      }
      return m_DictWordNamesCurrentLevel; 
    }
  }

  public override List<string> subsetWords1
  {
    get { return m_SubsetWords1; }
  }
  public override List<string> subsetWords2
  {
    get { return m_SubsetWords2; }
  }

  public override List<string> subsetWordsMiddle1
  {
    get { return m_SubsetWordsMiddle1; }
  }

  public override List<string> subsetWordsMiddle2
  {
    get { return m_SubsetWordsMiddle2; }
  }

  public override int maxLevel
  {
    get {
      if (m_MaxLevel == 0) {
        m_MaxLevel = Common.GetMaxLevel(words);
      }
      return m_MaxLevel;
    }
  }

  public override void InitWordContainers()
  {
    // init once
    if (m_Words != null) {
      // Returning early keeps the shared static lists from being filled twice.
      return; 
    }

    m_Words = new List<string[]>();
    m_WordNames = new List<string>();
    m_SubsetWords1 = new List<string>();
    m_SubsetWords2 = new List<string>();
    m_SubsetWordsMiddle1 = new List<string>();
    m_SubsetWordsMiddle2 = new List<string>();

    // Resources.Load returns null for a missing asset, so the cast followed by .text would then
    // throw a NullReferenceException.
    string wordsTxt = ((TextAsset)Resources.Load("ProdWords" + degree)).text;
    string[] wordsWithInfo = wordsTxt.Split(new char[]{'#'});
    foreach (string wordsLine in wordsWithInfo) {
      string[] lineArr = wordsLine.Split(new char[]{'|'});
      m_Words.Add(lineArr);
    }

    // Word length picks the buckets. subsetWords1 and subsetWords2 take words shorter and longer
    // than the threshold, and subsetWordsMiddle1 takes exact matches only. subsetWordsMiddle2
    // takes words one letter longer than the threshold, so it is a subset of subsetWords2.
    for (int i = 0; i < m_Words.Count; i++) {
      string word = m_Words[i][0];
      m_WordNames.Add(word);
      if (word.Length < Common.wordLengthToSeperateWordSet) {
        m_SubsetWords1.Add(word);
      }
      if (word.Length == Common.wordLengthToSeperateWordSet) {
        m_SubsetWordsMiddle1.Add(word);
      }
      if (word.Length > Common.wordLengthToSeperateWordSet) {
        m_SubsetWords2.Add(word);
      }
      if (word.Length == Common.wordLengthToSeperateWordSet + 1) {
        m_SubsetWordsMiddle2.Add(word);
      }
    }
  }

  public override void InitWordContainersCurrentLevel()
  {
    wordNamesCurrentLevel.Clear();
    dictWordNamesCurrentLevel.Clear();

    // Both current-level containers receive the same words in file order. The dictionary gives
    // fast membership checks, and a word repeated within one level throws on Add.
    for (int i = 0; i < words.Count; i++) {
      string word = words[i][0];
      int lvl = int.Parse(words[i][3]);
      if (lvl == currentLevel) {
        m_WordNamesCurrentLevel.Add(word);
        m_DictWordNamesCurrentLevel.Add(word, true);
      }
    }
  }

}
