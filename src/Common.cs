/*
 * Static helpers shared by the game: tuning constants, word-fragment generation, UI fading and
 * sizing, and analytics calls. The word helpers fit together. GetPanelCount maps the longest word
 * to 2 or 3 panels. GetIdleWords makes extra words by deleting one letter from a listed word.
 * GetSplitedWordsFor2Panels and GetSplitedWordsFor3Panels cut each level word and idle word into
 * that many fragments. The RandomMergedWord checks report whether fragments taken from different
 * words join into a word of a given list. The alpha helpers set transparency at once, while the
 * DOTween helpers animate it.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine.UI;
using System;

public class Common : MonoBehaviour
{
    /// <summary>
    /// Seconds the studio logo background takes to fade before the welcome screen is shown.
    /// </summary>
    public static float studioLogoDuration = 2.0f;
    public static int currentDegree = 0;
    /// <summary>
    /// Length threshold: the longest word reaching it switches to 3 panels, and it also raises the
    /// minimum fragment length from 1 to 2 letters in GetRandomIndicesToSplitWord.
    /// </summary>
    public static int wordLengthToSeperateWordSet = 6;
    /// <summary>
    /// Upper bound on the cut positions and fragment lengths checked in
    /// GetRandomIndicesToSplitWord.
    /// </summary>
    public static int maxWordLengthInButton = 5;
    public static int levelButtonCountByRow = 5;
    public static int currentLevel = 1;
    public static float durationPanelFade = 0.7f;
    public static float durationUnitTranslationAnimation = 0.02f;
    public static float durationButtonMove = 1.0f;
    public static float wordTransparent = 0.6f;
    public static float durationGameControlsInAnimation = 1.0f;
    /// <summary>
    /// Score written to PlayerPrefs on the first launch.
    /// </summary>
    public static int originalScore = 1000;
    public static string screenshotName = "screenshot.png";

    /// <summary>
    /// Returns 2 when the longest word is shorter than wordLengthToSeperateWordSet, otherwise 3; a
    /// maximum length of 5 gives 2 panels, 6 gives 3.
    /// </summary>
    public static int GetPanelCount(int maxLengthByLevel)
    {
        int panelCount;
        if (maxLengthByLevel < wordLengthToSeperateWordSet)
        {
            panelCount = 2;
        }
        else
        {
            panelCount = 3;
        }

        return panelCount;
    }

    /// <summary>
    /// Scans every word and keeps the largest length; an empty list returns 0.
    /// </summary>
    public static int GetMaxWordLength(List<string> words)
    {
        int max = 0;
        foreach (string word in words)
        {
            if (word.Length > max)
            {
                max = word.Length;
            }
        }
        return max;
    }

    /// <summary>
    /// Reads column 3 of each row as the level number and returns the highest; an empty list
    /// returns 0 and a non-numeric cell makes int.Parse throw.
    /// </summary>
    public static int GetMaxLevel(List<string[]> words)
    {
        int max = 0;
        for (int index = 0; index < words.Count; index++)
        {
            int level = int.Parse(words[index][3]);
            if (level > max)
            {
                max = level;
            }
        }
        return max;
    }

    /// <summary>
    /// Builds a random permutation of 0..max inclusive by rejection sampling: draws from
    /// Random.Range, whose integer upper bound is exclusive (hence max + 1), and discards repeats
    /// until max + 1 distinct values are collected; max 2 can yield 2,0,1.
    /// </summary>
    public static List<int> GenerateRandomSequence(int max)
    {
        List<int> numbers = new List<int>();
        while (numbers.Count < max + 1)
        {
            int random = UnityEngine.Random.Range(0, max + 1);
            if (numbers.Contains(random))
            {
                continue;
            }
            numbers.Add(random);
        }

        return numbers;
    }

    /// <summary>
    /// Returns count distinct values drawn from 0..max inclusive, rejecting repeats; count must not
    /// exceed max + 1, or the loop can never collect enough values.
    /// </summary>
    public static List<int> GenerateRandomSequence(int count, int max)
    {
        List<int> numbers = new List<int>();
        while (numbers.Count < count)
        {
            int random = UnityEngine.Random.Range(0, max + 1);
            if (numbers.Contains(random))
            {
                continue;
            }
            numbers.Add(random);
        }

        return numbers;
    }

    /// <summary>
    /// Returns 0..max in ascending order, i.e. max + 1 entries; a negative max gives an empty list.
    /// </summary>
    public static List<int> GetOrderSequence(int max)
    {
        List<int> numbers = new List<int>();
        for (int i = 0; i <= max; i++)
        {
            numbers.Add(i);
        }

        return numbers;
    }

    /// <summary>
    /// Returns five distinct random values from 0..max inclusive; max must be at least 4 so that
    /// five distinct values exist.
    /// </summary>
    public static List<int> GenerateRandomNumbers(int max)
    {
        List<int> numbers = new List<int>();
        while (numbers.Count < 5)
        {
            int random = UnityEngine.Random.Range(0, max + 1);
            if (numbers.Contains(random))
            {
                continue;
            }
            numbers.Add(random);
        }

        return numbers;
    }


    /// <summary>
    /// Levels below 100 get one idle word, all higher levels get two.
    /// </summary>
    public static int GetIdleWordCountByLevel(int level)
    {
        int count = 0;
        if (level < 100)
        {
            count = 1;
        }
        else
        {
            count = 2;
        }


        return count;
    }

    /// <summary>
    /// Returns one cut index for 2 panels, two for 3 panels, and null for any other count.
    /// </summary>
    public static int[] GetMaxIndexToSplitWord(int panelCount)
    {
        switch (panelCount)
        {
            case 2:
                return new int[] { 1 };
            case 3:
                return new int[] { 1, 3 };
            default:
                return null;
        }
    }

    /// <summary>
    /// Cuts each level word and idle word once at a random point. Random.Range excludes its upper
    /// bound, so index lies in 0..Length-2 and both halves are non-empty for words of two or more
    /// letters; for "apple" an index of 2 gives "app" and "le". The subset parameters are not read.
    /// </summary>
    public static List<List<string>> GetSplitedWordsFor2Panels(List<string> wordsByLevel, List<string> wordsIdle, List<string> subsetWordsMiddle, List<string> subsetWords)
    {
        List<string> wordsTotal = new List<string>();
        wordsTotal.AddRange(wordsByLevel);
        wordsTotal.AddRange(wordsIdle);

        List<List<string>> resultList = new List<List<string>>();
        for (int i = 0; i < wordsTotal.Count; i++)
        {
            List<string> elementList = new List<string>();
            string word = wordsTotal[i];
            int index = UnityEngine.Random.Range(0, word.Length - 1);
            elementList.Add(word.Substring(0, index + 1));
            elementList.Add(word.Substring(index + 1));
            resultList.Add(elementList);
        }

        return resultList;
    }

    /// <summary>
    /// Tries every ordered pair of different entries, joining the first fragment of one with the
    /// second fragment of another. A join that forms a level word is ignored; a join found in
    /// subsetWords returns true. With "hat" cut as "h"+"at" and "cup" cut as "c"+"up", "c"+"at"
    /// gives "cat", which returns true if "cat" is in subsetWords.
    /// </summary>
    public static bool RandomMergedWordFor2PanelsExsits(List<string> wordsByLevel, List<List<string>> list, List<string> subsetWords)
    {
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = 0; j < list.Count; j++)
            {
                if (j == i)
                {
                    continue;
                }
                StringBuilder sb = new StringBuilder(list[i][0]);
                sb.Append(list[j][1]);
                string word = sb.ToString();
                if (wordsByLevel.Contains(word))
                {
                    continue;
                }

                if (subsetWords.Contains(word))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Cuts each word at two sorted random indices into first, middle and last fragments. For
    /// "teacher" with indices 1 and 4, the fragments are "te" (0..1), "ach" (2..4) and "er" (5..6).
    /// </summary>
    public static List<List<string>> GetSplitedWordsFor3Panels(List<string> wordsByLevel, List<string> wordsIdle, List<string> subsetWordsMiddle, List<string> subsetWords)
    {
        List<string> wordsTotal = new List<string>();
        wordsTotal.AddRange(wordsByLevel);
        wordsTotal.AddRange(wordsIdle);

        List<List<string>> resultList = new List<List<string>>();
        for (int i = 0; i < wordsTotal.Count; i++)
        {
            List<string> elementList;
            string word = wordsTotal[i];
            List<int> indices = GetRandomIndicesToSplitWord(word.Length);
            indices.Sort();
            int index0 = indices[0];
            int index1 = indices[1];
            elementList = new List<string>();
            elementList.Add(word.Substring(0, index0 + 1));
            elementList.Add(word.Substring(index0 + 1, index1 - index0));
            elementList.Add(word.Substring(index1 + 1, word.Length - 1 - index1));
            resultList.Add(elementList);
        }

        return resultList;
    }

    /// <summary>
    /// Tries every triple of entries, taking the first, middle and last fragments from entries i, j
    /// and k. Only the triple where all three are the same entry is skipped. As in the 2-panel
    /// check, joins equal to a level word are ignored, and the first join found in subsetWords
    /// returns true.
    /// </summary>
    public static bool RandomMergedWordFor3PanelsExsits(List<string> wordsByLevel, List<List<string>> list, List<string> subsetWords)
    {
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = 0; j < list.Count; j++)
            {
                for (int k = 0; k < list.Count; k++)
                {
                    if (k == j && k == i)
                    {
                        continue;
                    }
                    StringBuilder sb = new StringBuilder(list[i][0]);
                    sb.Append(list[j][1]);
                    sb.Append(list[k][2]);
                    string word = sb.ToString();
                    if (wordsByLevel.Contains(word))
                    {
                        continue;
                    }

                    if (subsetWords.Contains(word))
                    {
                        return true;
                    }

                }
            }
        }
        return false;
    }

    /// <summary>
    /// Concatenates the fragments in list order; an empty list gives an empty string.
    /// </summary>
    public static string GetMergedWord(List<string> splitedWord)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < splitedWord.Count; i++)
        {
            sb.Append(splitedWord[i]);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Builds idleWordCount words by picking a random word from currentSubsetWordsMiddle and
    /// deleting one random character. A candidate already in wordsTotal is rejected and drawing
    /// continues. For example, "plant" with index 1 removed becomes "pant", which is kept only if
    /// wordsTotal lacks it.
    /// </summary>
    public static List<string> GetIdleWords(int idleWordCount, List<string> currentSubsetWordsMiddle, List<string> wordsTotal)
    {
        List<string> wordsIdle = new List<string>();
        string idleWord;
        int count = 0;
        while (true)
        {
            count++;
            if (wordsIdle.Count == idleWordCount)
            {
                break;
            }
            idleWord = currentSubsetWordsMiddle[UnityEngine.Random.Range(0, currentSubsetWordsMiddle.Count)];
            idleWord = idleWord.Remove(UnityEngine.Random.Range(0, idleWord.Length), 1);

            if (wordsTotal.Contains(idleWord))
            {
                continue;
            }
            else
            {
                wordsIdle.Add(idleWord);
            }
            if (count > 10000)
            {
                break;
            }
        }
        return wordsIdle;
    }

    /// <summary>
    /// Draws two distinct cut points and retries until each fragment is at least 2 letters long, or
    /// 1 letter for a word shorter than 6 letters. The middle and last fragments are at most 5
    /// letters and the first is at most 6.
    /// </summary>
    private static List<int> GetRandomIndicesToSplitWord(int wordLength)
    {
        List<int> indices;
        int minLength = wordLength < Common.wordLengthToSeperateWordSet ? 1 : 2;
        while (true)
        {
            // Two distinct indices in 0..wordLength-1; an index1 at the last position leaves an
            // empty last fragment, which the length check below rejects.
            indices = Common.GenerateRandomSequence(2, wordLength - 1);
            indices.Sort();
            int index0 = indices[0];
            int index1 = indices[1];
            if (index0 <= Common.maxWordLengthInButton && index0 + 1 >= minLength &&
                (index1 - index0) <= Common.maxWordLengthInButton && (index1 - index0) >= minLength &&
                ((wordLength - 1 - index1) <= Common.maxWordLengthInButton) && ((wordLength - 1 - index1) >= minLength))
            {
                break;
            }
        }
        return indices;
    }

    /// <summary>
    /// Matches any SystemLanguage enum name containing "Chinese", so both the simplified and the
    /// traditional value count.
    /// </summary>
    public static bool IsChinese()
    {
        string language = Application.systemLanguage.ToString();
        bool result = true;
        if (!language.Contains("Chinese"))
        {
            result = false;
        }
        return result;
    }

    public static bool IsEnglish()
    {
        string language = Application.systemLanguage.ToString();
        bool result = true;
        if (!language.Contains("English"))
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Maps mode indices 0 to 3 to their display labels; any other index returns null.
    /// </summary>
    public static string GetModeName(int modeIndex)
    {
        string modeName = null;
        switch (modeIndex)
        {
            case 0:
                modeName = "初 中 模 式";
                break;
            case 1:
                modeName = "高 中 模 式";
                break;
            case 2:
                modeName = "四 级 模 式";
                break;
            case 3:
                modeName = "六 级 模 式";
                break;
            default: break;
        }
        return modeName;
    }

    /// <summary>
    /// Sets the child Text size to half the object's RectTransform height, truncated; a height of
    /// 81 gives 40.
    /// </summary>
    public static void SetFontSize(GameObject gameObject)
    {
        float height = gameObject.GetComponent<RectTransform>().rect.height;
        int fontSize = (int)(height * 0.5f);
        Text text = gameObject.GetComponentInChildren<Text>();
        text.fontSize = fontSize;
    }

    public static void SetFontSize(GameObject gameObject, float rate)
    {
        float height = gameObject.GetComponent<RectTransform>().rect.height;
        int fontSize = (int)(height * rate);
        Text text = gameObject.GetComponentInChildren<Text>();
        text.fontSize = fontSize;
    }

    /// <summary>
    /// Starts alpha-0 tweens over durationPanelFade on every Image, button Image and Text under the
    /// object; GetComponentsInChildren includes the root's own components. Returns the tweener of
    /// the root's Image, which the root must have.
    /// </summary>
    public static Tweener PlayPanelFadeOutAnimation(GameObject gameObject)
    {
        float durationFadeOut = Common.durationPanelFade;

        foreach (var image in gameObject.GetComponentsInChildren<Image>())
        {
            image.DOFade(0, durationFadeOut);
        }

        foreach (var button in gameObject.GetComponentsInChildren<Button>())
        {
            button.GetComponent<Image>().DOFade(0, durationFadeOut);
        }

        foreach (var text in gameObject.GetComponentsInChildren<Text>())
        {
            text.DOFade(0, durationFadeOut);
        }

        Tweener tweener = gameObject.GetComponent<Image>().DOFade(0, durationFadeOut);
        return tweener;
    }

    /// <summary>
    /// Sets alpha at once, without animation, on the same sets of components that
    /// PlayPanelFadeOutAnimation fades. Every Button object and the root must carry an Image for
    /// ResetAlpha.
    /// </summary>
    public static void ResetPanelAlpha(GameObject gameObject, float alpha)
    {
        foreach (var image in gameObject.GetComponentsInChildren<Image>())
        {
            Common.ResetAlpha(image.gameObject, alpha);
        }

        foreach (var button in gameObject.GetComponentsInChildren<Button>())
        {
            Common.ResetAlpha(button.gameObject, alpha);
        }

        foreach (var text in gameObject.GetComponentsInChildren<Text>())
        {
            Common.ResetTextAlpha(text, alpha);
        }
        Common.ResetAlpha(gameObject, alpha);
    }

    /// <summary>
    /// Replaces only the alpha channel and keeps the RGB of the Image.
    /// </summary>
    public static void ResetAlpha(GameObject gameObject, float alpha)
    {
        Color c = gameObject.GetComponent<Image>().color;
        Color color = new Color(c.r, c.g, c.b, alpha);
        gameObject.GetComponent<Image>().color = color;
    }

    public static void ResetTextAlpha(Text text, float alpha)
    {
        Color c = text.color;
        Color color = new Color(c.r, c.g, c.b, alpha);
        text.color = color;
    }

    /// <summary>
    /// Activates the object and sets the text to alpha 0 before tweening it to 1, so the fade
    /// always starts from fully transparent.
    /// </summary>
    public static void FadeInText(GameObject textObj, float duration)
    {
        textObj.SetActive(true);
        ResetTextAlpha(textObj.GetComponentInChildren<Text>(), 0);
        textObj.GetComponentInChildren<Text>().DOFade(1, duration);
    }

    /// <summary>
    /// Same order as FadeInText, applied to the root Image only; child Text alpha is not touched.
    /// </summary>
    public static void FadeInButton(GameObject buttonObj, float duration)
    {
        buttonObj.SetActive(true);
        ResetAlpha(buttonObj, 0);
        buttonObj.GetComponent<Image>().DOFade(1, duration);
    }

    /// <summary>
    /// 100 per mode step: modeIndex 0 costs 100, and modeIndex 2 costs 300.
    /// </summary>
    public static int GetTipCost(GameManager gameManager)
    {
        int cost = 100;
        return cost * (gameManager.modeIndex + 1);
    }

    /// <summary>
    /// Linear search using string equality; an empty array returns false.
    /// </summary>
    public static bool IsContained(string word, string[] array)
    {
        for (int index = 0; index < array.Length; index++)
        {
            if (array[index] == word)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Local corner 0 is bottom-left and corner 2 is top-right, so their x difference is the rect
    /// width in local units, unaffected by scale.
    /// </summary>
    public static float GetWidth(RectTransform rt)
    {
        Vector3[] corners = new Vector3[4];
        rt.GetLocalCorners(corners);
        return corners[2].x - corners[0].x;
    }

    public static float GetHight(RectTransform rt)
    {
        Vector3[] corners = new Vector3[4];
        rt.GetLocalCorners(corners);
        return corners[2].y - corners[0].y;
    }

    /// <summary>
    /// The level label sent to Umeng is "mode" plus the index, e.g. "mode2".
    /// </summary>
    public static void StartUmeng(int modeIndex)
    {
        Umeng.GA.StartLevel("mode" + modeIndex);
    }

    public static void EndUmeng(int modeIndex)
    {
        Umeng.GA.FinishLevel("mode" + modeIndex);
    }

    /// <summary>
    /// Event value is "mode:score:level", e.g. "1:1500:12".
    /// </summary>
    public static void UmengShareScore(int modeIndex, int score, int currentLevel)
    {
        Umeng.Analytics.Event("ShareScore", string.Format("{0}:{1}:{2}", modeIndex, score, currentLevel));
    }

}
