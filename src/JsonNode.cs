/*
 * Wraps a value produced by MiniJSON.Json.Deserialize so callers can walk it. The int and string
 * indexers step into lists and dictionaries, and each step returns a new wrapper around the
 * element. Count, enumeration and the Get methods read the wrapped value without changing it; only
 * Dispose clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// JSON文字列を扱うにあたって非常に扱いやすくしてくれる神クラス
/// </summary>
public class JsonNode : IEnumerable<JsonNode>, IDisposable
{
    //==========
    // プロパティ
    //==========
    private object obj;
    //==========
    // メソッド
    //==========

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="obj">オブジェクト</param>
    public JsonNode(object obj)
    {
        this.obj = obj;
    }

    /// <summary>
    /// 何か呼ばれたときに解放
    /// </summary>
    public void Dispose()
    {
        // After this, Count returns 0 and enumeration yields nothing, since null matches neither
        // IList nor IDictionary.
        obj = null;
    }

    /// <summary>
    /// JSON文字列をJsonNode化する
    /// </summary>
    /// <param name="json">JSON文字列</param>
    public static JsonNode Parse(string json)
    {
        return new JsonNode(MiniJSON.Json.Deserialize(json));
    }

    //========================
    // IEnumerable<JsonNode>系
    //========================

    /// <summary>
    /// JsonNodeを配列的扱いします
    /// </summary>
    /// <param name="i">indexを指定</param>
    public JsonNode this[int i]
    {
        get
        {
            if (obj is IList)
            {
                // Range checking is left to the list's own indexer.
                return new JsonNode((obj as IList)[i]);
            }
            else
            {
                throw new Exception("Object is not IList : " + obj.GetType().ToString());
            }
        }
    }

    /// <summary>
    /// JsonNodeを配列の要素のキーを指定して値を返します
    /// </summary>
    /// <param name="key">: 配列の要素のキー</param>
    public JsonNode this[string key]
    {
        get
        {
            if (obj is IDictionary)
            {
                // The dictionary's non-generic indexer decides what a missing key gives, and the
                // result is wrapped either way.
                return new JsonNode((obj as IDictionary)[key]);
            }
            else
            {
                throw new Exception("Object is not IDictionary : " + obj.GetType().ToString());
            }
        }
    }

    /// <summary>
    /// 配列のときはIList#Count,オブジェクトのときはIDictionary#Countを返します
    /// 配列かオブジェクトでないとき0を返します
    /// </summary>
    public int Count
    {
        get
        {
            IList il = this.obj as IList;
            if (il != null)
                return il.Count;
            IDictionary id = this.obj as IDictionary;
            if (id != null)
                return id.Count;

            // Scalars, strings and a null value all report 0.
            return 0;
        }
    }

    /// <summary>
    /// プリミティブ値で存在するとき，それらをすべてint型に変換して返します．
    /// </summary>
    /// <returns>具体的な内容は <see cref="System.Int32.Parse(string)"/> 参照してください.</returns>
    public int GetInt()
    {
        // Works through the text form, so a boxed long 5 and a double 5 both give 5. A value of
        // 5.5, or any non-numeric text, makes int.Parse throw FormatException.
        return int.Parse(obj.ToString());
    }

    /// <summary>
    /// 値を指定した型にキャストして返します．
    /// </summary>
    /// <returns>キャストに失敗した場合は例外をスローします.</returns>
    /// <exception cref="System.InvalidCastException">値が指定した型でないとき。</exception>
    public T Get<T>()
    {
        // Unboxing needs the exact stored type, so asking for int from a boxed long throws
        // InvalidCastException; GetInt handles numbers.
        return (T)obj;
    }

    /// <summary>
    /// 配列かオブジェクトだと，返されたコレクションを foreach 列挙できます
    /// </summary>
    /// <returns>コレクションの列挙子</returns>
    public IEnumerator<JsonNode> GetEnumerator()
    {
        // This is an iterator, so the type check runs on the first MoveNext, not when
        // GetEnumerator is called.
        if (obj is IList)
        {
            foreach (var val in (obj as IList))
            {
                yield return new JsonNode(val);
            }
        }
        else if (obj is IDictionary)
        {
            // Enumerating a non-generic IDictionary yields DictionaryEntry values, so each node
            // wraps a key-value pair. Read it with Get<DictionaryEntry>() rather than the
            // indexers.
            foreach (var val in (obj as IDictionary))
            {
                yield return new JsonNode(val);
            }
        }
        else
        {
            // A scalar has no elements.
            yield break;
        }
    }

    /// <summary>
    /// <see cref="GetEnumerator()"/>参照
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
