/*
 * Drives one pooled bubble. Once it is given a target, it glides toward it at a fixed speed with a
 * sine and cosine wobble added each frame, and it stops within 0.1 units. A click, or a trigger
 * contact with an object tagged WallEye, hides the bubble and plays an effect at its position.
 * Depending on the red flag, it then either calls Damage on the shared controller instance or only
 * logs. ResetBubble and MakeRedBubble keep the flag and sprite in step, and ApplyWobbleLevel
 * scales the wobble from the base values.
 */
using UnityEngine;
using GGJ25.Components;

public class Bubble : MonoBehaviour
{
    // Inspectorで設定可能なパラメータ
    [SerializeField] private float speed = 2f; // バブルの移動速度
    [SerializeField] private Vector3 direction = Vector3.up; // バブルが移動する方向

    [SerializeField]
    private bool isRedBubble;
    [SerializeField] private SpriteRenderer renderer;
    [SerializeField] private Sprite[] sprites;
    
    [SerializeField] private float baseWobbleIntensity = 0.5f; // 波の大きさ（ランダム用）
    [SerializeField] private float baseWobbleSpeed = 1f;   // 波の速さ（ランダム用）

    private bool isMovingToTarget = false;
    private Vector3 targetPosition;

    private float wobbleIntensity; // 波の大きさ
    private float wobbleSpeed;     // 波の速さ
    /// <summary>
    /// Chosen once in Start, and Start runs only once per object, so a reused pooled bubble keeps
    /// its phase while different bubbles wobble out of step.
    /// </summary>
    private float wobbleOffset;    // 波のオフセット

    // 初期化
    void Start()
    {
        // 波のオフセットをランダムに設定
        wobbleOffset = Random.Range(0f, 100f);

        // レベルに応じて揺れを初期化
        ApplyWobbleLevel(1); // 初期レベルは1
    }

    // フレーム毎の更新処理
    void Update()
    {
        if (isMovingToTarget)
        {
              // 目標位置に移動
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);

            // バブルの揺れ（左右にユラユラ）
            Vector3 wobble = new Vector3(
                Mathf.Sin(Time.time * wobbleSpeed + wobbleOffset) * wobbleIntensity, // X軸方向の揺れ
                Mathf.Cos(Time.time * wobbleSpeed + wobbleOffset) * wobbleIntensity, // Y軸方向の揺れ
                0
            );

            // The wobble is scaled by deltaTime. At level 1 with base 0.5, it shifts the bubble at
            // most about 0.008 units per axis in a 60 fps frame, against 0.033 units of travel at
            // speed 2.
            transform.position += wobble * Time.deltaTime;
            // Distance is measured after the wobble is added. Once the flag clears, the bubble
            // stays still until SetMovementDirection is called again.
            if (Vector3.Distance(transform.position, targetPosition) < 0.1f)
            {
                isMovingToTarget = false; // 移動完了
            }
        }
    }

    // マウスクリック時の処理
    private void OnMouseDown()
    {
        // バブルのポップエフェクト
        gameObject.SetActive(false); // 簡易的にオブジェクトを非アクティブ化してポップ感を再現
        

        // バブルがクリックされた時の処理
        EffectSpawner.Instance.Play(transform.position);
        // A clicked red bubble calls Damage and a clicked normal one only logs, the reverse of the
        // WallEye case below.
        if (isRedBubble){
            GGJ25.Controllers.Bubble.Bubble.Instance.Damage();
        }else{
            Debug.Log("Bubble Popped!");
        }

        
    }

    public void ResetBubble(){
        isRedBubble = false;
        // Needs at least two sprites: index 0 is the normal look and index 1 the red one.
        renderer.sprite = sprites[0];
    }
    public void MakeRedBubble(){
        isRedBubble = true;
        renderer.sprite = sprites[1];
    }
    public void SetMovementDirection(Vector3 target)
    {
        // バブルを目標位置（例えば、WallEyeの位置）に動かす
        targetPosition = target;
        isMovingToTarget = true;
    }
      // 揺れのレベルを設定して揺れの強さと時間を調整
    public void ApplyWobbleLevel(int level)
    {
        // Levels 1 to 3 scale the base values. With the defaults, level 2 gives intensity 0.75 and
        // speed 1.2, and level 3 gives 1.0 and 1.5.
        switch (level)
        {
            case 1:
                wobbleIntensity = baseWobbleIntensity;
                wobbleSpeed = baseWobbleSpeed;
                break;
            case 2:
                wobbleIntensity = baseWobbleIntensity * 1.5f; // レベル2は揺れを強くする
                wobbleSpeed = baseWobbleSpeed * 1.2f;
                break;
            case 3:
                wobbleIntensity = baseWobbleIntensity * 2f;   // レベル3はさらに揺れを強くする
                wobbleSpeed = baseWobbleSpeed * 1.5f;
                break;
            // Any other level only warns and leaves the current wobble values as they were.
            default:
                Debug.LogWarning("Invalid level specified.");
                break;
        }
    }

    // バブルがWallEyeに当たった時の処理
    private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.CompareTag("WallEye"))
            {
                // バブルのポップエフェクト
                gameObject.SetActive(false); // 簡易的にオブジェクトを非アクティブ化してポップ感を再現
                EffectSpawner.Instance.Play(transform.position);
                // A normal bubble reaching WallEye calls Damage, while a red one only logs.
                if (!isRedBubble){
                    GGJ25.Controllers.Bubble.Bubble.Instance.Damage();
                }else{
                    Debug.Log("Bubble hit the wall eye!");
                }

                
            }
        }
}
