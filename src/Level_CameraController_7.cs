/*
 * Follow camera for level 7: Init sets a fixed configured pose, SetPlayer records the offset from
 * the player, and each frame the camera keeps that offset without rotating.
 */
using UnityEngine;

public class Level_CameraController_7 : MonoBehaviour
{
    PlayerControllerBase player;
    Vector3 Distran;
    public void Init()
    {
        transform.position = Constant.Camera.level_7_cameraPos;
        transform.localEulerAngles = Constant.Camera.level_7_cameraRotate;
       
    }

    public void SetPlayer(PlayerControllerBase _player)
    {
        player = _player;
        Distran = transform.position - player.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (player)
        {
            transform.position = player.transform.position + Distran;
        }
    }
}
