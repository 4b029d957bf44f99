/*
 * Names three joystick kinds: Fixed, Floating and Dynamic, numbered from zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 定义当前摇杆的类型,属性
/// </summary>
public enum JoystickType
{
    Fixed, Floating, Dynamic
}
