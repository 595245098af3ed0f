/*
 * Builds one new row for a named sheet and saves it asynchronously, pairing each configured key
 * with the value at the same position.
 */
using System;
using GSSA;
/// <summary>
/// GSSAの登録をサポートするクラス
/// </summary>
public class Registration
{
    //==========
    // プロパティ
    //==========
    private readonly string sheetName;
    private readonly string[] key;
    private readonly SpreadSheetObject spreadSheet;

    //==========
    // メソッド
    //==========
    public Registration(in string argSheetName, in string[] argKey)
    {
        sheetName = argSheetName;
        key = argKey;
    }

    /// <summary>
    /// 登録処理を行う
    /// </summary>
    /// <param name="objToRegister">登録対象となる配列</param>
    public void Register(Action<int> callBack, params string[] objToRegister)
    {
        SpreadSheetObject obj = new SpreadSheetObject(sheetName, -1);

        int n = 0;
        foreach (var val in key)
        {
            // Values are matched by index: fewer values than keys throws IndexOutOfRangeException,
            // and extra values are ignored.
            obj[key[n]] = objToRegister[n];
            ++n;
        }

        // The callback is handed to SaveAsync; the overload below passes null instead.
        obj.SaveAsync(callBack);
    }

    public void Register(params string[] objToRegister)
    {
        SpreadSheetObject obj = new SpreadSheetObject(sheetName, -1);

        int n = 0;
        foreach (var val in key)
        {
            obj[key[n]] = objToRegister[n];
            ++n;
        }

        obj.SaveAsync(null);
    }


}
