/*
 * Information is a read-only pair of player name and score, set once in the constructor; GetScore
 * declares no members.
 */
using UnityEngine;

public class GetScore
{}

public class Information
{
    //==========
    // プロパティ
    //==========
    private string name;
    public string GetName
    {
        get
        {
            return name;
        }
    }
    private int score;
    public int GetScore
    {
        get
        {
            return score;
        }
    }
    //==========
    // メソッド
    //==========
    public Information(in string argName, int argScore)
    {
        name = argName;
        score = argScore;
    }

}
