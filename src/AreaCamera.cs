using UnityEngine;

/// <summary>
/// The area's camera: it follows the player while the player controls it.
/// </summary>
public partial class AreaCamera : MonoBehaviour
{
    public Vector3 Offset = new Vector3(0f, 6f, -8f);

    /// <summary>False while another screen (a battle, a match) holds the camera.</summary>
    public bool CameraEnabled { get; set; }

    void Awake()
    {
        CameraEnabled = true;
    }

    void LateUpdate()
    {
        HumanData player = WorldData.PlayerData;
        if (!CameraEnabled || player == null || player.ViewObject == null) {
            return;
        }
        Vector3 target = player.ViewObject.transform.position;
        transform.position = target + Offset;
        transform.LookAt(target);
    }
}
