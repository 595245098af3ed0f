/*
 * Fills up to three ranking rows of score and name text from an ordered list of sheet rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GSSA;
using UnityEngine.UI;
/// <summary>
/// ランキングを管理する
/// </summary>
public class RankingManager : MonoBehaviour
{
    //==========
    // プロパティ
    //==========
    private const string SHEET_NAME = "Crab";
    private const string SCORE_KEY = "Score";
    private const string NAME_KEY = "Name";
    private const int SCORE_TO_SHOW = 3;

    [SerializeField]
    private Text[] rankingScores = new Text[SCORE_TO_SHOW];

    [SerializeField]
    private Text[] rankingNames = new Text[SCORE_TO_SHOW];

    /// <summary>
    /// プレイヤーのスコア
    /// </summary>
    private int score = 200;

    [SerializeField]
    private PlayerInformationStrage strage;
    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private PlayerInformationStrage scoreObject;
    //==========
    // メソッド
    //==========
    public void Initialize(List<SpreadSheetObject> list)
    {
        for (int i = 0; i < SCORE_TO_SHOW; ++i)
        {
            // A list shorter than three ends the loop early and leaves the remaining text fields
            // unchanged; an empty list changes nothing.
            if (i >= list.Count) break;
            // Both inspector arrays need an entry for every row filled, up to three, or this
            // assignment throws.
            rankingScores[i].text = list[i][SCORE_KEY].ToString();
            rankingNames[i].text = list[i][NAME_KEY].ToString();
        }
    }
}
