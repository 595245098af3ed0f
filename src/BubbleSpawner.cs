/*
 * Spawns pooled bubbles on a timer, but only while the crab stands still. Each tick places a
 * bubble under the crab's mouth at y = -5, clears its red state, makes it red by chance and sends
 * it toward the WallEye position. The interval comes from ApplySpawnLevel, which the game
 * controller may call before or after this Start.
 */
using UnityEngine;

public class BubbleSpawner : MonoBehaviour
{
    [SerializeField] private BubblePool bubblePool; // BubblePoolの参照
    [SerializeField] private Transform crabMouthPosition; // カニの口の位置
    [SerializeField] private CrabMovement crabMovement; // CrabMovementの参照
    [SerializeField] private Transform wallEyePosition; // WallEyeの位置
    private float spawnInterval; // バブルの生成間隔
    [SerializeField] private float baseSpawnInterval = 1f;
    private float redBubbleProbability = 0.3f; // 30%の確率で赤色のバブルを生成


    // 初期化処理
    void Start()
    {
      // 初期レベルを設定
            if (spawnInterval <= 0f) // unless the game controller's Start has set the chosen level already
                ApplySpawnLevel(1); // 初期レベルは1

            // With any reference missing, the coroutine is never started and no bubbles appear.
            if (bubblePool == null || crabMouthPosition == null || crabMovement == null || wallEyePosition == null)
            {
                Debug.LogError("Missing required components."); // 必要なコンポーネントが不足している場合のエラーログ
                return;
            }
            
            // バブルの生成を開始
            StopCoroutine(SpawnBubbles());
            StartCoroutine(SpawnBubbles()); // バブルを生成するコルーチンを開始
    }
        
    // バブルを定期的に生成するコルーチン
    private System.Collections.IEnumerator SpawnBubbles()
    {
        // Loops for as long as the coroutine lives; Unity ends it when this GameObject is
        // deactivated or destroyed.
        while (true)
        {
            // spawnInterval is read anew on every pass, so a later ApplySpawnLevel takes effect
            // from the next wait. With base 1, level 3 yields one bubble every 0.3 seconds.
            yield return new WaitForSeconds(spawnInterval); // 指定した間隔待機

            // カニが動いていないときのみバブルを生成
            if (!crabMovement.IsMoving()) // カニが停止している場合
            {
                
                // While the crab moves, the tick is skipped rather than delayed, so the next
                // chance comes a full interval later.
                GameObject bubble = bubblePool.GetBubble(); // プールからバブルを取得
                if (bubble != null)
                {
                    // バブルをカニの口の位置に特別に設定
                    Vector3 bubblePosition = crabMouthPosition.position;
                    // Only x and z come from the mouth transform; y is fixed.
                    bubblePosition.y = -5f; // バブルの初期位置を画面下部に設定
                    bubble.transform.position = bubblePosition; // バブルの位置をカニの口に設定
                    // Needed for bubbles the pool has just created, because GetBubble does not
                    // activate those.
                    bubble.SetActive(true); // アクティブ化

                    // バブルのスクリプトにアクセスして目標を設定
                    Bubble bubbleScript = bubble.GetComponent<Bubble>();
                    if (bubbleScript != null)
                    {
                        // バブルの状態をリセット
                        bubbleScript.ResetBubble();
                        // ランダムで赤色のバブルを生成
                        if (Random.value < redBubbleProbability)
                        {
                            // ResetBubble ran just before, so a reused bubble is red only when
                            // this roll succeeds. Random.value lies between 0 and 1, so it falls
                            // below 0.3 about 30% of the time.
                            bubbleScript.MakeRedBubble();
                        }

                        // バブルをWallEyeの方向に移動させる
                        bubbleScript.SetMovementDirection(wallEyePosition.position); // WallEyeの位置を目標に設定
                    }
                }
            }
        }
    }

    // ステージレベルに応じて生成間隔を設定
    public void ApplySpawnLevel(int level)
    {
        // With the default base of 1 second, levels 1, 2 and 3 give 1, 0.6 and 0.3 seconds.
        switch (level)
        {
            case 1:
                spawnInterval = baseSpawnInterval; // レベル1の生成間隔
                Debug.Log("レベル1の生成間隔: " + spawnInterval);
                break;
            case 2:
                spawnInterval = baseSpawnInterval * 0.6f; // レベル2では間隔を速くする
                Debug.Log("レベル2の生成間隔: " + spawnInterval);
                break;
            case 3:
                spawnInterval = baseSpawnInterval * 0.3f; // レベル3ではさらに速く
                Debug.Log("レベル3の生成間隔: " + spawnInterval);
                break;
            default:
                // Leaves spawnInterval unchanged. If this happens before Start and nothing else
                // was set, Start still falls back to level 1.
                Debug.LogWarning("無効なレベルが指定されました"); // エラーチェック
                break;
        }
    }
}
