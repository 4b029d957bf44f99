/*
 * Keeps the main camera at a fixed offset from the level 2 player. Init sets the configured pose,
 * SetPlayer measures the offset from it, and Update reapplies the offset each frame.
 */
using UnityEngine;

public class Level_CameraController_2 : MonoBehaviour
{
    private Level2_PlayerController player;
    private Vector3 Distran = Vector3.zero;
    public void Init()
    {
        transform.position = Constant.Camera.level_2_cameraPos;
        transform.localEulerAngles = Constant.Camera.level_2_cameraRotate;
    }
    public void SetPlayer(Level2_PlayerController _player)
    {
        player = _player;
        Distran = transform.position - player.transform.position;
    }
    private void Update()
    {
        if (player)
            transform.position = player.transform.position + Distran;
    }
}
