/*
 * Counts play time upward and shows it as whole seconds, as a fill gauge, and as a heart that
 * rises with the gauge. When the count reaches gameTime, it resets to zero and calls OnGameClear
 * on the shared controller instance.
 */
using UnityEngine;
using TMPro; // TextMeshPro名前空間をインポート
using UnityEngine.UI;

public class GameTimer : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI timerText; // TextMeshProのテキスト参照
    [SerializeField] private float gameTime = 60f; // ゲーム時間（秒）
    [SerializeField] private float gaugeSpeed = 2f; // ゲージが上がる速度

    [SerializeField] private Image timerGauge; // ゲージ
    [SerializeField] private Image heartImage; // ハート画像の参照

   
    private float currentTime;



    // Start is called before the first frame update
    void Start()
    {
        UpdateTimerUI();
        UpdateTimerGauge();
    }

    // Update is called once per frame
    void Update()
    {
        currentTime += Time.deltaTime;

        // タイマーのUI更新
        UpdateTimerUI();

        // タイマーゲージとハートの更新
        UpdateTimerGauge();

        // 時間切れの処理
        if (currentTime >= gameTime)
        {
            TimeUp();
        }
    }

    // タイマーのUI更新
    private void UpdateTimerUI()
    {
        // FloorToInt rounds down, so 59.9 seconds still shows as 59s.
        int seconds = Mathf.FloorToInt(currentTime);
      
        timerText.text = $"Time: {seconds}s";
    }

    // タイマーのゲージ更新
    private void UpdateTimerGauge()
    {
        // Clamped at 1 so the gauge and heart stop at full. At 15 of 60 seconds the ratio is 0.25
        // and the heart sits at y = 250.
        float ratio = Mathf.Min(currentTime / gameTime, 1f);

        // ゲージの表示比率を更新
        timerGauge.fillAmount = ratio;

        // ハートの位置を更新
        Vector2 heartPosition = heartImage.rectTransform.anchoredPosition;
        heartPosition.y = ratio * 1000f; // ゲーム画面の高さに応じて調整
        heartImage.rectTransform.anchoredPosition = heartPosition;
    }

    // 時間切れの処理
    private void TimeUp()
    {
        Debug.Log("Time's Up!");
        // Because the count restarts here, OnGameClear runs again after every further gameTime
        // seconds while this component stays active.
        currentTime = 0f;
        // クリア処理
        //Bubbleのクラスに戻る
        GGJ25.Controllers.Bubble.Bubble.Instance.OnGameClear();
    }

}
