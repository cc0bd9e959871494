/*
 * Turns this object toward a target transform every frame, falling back to the main camera when
 * none is set.
 */
using UnityEngine;

/// <summary>
/// 対象の方向に向くようなカメラ挙動
/// </summary>
public class LookAtCamera : MonoBehaviour
{
    /// カメラの対象
    private Transform target;
    
    /// 高さを固定して水平方向のみ向ける
    public bool FreezeY = true;

    /// <summary>
    /// Camera.main is retried every frame while target is null; SetTarget ignores null, so a set
    /// target is lost only when its object is destroyed.
    /// </summary>
    private void Update()
    {
        // 対象の nullチェック
        if (target == null)
        {
            // 対象がない場合は、メインカメラを対象とする
            SetTarget(Camera.main);
		}
        // 対象がある場合
        if (target != null)
        {
            // 高さ固定機能
            if (FreezeY)
            {
                // 自身と同じ高さの点を見る
                transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
            }
            else
            {
                transform.LookAt(target.position);
            }
        }
    }

    /// <summary>
    /// 対象を設定する
    /// </summary>
    /// <param name="camera">対象とするカメラ</param>
    public void SetTarget(Camera camera)
    {
        // nullチェック
		if (camera != null)
		{
            // 対象を 指定されたカメラにする
            target = camera.transform;
        }
    }
}
