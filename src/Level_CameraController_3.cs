/*
 * Follows the player at a fixed offset: Init sets the level-3 pose, SetPlayer stores the offset
 * from that pose, and Update keeps it.
 */
using UnityEngine;

public class Level_CameraController_3 : MonoBehaviour
{
    PlayerControllerBase player;
    private Vector3 Distran;

    public void Init()
    {
        transform.position = Constant.Camera.level_3_cameraPos;
        transform.localEulerAngles = Constant.Camera.level_3_cameraRotate;
    }

    public void SetPlayer(PlayerControllerBase _player)
    {
        player = _player;
        Distran = transform.position - player.transform.position;
    }

    private void Update()
    {
        // Unity's bool test also fails for a destroyed player.
        if (player)
            transform.position = player.transform.position + Distran;
    }
}
