/*
 * Same pool shape for Spine: PopAsync delivers a PoolModel by callback; Push returns it.
 */
using System;
using UnityEngine;

public interface IPoolFactorySpine
{
    void PopAsync(string _name, Action<PoolModel> _callback, bool _active = true);
    void Push(PoolModel _pm);
}
