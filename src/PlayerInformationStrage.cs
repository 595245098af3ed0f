/*
 * Holds the current runner's Information and the ranking list for other components to read back
 * through the getters.
 */
using System.Collections.Generic;
using UnityEngine;
using GSSA;

/// <summary>
/// 走者情報とランキングの一覧を保持する
/// </summary>
public class PlayerInformationStrage : MonoBehaviour
{
    private Information information;

    private List<SpreadSheetObject> orderedList;

    public Information GetInfo
    {
        get
        {
            return information;
        }
    }
    public List<SpreadSheetObject> GetList
    {
        get { return orderedList; }
    }


    /// <summary>
    /// 走者情報をセットする
    /// </summary>
    /// <param name="info"></param>
    public void SetInformation(in Information info)
    {
        information = info;

        Debug.Log(string.Format("{0}, {1}", info.GetName, info.GetScore));
    }

    public void SetOrederedList(in List<SpreadSheetObject> list)
    {
        // Stores the caller's list reference itself; in on a reference-type parameter does not
        // copy the list, so later changes to it show here too.
        orderedList = list;
    }
}
