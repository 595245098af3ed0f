/*
 * Sends the player's result to the Crab sheet, then moves on to the ranking view. OnClick reads
 * the score saved under success, hides the button, shows the loading screen with its animation,
 * and registers score and name through Registration. Once the save reports back,
 * InitiateSceneChange stops the animation and asks ViewService for the ranking view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GGJ25;
using GSSA;
using System;
using GGJ25.Controllers.Result;

public class OnResultScene : MonoBehaviour
{
    //==========
    // プロパティ
    //==========
    private const string SHEET_NAME = "Crab";
    private const string SCORE_KEY = "Score";
    private const string NAME_KEY = "Name";
    private const int SCORE_TO_SHOW = 3;
    [SerializeField]
    private Result sceneChange;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private GameObject button;
    [SerializeField]
    private GameObject loadingAssets;
    [SerializeField]
    private Animator animator;
    private readonly string ANIM_TO_PLAY = "OnLoading";

    /// <summary>
    /// プレイヤーのスコア
    /// </summary>
    [SerializeField]
    private int score = 100;

    [SerializeField]
    private PlayerInformationStrage scoreObject;
    private List<SpreadSheetObject> orderedList;
    //==========
    // メソッド
    //==========
    public void OnClick()
    {
        // プレイヤーのスコアを取得する
        score = PlayerPrefs.GetInt("success");

        // 入力フィールドを消す
        button.SetActive(false);
        // 読み込み画面を呼び出す
        loadingAssets.SetActive(true);
        // ポップアップを開く
        animator.Play(ANIM_TO_PLAY);

        {
            // 走者登録
            Registration registration =
                new Registration(SHEET_NAME,
                new string[] { SCORE_KEY, NAME_KEY });
            // Values follow the key order, so the score is stored under Score and the typed name
            // under Name. The callback fires from SaveAsync, so the view changes only after the
            // save completes.
            registration.Register(
                new Action<int>((value) => InitiateSceneChange(value)),
                new string[]{ score.ToString(), nameText.text });
        }
    }
    /// <summary>
    /// ランキング画面に遷移する
    /// </summary>
    private void InitiateSceneChange(int value)
    {
        animator.StopPlayback();

            Debug.Log("next");
            var context=new GGJ25.Controllers.Ranking.Ranking.Context();
            // The ranking view is reached through ViewService with a fresh Context rather than by
            // loading a scene by name.
            ViewService.Instance.ChangeView(context);
        }
}
