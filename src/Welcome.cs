/*
 * Prepares and plays an intro screen. InitWelcomePanel hides and labels the child buttons, and
 * PlayWelcomeAnimation then starts two independent DOTween animations at once. The logo animation
 * fades in the images under logoImage and reveals five title objects one after another. The mode
 * buttons flip into view in a staggered order, and those buttons come from gameManager rather than
 * from this object's children.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/*
 * 这个类用于处理Welcome的相关逻辑
 * 初始化Welcome界面
 * 处理Welcome动画
 */
public class Welcome : MonoBehaviour {

    public GameObject ying;
    public GameObject yu;
    public GameObject xiao1;
    public GameObject xiao2;
    public GameObject le;
    public GameObject dog;
    public GameObject logoImage;

    /// <summary>
    /// False from the start of PlayLogoAnimation until the last title move ends. It becomes true
    /// when the dog shakes start, not when they finish.
    /// </summary>
    public bool isWelcomeAnimationComplete = false;

    // 常量
    private float durationTitleAnimation = 0.3f;

    /// <summary>
    /// Must be assigned before PlayWelcomeAnimation, because PlayModeButtonsAnimation reads its
    /// modeButtons array.
    /// </summary>
    public GameManager gameManager { get; set; }

    public int modeIndex { get; set; }

    // Use this for initialization
    void Start () {}

    // Update is called once per frame
    void Update () {}

    /*
     * 游戏开始、welcome界面、button初始化
     */
    public void InitWelcomePanel() {
        SetButtonText();
    }

    /*
     * 初始化button上的文字
     */
    private void SetButtonText() {
        // 获取当前game object上的所有有效button
        Button[] buttons = gameObject.GetComponentsInChildren<Button>();
 
        // Each label comes from the button's index in the returned array, so reordering child
        // buttons in the hierarchy changes their labels.
        for(int i = 0; i < buttons.Length; i++) {
            Button button = buttons[i];
            // GetComponentsInChildren skips inactive objects by default, so a second call finds
            // only buttons reactivated in between.
            button.gameObject.SetActive(false);
            Common.SetFontSize(button.gameObject);

            button.GetComponentInChildren<Text>().text = Common.GetModeName(i);
        }
    }

    /*
     * 进场动画
     */
    public void PlayWelcomeAnimation() {
        PlayLogoAnimation();
        PlayModeButtonsAnimation();
    }

    /*
     * 渐渐淡入logo下的所有图片
     */
    private void FadeInLogoDog() {
        Image[] images = logoImage.GetComponentsInChildren<Image>();
        Sequence fadeInSequence = DOTween.Sequence();
        
        for(int i = 0; i < images.Length; i++) {
            // Alpha is forced to 0 first, so the 2-second fade always starts from transparent.
            Common.ResetAlpha(images[i].gameObject, 0);
            Tweener tweener = images[i].DOFade(1, 2);
            // Every fade is inserted at time 0, so all images fade in parallel.
            fadeInSequence.Insert(0, tweener);
        }
    }

    /*
     * modeButton转动并打开
     */ 
    private void PlayModeButtonsAnimation() {

        Sequence s = DOTween.Sequence();
        for (int i = 0; i < gameManager.modeButtons.Length ; i++) {
            GameObject modeButton = gameManager.modeButtons[i];
            modeButton.SetActive(true);
            // The instant +90 degree X rotation is undone by the additive -90 tween, so each
            // button ends at its original angle.
            modeButton.transform.Rotate (90f, 0, 0);
            Tweener tweener = modeButton.GetComponent<RectTransform>().DORotate(new Vector3(-90, 0, 0), 0.5f, RotateMode.LocalAxisAdd);
            // With three buttons, they start at 0, 0.5 and 1.0 s, and each ends as the next
            // begins.
            s.Insert(0.5f * i, tweener);
        }
    }

    /*
     * 标题文字依次缩放、移动入场，移动结束后狗图片抖动
     */
    public void PlayLogoAnimation() {
        FadeInLogoDog();
        
        isWelcomeAnimationComplete = false;
        // Each title stays hidden until a completion callback of the previous title's tweens
        // activates it.
        GameObject[] gos = {ying, yu, xiao1, xiao2, le};
        for(int i = 0; i < gos.Length; i++) {
            gos[i].SetActive(false);
        }

        Vector2 endValue = Vector2.zero;
        Vector2 beginValue = Vector2.zero;
        GameObject go = null;

        // s1 chains the scale tweens and s2 the move tweens, and both play together. That gives
        // 0.3 s per title and 1.5 s in total.
        Sequence s1 = DOTween.Sequence();
        Sequence s2 = DOTween.Sequence();

        // ying字动画
        go = ying;
        go.SetActive(true);
        // Targets are read before being overwritten, so each title lands at its editor-set scale
        // and position.
        endValue = go.transform.localScale;
        beginValue = new Vector2(7, 7);
        go.transform.localScale = beginValue;
        Tweener tweener = go.GetComponent<RectTransform>().DOScale(endValue, durationTitleAnimation).OnComplete(delegate() {
            yu.SetActive(true);
        });
        s1.Append(tweener);

        // ying move动画
        endValue = go.transform.position;
        // Integer division gives the start point in pixels, for example (540, 960) on a 1080 by
        // 1920 screen.
        beginValue = new Vector2(Screen.width / 2, Screen.height / 2);
        go.transform.position = beginValue;
        tweener = go.GetComponent<RectTransform>().DOMove(endValue, durationTitleAnimation, false).OnComplete(delegate() {
            // Both tweens of a title end together, so two callbacks activate the same next title.
            yu.SetActive(true);
        });
        s2.Append(tweener);

        // yu字动画
        go = yu;
        endValue = go.transform.localScale;
        beginValue = new Vector2(5, 5);
        go.transform.localScale = beginValue;
        tweener = go.GetComponent<RectTransform>().DOScale(endValue, durationTitleAnimation).OnComplete(delegate() {
            xiao1.SetActive(true);
        });
        s1.Append(tweener);

        // yu move动画
        endValue = go.transform.position;
        beginValue = new Vector2(Screen.width / 2, Screen.height / 2);
        go.transform.position = beginValue;
        tweener = go.GetComponent<RectTransform>().DOMove(endValue, durationTitleAnimation, false).OnComplete(delegate() {
            xiao1.SetActive(true);
        });
        s2.Append(tweener);

        // xiao1字动画
        go = xiao1;
        endValue = go.transform.localScale;
        beginValue = new Vector2(5, 5);
        go.transform.localScale = beginValue;
        tweener = go.GetComponent<RectTransform>().DOScale(endValue, durationTitleAnimation).OnComplete(delegate() {
            xiao2.SetActive(true);
        });
        s1.Append(tweener);

        // xiao1 move动画
        endValue = go.transform.position;
        beginValue = new Vector2(Screen.width / 2, Screen.height / 2);
        go.transform.position = beginValue;
        tweener = go.GetComponent<RectTransform>().DOMove(endValue, durationTitleAnimation, false).OnComplete(delegate() {
            xiao2.SetActive(true);
        });
        s2.Append(tweener);

        // xiao2字动画
        go = xiao2;
        endValue = go.transform.localScale;
        beginValue = new Vector2(5, 5);
        go.transform.localScale = beginValue;
        tweener = go.GetComponent<RectTransform>().DOScale(endValue, durationTitleAnimation).OnComplete(delegate() {
            le.SetActive(true);
        });
        s1.Append(tweener);

        // xiao2 move动画
        endValue = go.transform.position;
        beginValue = new Vector2(Screen.width / 2, Screen.height / 2);
        go.transform.position = beginValue;
        tweener = go.GetComponent<RectTransform>().DOMove(endValue, durationTitleAnimation, false).OnComplete(delegate() {
            le.SetActive(true);
        });
        s2.Append(tweener);

        // le字动画
        go = le;
        endValue = go.transform.localScale;
        beginValue = new Vector2(5, 5);
        go.transform.localScale = beginValue;
        tweener = go.GetComponent<RectTransform>().DOScale(endValue, durationTitleAnimation).OnComplete(delegate() {
        });
        s1.Append(tweener);

        // le move动画
        endValue = go.transform.position;
        beginValue = new Vector2(Screen.width / 2, Screen.height / 2);
        go.transform.position = beginValue;
        tweener = go.GetComponent<RectTransform>().DOMove(endValue, durationTitleAnimation, false).OnComplete(delegate() {
        });
        s2.Append(tweener);

        // Only s2 triggers the ending, which lines up with s1 because both last the same time.
        s2.OnComplete(delegate() {
            dog.GetComponent<RectTransform>().DOShakePosition(0.5f, 5, 10, 90, false);
            dog.GetComponent<RectTransform>().DOShakeRotation(0.5f, 10, 10, 90);

            isWelcomeAnimationComplete = true;
        });
    }
}
