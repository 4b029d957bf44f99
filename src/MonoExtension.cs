/*
 * Extension helpers for Unity scene objects, plus small text and binary readers. Most Transform
 * and GameObject overloads forward to one shared implementation, so a change in behaviour belongs
 * in the method they forward to. Child searches walk the hierarchy by name, the clearing helpers
 * use deferred or immediate destruction, and the SetParent overloads either reset or keep the
 * local pose. ReadLine advances a caller-held position through a string, and Read7BitEncodedInt32
 * decodes a variable-length integer from a BinaryReader.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using System.Text;

public static class MonoExtension
{


	#region Component 的扩展
	/// <summary>
	/// 获取 Component 的值，如果没有则添加新组建
	/// </summary>
	/// <typeparam name="T">组件泛型</typeparam>
	/// <param name="obj">组件</param>
	/// <returns> 如果获取组件为空值，则会添加新的组建，返回新添加组件 </returns>
	public static T GetOrAddComponent<T>(this GameObject obj) where T : Component
	{
		// A component is added only when none of type T is found, so repeated calls return the
		// same instance.
		T t = obj.GetComponent<T>();
		if (t == null)
		{
			t = obj.AddComponent<T>();
		}
		return t;
	}

	/// <summary>
	/// 获取 Component 的值，如果没有则添加新组建
	/// </summary>
	/// <typeparam name="T">组件泛型</typeparam>
	/// <param name="obj">组件</param>
	/// <returns> 如果获取组件为空值，则会添加新的组建，返回新添加组件 </returns>
	public static T GetOrAddComponent<T>(this Transform obj) where T : Component
	{
		T t = obj.GetComponent<T>();
		if (t == null)
		{
			t = obj.gameObject.AddComponent<T>();
		}
		return t;
	}

	/// <summary>
	/// 在子物体中找到 T 类型 name 名称的组件
	/// </summary>
	/// <typeparam name="T">泛型</typeparam>
	/// <param name="_GO">查找组件 GameObject</param>
	/// <param name="name">要查找的组件名称</param>
	/// <returns>返回 T 类型 name 名称组件</returns>
	public static T GetComponentInChildrenName<T>(this GameObject _GO, string name) where T : Component
	{
		// GetComponentsInChildren includes the object itself and skips inactive objects by
		// default. The first component whose GameObject name matches, in hierarchy order, is
		// returned, or null when none does.
		var components = _GO.GetComponentsInChildren<T>();
		for (int i = 0; i < components.Length; i++)
		{
			if (components[i].name == name)
				return components[i];
		}

		return null;
	}
	/// <summary>
	/// 在子物体中找到 T 类型 name 名称的组件
	/// </summary>
	/// <typeparam name="T">泛型</typeparam>
	/// <param name="_GO">查找组件 Transform </param>
	/// <param name="name">要查找的组件名称</param>
	/// <returns>返回 T 类型 name 名称组件</returns>
	public static T GetComponentInChildrenName<T>(this Transform _GO, string name) where T : Component
	{
		return GetComponentInChildrenName<T>(_GO.gameObject, name);
	}

	/// <summary>
	/// 查找同级对象
	/// </summary>
	/// <param name="_GO">查找的组件</param>
	/// <param name="_PeersName">同级对象的名字</param>
	/// <returns>返回第一个找到的组件对象</returns>
	public static Transform FindPeers(this Transform _GO, string _PeersName)
	{
		// Requires a parent, because on a root transform parent is null and this throws. The
		// object itself can be returned when its own name matches.
		return _GO.parent.Find(_PeersName);
	}

	/// <summary>
	/// 查找同级对象
	/// </summary>
	/// <param name="_GO">查找的组件</param>
	/// <param name="_PeersName">同级对象的名字</param>
	/// <returns>返回第一个找到的组件对象</returns>
	public static Transform FindPeers(this GameObject _GO, string _PeersName)
	{
		return FindPeers(_GO.transform, _PeersName);
	}
	#endregion

	#region GameObject
	/// <summary>
	/// 在 from 中寻找 name 名称的子物体
	/// </summary>
	/// <param name="from">查找的物体</param>
	/// <param name="name">子物体的名字</param>
	/// <returns>返回 from 中寻找 name 名称的子物体</returns>
	public static GameObject FindChild(this GameObject from, string name)
	{
		return FindChildByName(from, name);
	}

	/// <summary>
	/// 在 from 中寻找 name 名称并且存在 Component T 的子物体
	/// </summary>
	/// <typeparam name="T">寻找 类型为 T 的组件</typeparam>
	/// <param name="from">寻找包含此 GameObject 名称并且 寻找到的包含 类型为 T 的组件</param>
	/// <param name="name">寻找包含此GameObject名称并且寻找到的GameObject</param>
	/// <returns>返回 T 的 寻找到的实例</returns>
	public static T FindChild<T>(this GameObject from, string name) where T : Component
	{
		T[] ts = from.GetComponentsInChildren<T>();


		foreach (T t in ts)
		{
			if (t.name.Equals(name))
			{
				return t;
			}
		}

		return null;
	}

	/// <summary>
	/// from 中寻找 name 名称的子物体
	/// </summary>
	/// <param name="from">查找的组件</param>
	/// <param name="name">子物体的名字</param>
	/// <returns>返回 from 中寻找 name 名称的子物体</returns>
	private static GameObject FindChildByName(this GameObject from, string name)
	{
		// Checks this object's name, then its direct children through Transform.Find, then
		// recurses into each grandchild, so every descendant is reached depth first. For example,
		// looking for C along the path A/B/C, the call on A fails both checks, and the recursion
		// on C then matches C's own name.
		if (from.name == name)
			return from;
		tempChild = from.transform.Find(name);
		if (tempChild != null)
			return tempChild.gameObject;
		//递归遍历所有子节点
		for (int i = 0; i < from.transform.childCount; i++)
		{
			for (int j = 0; j < from.transform.GetChild(i).childCount; j++)
			{
				tempChildGO = FindChildByName(from.transform.GetChild(i).GetChild(j).gameObject, name);
				if (tempChildGO != null)
					return tempChildGO;
			}

		}
		return null;
	}

	/// <summary>
	/// Scratch fields shared by all calls; each is read immediately after it is set, before the
	/// next recursive call overwrites it.
	/// </summary>
	static Transform tempChild;
	static GameObject tempChildGO;


	/// <summary>
	/// 清除所有的子物体
	/// </summary>
	/// <param name="parent">所属 transform 组件</param>
	public static void ClearChildren(this Transform parent)
	{
		if (parent.childCount == 0)
		{
			return;
		}
		// Destroy is deferred to the end of the frame, so childCount and the indexes stay fixed
		// during this forward loop.
		for (int i = 0; i < parent.childCount; i++)
		{
			GameObject.Destroy(parent.GetChild(i).gameObject);
		}
	}
	/// <summary>
	/// 清除所有的子物体
	/// </summary>
	/// <param name="parent">所属 GameObject 组件</param>
	public static void ClearChildren(this GameObject parent)
	{
		parent.transform.ClearChildren();

	}



	/// <summary>
	/// 清除所有的子物体(立刻)
	/// </summary>
	/// <param name="parent"></param>
	public static void ClearChildrenImmediate(this Transform parent)
	{
		if (parent.childCount == 0)
		{
			return;
		}
		// DestroyImmediate removes the child at once and shifts later indexes down, so the loop
		// runs from the last child to the first.
		for (int i = parent.childCount - 1; i >= 0; i--)
		{
			GameObject.DestroyImmediate(parent.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// 清除所有的子物体(立刻)
	/// </summary>
	/// <param name="parent"></param>
	public static void ClearChildrenImmediate(this GameObject parent)
	{
		parent.transform.ClearChildrenImmediate();

	}

	/// <summary>
	/// 重置 _GO 的父对象
	/// </summary>
	/// <param name="_GO">被重置父级的组件 GameObject</param>
	/// <param name="_ParentTransform">重置的父级组件 Transform </param>
	/// <param name="_ReSet">为 0 时重置本地坐标、角度、大小，否则不重置</param>
	public static void SetParent(this GameObject _GO, Transform _ParentTransform, int _ReSet = 0)
	{
		// Any value other than 0 uses Transform.SetParent with its default of keeping the world
		// position, rotation and scale.
		if (_ReSet == 0)
		{
			_GO.transform.SetParent(_ParentTransform, Vector3.zero, Quaternion.identity, Vector3.one);
		}
		else
		{
			_GO.transform.SetParent(_ParentTransform);
		}
	}

	/// <summary>
	/// 重置 _GO 的父对象
	/// </summary>
	/// <param name="_GO">被重置父级的组件 Transform </param>
	/// <param name="_ParentTransform">重置的父级组件 Transform </param>
	/// <param name="_ReSet">为 0 时重置本地坐标、角度、大小，否则不重置</param>
	public static void SetParent(this Transform _GO, Transform _ParentTransform, int _ReSet = 0)
	{
		if (_ReSet == 0)
		{
			_GO.SetParent(_ParentTransform, Vector3.zero, Quaternion.identity, Vector3.one);
		}
		else
		{
			_GO.SetParent(_ParentTransform);
		}
	}

	/// <summary>
	/// 重置 _GO 的父对象,并设置对象 LocalPosition
	/// </summary>
	/// <param name="_GO">被设置父级的组件 GameObject</param>
	/// <param name="_ParentTransform">设置的父级组件 Transform </param>
	/// <param name="_localPostion">相对于父对象的坐标</param>
	public static void SetParent(this GameObject _GO, Transform _ParentTransform, Vector3 _localPostion)
	{
		_GO.SetParent(_ParentTransform, _localPostion, Quaternion.identity, Vector3.one);
	}

	/// <summary>
	/// 设置父对象 并设置本地的坐标、角度、大小
	/// </summary>
	/// <param name="_GO">设置父级的组件 GameObject</param>
	/// <param name="_ParentTransform">设置父级组件 Transform</param>
	/// <param name="_localPostion">设置的本地坐标位置</param>
	/// <param name="_localRotation">设置的本地角度</param>
	/// <param name="_localScale">设置的本地大小</param>
	public static void SetParent(this GameObject _GO, Transform _ParentTransform, Vector3 _localPostion, Quaternion _localRotation, Vector3 _localScale)
	{
		_GO.transform.SetParent(_ParentTransform, _localPostion, _localRotation, _localScale);
	}

	/// <summary>
	/// 设置父级 并设置本地的坐标、角度、大小，
	/// </summary>
	/// <param name="_GO">设置父级的组件 Transform</param>
	/// <param name="_ParentTransform">设置的父级组件 Transform</param>
	/// <param name="_localPostion">设置的本地坐标位置</param>
	/// <param name="_localRotation">设置的本地角度</param>
	/// <param name="_localScale">设置的本地大小</param>
	public static void SetParent(this Transform _GO, Transform _ParentTransform, Vector3 _localPostion, Quaternion _localRotation, Vector3 _localScale)
	{
		// SetParent keeps the world pose, then the three local values overwrite it, so the result
		// depends only on the arguments and the new parent.
		_GO.SetParent(_ParentTransform);
		_GO.localPosition = _localPostion;
		_GO.localRotation = _localRotation;
		_GO.localScale = _localScale;
	}

	/// <summary>
	/// 设置这个物体自身及所有子物体的Layer
	/// </summary>
	/// <param name="_GO"></param>
	/// <param name="_layer"></param>
	/// <param name="_changeChildern">是否更改所有子物体Layer</param>
	public static void SetLayer(this Transform _GO, int _layer, bool _changeChildern)
	{
		// Recursion reaches every descendant when _changeChildern is true; when it is false, only
		// this object changes.
		_GO.gameObject.layer = _layer;
		if (_changeChildern)
		{
			for (int i = 0; i < _GO.childCount; ++i)
			{
				SetLayer(_GO.GetChild(i), _layer, _changeChildern);
			}
		}
	}
	/// <summary>
	/// 设置这个物体自身及所有子物体的Layer
	/// </summary>
	/// <param name="_GO"></param>
	/// <param name="_layer"></param>
	/// <param name="_changeChildern">是否更改所有子物体Layer</param>
	public static void SetLayer(this GameObject _GO, int _layer, bool _changeChildern)
	{
		_GO.transform.SetLayer(_layer, _changeChildern);
	}
	/// <summary>
	/// 设置这个物体自身及所有子物体的Tag
	/// </summary>
	/// <param name="_GO"></param>
	/// <param name="_tag"></param>
	/// <param name="_changeChildern">是否更改所有子物体Tag</param>
	public static void SetTag(Transform _GO, string _tag, bool _changeChildern)
	{
		// Declared without this, so it is called as MonoExtension.SetTag rather than on the
		// object. Children are tagged depth first when _changeChildern is true.
		_GO.gameObject.tag = _tag;
		if (_changeChildern)
		{
			for (int i = 0; i < _GO.childCount; ++i)
			{
				SetTag(_GO.GetChild(i), _tag, _changeChildern);
			}
		}
	}
	/// <summary>
	/// 设置这个物体自身及所有子物体的Tag
	/// </summary>
	/// <param name="_GO"></param>
	/// <param name="_tag"></param>
	/// <param name="_changeChildern">是否更改所有子物体Tag</param>
	public static void SetTag(GameObject _GO, string _tag, bool _changeChildern)
	{
		SetTag(_GO.transform, _tag, _changeChildern);
	}

	/// <summary>
	/// 重置 Transform 组件的 （本地坐标、角度、大小） Local 数据
	/// </summary>
	/// <param name="transform">Transform 组件</param>
	public static void ResetTransform(this Transform transform)
	{
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// 向对象添加子对象, 所有变换重置, 返回添加的对象
	/// </summary>
	/// <param name="parent"></param>
	/// <param name="prefab"></param>
	/// <returns></returns>
	public static GameObject AddChild(this GameObject parent, GameObject prefab)
	{
		// A null prefab returns null without instantiating anything. A null parent leaves the copy
		// at the scene root with the prefab's pose and layer.
		if (prefab == null)
		{
			return null;
		}
		GameObject go = GameObject.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			// Only the root copy takes the parent's layer; its children keep their own.
			go.layer = parent.layer;
		}
		return go;
	}
	#endregion

	public static void Clear(this StringBuilder builder)
	{
		// Removing the whole length empties the builder in place.
		builder.Remove(0, builder.Length);
	}

	/// <summary>
	/// Returns the next non-empty line starting at position and moves position past its terminator.
	/// \n, \r and \r\n all end a line, and runs of terminators are skipped, so blank lines are
	/// never returned. With "ab\r\ncd" from 0, the \r at index 2 gives "ab" and position 4 once the
	/// \n is consumed. The next call returns "cd" with position 6, and a third returns null.
	/// </summary>
	public static string ReadLine(this string rawString, ref int position)
	{
		// A negative position, or one at or past the end, returns null and leaves position
		// unchanged.
		if (position < 0)
		{
			return null;
		}

		var len = rawString.Length;
		var index = position;
		while (index < len)
		{
			var c = rawString[index];
			if (c == '\n' || c == '\r')
			{
				if (index > position)
				{
					var result = rawString.Substring(position, index - position);
					position = index + 1;

					if (c == '\r' && position < len && rawString[position] == '\n')
					{
						position++;
					}

					return result;
				}

				// A terminator met before any text advances both markers together, which is how
				// empty lines are skipped.
				index++;
				position++;
			}
			else
			{
				index++;
			}
		}

		// Text after the last terminator is returned as the final line, leaving position at the
		// end of the string.
		if (index > position)
		{
			var result = rawString.Substring(position, index - position);
			position = index;
			return result;
		}

		return null;
	}

	/// <summary>
	/// Decodes a little-endian base-128 integer: each byte adds its low seven bits at the next
	/// shift, and a set high bit means another byte follows. For example, bytes 0xAC 0x02 give 44
	/// at shift 0 and 2 at shift 7, so 44 + 256 = 300.
	/// </summary>
	public static int Read7BitEncodedInt32(this BinaryReader binaryReader)
	{
		var result = 0;
		var byteReadTotal = 0;
		while (true)
		{
			// At most five bytes are read; a sixth would start at shift 35, so the method throws
			// instead. Bits of the fifth byte beyond the 32 available are shifted out, and a set
			// top bit makes the result negative.
			if (byteReadTotal >= 5 * 7)
			{
				throw new System.Exception("7 bit encoded int is invalid.");
			}

			var result_tmp = binaryReader.ReadByte();

			result |= ((result_tmp & 0x7F) << byteReadTotal);
			byteReadTotal += 7;

			if ((result_tmp & 0x80) == 0)
			{
				break;
			}
		}

		return result;
	}

	public static bool InScene(this GameObject gameObject)
	{
		// An object counts as in a scene when its scene reports a non-null name.
		return gameObject.scene.name != null;
	}

}
