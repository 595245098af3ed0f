/*
 * Stores the chosen level under SelectedLevel, the key GameController reads, writes PlayerPrefs to
 * disk and then loads the Bubble scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelector : MonoBehaviour
{
    // ボタンが押されたときに呼ばれるメソッド
    public void SelectLevel(int level)
    {
        // 選択されたレベルを PlayerPrefs に保存
        PlayerPrefs.SetInt("SelectedLevel", level);
        PlayerPrefs.Save();
        Debug.Log("レベル設定:" + level);

        // ゲームプレイシーンに遷移
            SceneManager.LoadScene("Bubble");
    }
    
}
