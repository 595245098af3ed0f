/*
 * Keeps a list of bubble objects for reuse. Start fills it with poolSize inactive children of this
 * object, and GetBubble hands out the first inactive one with a randomly picked scale. When every
 * pooled bubble is active, a new one is made and added, so the list keeps growing.
 */
using System.Collections.Generic;
using UnityEngine;

public class BubblePool : MonoBehaviour
{
    public int poolSize = 20; // プールに保持するバブルの数
    public GameObject bubblePrefab; // バブルのプレハブ

    private List<GameObject> pool;
    // バブルのサイズ設定（例えば小、中、大）
    public Vector3[] bubbleSizes = new Vector3[]
    {
        new Vector3(0.5f, 0.5f, 1f), // 小サイズのバブル
        new Vector3(1.0f, 1.0f, 1f), // 中サイズのバブル
        new Vector3(1.5f, 1.5f, 1f)  // 大サイズのバブル
    };

    // プールの初期化
    void Start()
    {
        pool = new List<GameObject>();
        for (int i = 0; i < poolSize; i++)
        {
            GameObject bubble = Instantiate(bubblePrefab, transform);
            bubble.SetActive(false); // 最初は非表示にしておく
            pool.Add(bubble);
        }
    }

    // プールからオブジェクトを取得する処理
    public GameObject GetBubble()
    {
        // The list is created in Start, so GetBubble must not run before this component's Start.
        foreach (GameObject bubble in pool)
        {
            if (!bubble.activeInHierarchy)
            {
                // バブルにランダムなサイズを設定
                Vector3 randomScale = bubbleSizes[Random.Range(0, bubbleSizes.Length)];
                // Random.Range with int bounds excludes the upper bound, so the index runs from 0
                // to 2 over the three default sizes.
                bubble.transform.localScale = randomScale; // サイズを設定

                bubble.SetActive(true); // オブジェクトをアクティブにして再利用
                return bubble;
            }
        }

        // プールが空の場合は新しいオブジェクトを生成して返す
        GameObject newBubble = Instantiate(bubblePrefab);
        
        // 新しいバブルにもサイズを設定
        Vector3 newRandomScale = bubbleSizes[Random.Range(0, bubbleSizes.Length)];
        newBubble.transform.localScale = newRandomScale; // 初期サイズを設定
        
        // The new object is neither parented to the pool nor activated here, and it becomes
        // reusable once deactivated.
        pool.Add(newBubble);
        return newBubble;
    }
}
