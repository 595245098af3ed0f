/*
 * Reads the level stored under SelectedLevel, defaulting to 1, and passes it to the first
 * BubbleSpawner found in the scene. If there is none, the level is not applied.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    void Start()
    {
        // PlayerPrefs から選択されたレベルを取得
        int selectedLevel = PlayerPrefs.GetInt("SelectedLevel", 1); // デフォルトはレベル1
        Debug.Log("選択されたレベル:" + selectedLevel);

        // 選択されたレベルをゲームのシステムに適用
        ApplyLevelSettings(selectedLevel);
    }

    // レベル設定をゲームシステムに反映するメソッド
    public void ApplyLevelSettings(int level)
    {
        // BubbleSpawnerにアクセスして生成間隔を設定
        BubbleSpawner bubbleSpawner = FindObjectOfType<BubbleSpawner>();
        if (bubbleSpawner != null)
        {
            bubbleSpawner.ApplySpawnLevel(level); // レベルに応じた間隔を設定
        }
    
    }
}
