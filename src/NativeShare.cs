/*
 * Shares a fixed promotional text, together with a screenshot file, through Android's share
 * chooser. Share() builds the file path under Application.persistentDataPath and passes empty url
 * and subject. The overload builds an ACTION_SEND intent through Unity's Java bridge and starts it
 * from the current Unity activity.
 */
using UnityEngine;

public class NativeShare : MonoBehaviour {

  public GameManager gameManager;

  /*
   * Share
   */

  public void Share()
  {
    string shareText = GetShareText();
    // Nothing here writes the screenshot; the intent only points at whatever file is at this path.
    string screenshotPath = Application.persistentDataPath + "/" + Common.screenshotName;
    Share(shareText, screenshotPath, string.Empty, string.Empty);
  }

  private string GetShareText()
  {
    string shareText = "一边过关得分，一边记忆单词，英语消消乐，轻松记忆6000+单词！";
    return shareText;
  }

  public void Share(string shareText, string imagePath, string url, string subject = "")
  { 
    AndroidJavaClass intentCla = new AndroidJavaClass ("android.content.Intent");
    AndroidJavaObject intentObj = new AndroidJavaObject ("android.content.Intent");
    intentObj.Call<AndroidJavaObject> ("setAction", intentCla.GetStatic<string> ("ACTION_SEND"));

    AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
    AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "file://" + imagePath);
    intentObj.Call<AndroidJavaObject> ("putExtra", intentCla.GetStatic<string> ("EXTRA_STREAM"), uriObject);

    intentObj.Call<AndroidJavaObject>("setType", "image/png");
    intentObj.Call<AndroidJavaObject> ("putExtra", intentCla.GetStatic<string> ("EXTRA_TEXT"), shareText);

    AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
    AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");

    // The chooser lets the user pick the receiving app; subject becomes its title, which Share()
    // leaves empty.
    AndroidJavaObject jChooser = intentCla.CallStatic<AndroidJavaObject> ("createChooser", intentObj, subject);
    currentActivity.Call ("startActivity", jChooser);
  }
}
