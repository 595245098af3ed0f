/*
 * Loads the named scene with SceneManager, replacing the current scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    
    //ゲームシーンへ
    public void ChangeScene(string sceneName) {
        SceneManager.LoadScene(sceneName);
    }
}
