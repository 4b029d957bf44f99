/*
 * On-screen joystick for the player. A press moves background under the pointer and shows it.
 * While held, OnDrag measures the pointer's offset from background's centre in radius units,
 * limits it through HandleInput, places the handle and passes the vector to the player controller.
 * Release zeroes the input, recentres the handle, returns background to its start and announces
 * the touch state through JoyStickTouch events.
 */
using TinaX;
using TinaX.UIKit;
using TinaX.XComponent;
using UnityEngine;
using UnityEngine.UI;

public class UI_JoyStick : XUIBehaviour
{
    public Canvas canvas { get; set; }
    public RectTransform baserect { get; set; }
    public RectTransform background { get; set; }
    public RectTransform handle { get; set; }

    /// <summary>
    /// Fixed is the default. Dynamic lets background follow the pointer. Any non-Fixed type hides
    /// background on release.
    /// </summary>
    public JoystickType joystickType = JoystickType.Fixed;

    [Inject]
    public IUIKit _UIKit { get; set; }

    private Vector2 input = Vector2.zero;
    private Vector2 center = new Vector2(0.5f, 0.5f);
    private Vector2 fixedPosition = Vector2.zero;
    private Vector2 startpos;
    /// <summary>
    /// With its default of 0, Dynamic mode shifts background on every nonzero drag.
    /// </summary>
    private float MoveThreshold;
    private bool isTouchMove;

    /// <summary>
    /// The setter stores the absolute value, so -0.2 becomes 0.2; magnitudes at or below it yield
    /// zero input.
    /// </summary>
    public float DeadZone
    {
        get { return deadZone; }
        set { deadZone = Mathf.Abs(value); }
    }
    float deadZone;
    private PlayerControllerBase PlayerController;
    private GameLogic gameLogic;


    public override void Start()
    {
        base.Start();

        // Centring pivots and anchors makes handle.anchoredPosition an offset from background's
        // centre, which OnDrag's input * radius depends on.
        background.pivot = center;
        handle.anchorMin = center;
        handle.anchorMax = center;
        handle.pivot = center;
        handle.anchoredPosition = Vector2.zero;
        fixedPosition = background.anchoredPosition;

        // Remembered so a release can put background back where it started.
        startpos = background.transform.localPosition;
        gameLogic = XCore.GetMainInstance().GetService<IGameLogic>() as GameLogic;
        PlayerController = gameLogic.GetPlayerController();

        EnableUpdate();
    }



    public override void OnDisable()
    {
        base.OnDisable();

        EnableUpdate(false);
    }
    private void SetMode()
    {
        if (joystickType == JoystickType.Fixed)
        {
            background.anchoredPosition = fixedPosition;
            background.gameObject.SetActive(true);
        }
        else
        {
            background.gameObject.SetActive(false);
        }
    }


    public override void Update()
    {
        base.Update();
        if (Input.GetMouseButtonDown(0))
        {

            // The press point, converted to baserect's local space, becomes background's anchored
            // position.
            background.anchoredPosition = ScreenPointToAnchoredPosition(Input.mousePosition);
            background.gameObject.SetActive(true);
            XEvent.Call(EventID.UI.JoyStickTouch, true, EventID.UI.Group);
            isTouchMove = true;
        }

        if (isTouchMove)
            OnDrag(Input.mousePosition);

        if (Input.GetMouseButtonUp(0))
        {
            isTouchMove = false;
            if (joystickType != JoystickType.Fixed)
            {
                background.gameObject.SetActive(false);
            }

            input = Vector2.zero;
            handle.anchoredPosition = Vector2.zero;
            if (PlayerController != null)
            {
                PlayerController.SetJoyStickPos(input);
            }
            XEvent.Call(EventID.UI.JoyStickTouch, false, EventID.UI.Group);
            // This runs for every type, undoing the move made at press time.
            background.transform.localPosition = startpos;
        }
    }

    public void OnDrag(Vector2 Pos)
    {

        Vector2 position = _UIKit.UICamera.WorldToScreenPoint(background.transform.position);
        Vector2 radius = background.sizeDelta / 2f;
        // Example: background 200 wide (radius 100), scaleFactor 1, pointer 150 px right of centre
        // gives input (1.5, 0). HandleInput clamps that to (1, 0), and the handle sits at 100.
        input = (Pos - position) / (radius * canvas.scaleFactor);
        HandleInput(input.magnitude, input.normalized, radius, _UIKit.UICamera);
        handle.anchoredPosition = input * radius;
        if (PlayerController != null)
        {
            PlayerController.SetJoyStickPos(input);

        }
    }

    public void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (joystickType == JoystickType.Dynamic && magnitude > MoveThreshold)
        {
            Vector2 difference = normalised * (magnitude - MoveThreshold) * radius;
            background.anchoredPosition += difference;
        }

        // Inside the dead zone input is zeroed; above 1 it is normalised to length 1; in between
        // it passes unchanged.
        if (magnitude > deadZone)
        {
            if (magnitude > 1)
                input = normalised;
        }
        else
        {
            input = Vector2.zero;
        }
    }

    private Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition)
    {
        Vector2 localPoint = Vector2.zero;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(baserect, screenPosition, _UIKit.UICamera, out localPoint);
        return localPoint;
    }
}
