/*
 * Pool contract: PopAsync hands a PoolModel to a callback; Push takes one back.
 */
using System;
using UnityEngine;

public interface IPoolFactoryGameObject
{
    void PopAsync(string _name , Action<PoolModel> _callback , bool _active=true);
    void Push(PoolModel _pm);
}
