/*
 * Loading UI with no behaviour beyond closing itself when destroyed.
 */
using TinaX;
using TinaX.UIKit;
using TinaX.XComponent;
using UnityEngine;
using UnityEngine.UI;


public class UI_Load : XUIBehaviour
{
 
    public override void OnDisable()
    {
        base.OnDisable();
    }
    public override void OnDestroy()
    {
        Close();
        base.OnDestroy();
    }

}
