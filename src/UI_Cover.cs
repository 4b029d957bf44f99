/*
 * UI behaviour with no logic of its own, opened as ui_Cover.
 */
using TinaX;
using TinaX.UIKit;
using TinaX.XComponent;
using UnityEngine;
using UnityEngine.UI;

public class UI_Cover : XUIBehaviour
{ 

}
