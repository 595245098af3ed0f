/*
 * Moves the crab sideways in cycles: it travels for moveTimeAfterStop seconds, then stands still
 * for stopTime seconds. One timer serves both phases and is reset at each switch. While moving,
 * the crab reverses at ±screenWidth, and its x is clamped to that range every frame. The spawner
 * reads IsMoving so that bubbles come only while the crab stands still.
 */
using UnityEngine;

public class CrabMovement : MonoBehaviour
{
    // カニの移動速度
    [SerializeField]
    private float speed = 3f;

    // 停止時間と移動時間の設定
    [SerializeField]
    private float stopTime = 2f; // 2秒停止
    [SerializeField]
    private float moveTimeAfterStop = 3f; // 3秒横移動

    // 画面の横幅を設定
    [SerializeField]
    private float screenWidth = 2.8f; // カメラのサイズに合わせて調整

    // 現在の状態を管理する変数
    private bool isMoving = true;
    /// <summary>
    /// Time spent in the current phase, moving or stopped.
    /// </summary>
    private float timeSinceStopped;
    private Vector3 moveDirection = Vector3.right; // 初期方向は右

    void Start()
    {
    }

    void Update()
    {
        timeSinceStopped += Time.deltaTime;

        // 移動中の処理
        if (isMoving)
        {
            // With the defaults, one moving phase covers 3 × 3 = 9 units, more than the 5.6-unit
            // span, so the crab can bounce within a single phase.
            transform.Translate(moveDirection * speed * Time.deltaTime);

            if (timeSinceStopped >= moveTimeAfterStop)
            {
                StopMovement();
            }
        }
        else
        {
            if (timeSinceStopped >= stopTime)
            {
                StartMovement();
            }
        }

        // 画面端での反射処理
        float posX = transform.position.x;
        // Checked before clamping. After a flip, the next step moves the crab back inside the
        // range, so the flip does not repeat on the following frame.
        if (posX <= -screenWidth || posX >= screenWidth)
        {
            if (isMoving)
            {
                moveDirection = -moveDirection; // 移動方向を反転
            }
        }

        // 横位置を画面内に制限
        if (posX < -screenWidth)
        {
            posX = -screenWidth;
        }
        else if (posX > screenWidth)
        {
            posX = screenWidth;
        }

        // 移動後の位置を更新
        transform.position = new Vector3(posX, transform.position.y, transform.position.z);
    }

    // 停止処理
    private void StopMovement()
    {
        isMoving = false;
        timeSinceStopped = 0f; // 停止時間をリセット
    }


    // 移動開始処理
    private void StartMovement()
    {
        isMoving = true;
        timeSinceStopped = 0f; // 移動開始時間をリセット
    }

    // 移動状態を返すメソッド
    public bool IsMoving()
    {
        return isMoving; // 現在の移動状態を返す
    }
}
