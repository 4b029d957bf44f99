/*
 * Keeps the camera at the offset captured in SetPlayer, measured from the level-4 pose that Init
 * applies.
 */
using UnityEngine;

public class Level_CameraController_4 : MonoBehaviour
{

    PlayerControllerBase player;
    private Vector3 Distran;

    public void Init()
    {
        transform.position = Constant.Camera.level_4_cameraPos;
        transform.localEulerAngles = Constant.Camera.level_4_cameraRotate;
    }

    public void SetPlayer(PlayerControllerBase _player)
    {
        player = _player;
        Distran = transform.position - player.transform.position;
    }

    private void Update()
    {
        // Until SetPlayer runs, the camera stays at the Init pose.
        if(player)
            transform.position = player.transform.position + Distran;
    }
}
