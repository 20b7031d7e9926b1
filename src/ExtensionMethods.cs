/*
 * Static extension helpers for transforms, game objects, vectors, 2D colliders and non-public
 * reflection access, plus array-to-list conversion. Most helpers stand alone. GetNodePath builds
 * its result in a shared static string across recursive calls and empties it at the root. The axis
 * helpers log an error and return the vector unchanged for an unhandled axis.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using UnityEngine.EventSystems;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public static class ExtensionMethods
{
    #region Transform
    /// <summary>
    /// Accumulator for GetNodePath; it is empty between calls because the root step resets it.
    /// </summary>
    private static string nodePath = string.Empty;
    /// <summary>
    /// World resets world position and rotation, and Self resets local ones; local scale is set to
    /// one in both cases, and other Space values change nothing.
    /// </summary>
    public static void ResetTransform(this Transform trans, Space space)
    {
        if (space == Space.World)
        {
            trans.position = Vector3.zero;
            trans.rotation = Quaternion.identity;
            trans.localScale = Vector3.one;
        }
        else if (space == Space.Self)
        {
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// First tries Find on the direct children, then searches depth-first in child order, returning
    /// the first match or null.
    /// </summary>
    public static Transform FindDeepChild(this Transform trans, string childName)
    {
        Transform resultTrs = null;
        resultTrs = trans.Find(childName);
        if (resultTrs == null)
        {
            foreach (Transform trs in trans)
            {
                resultTrs = FindDeepChild(trs, childName);
                if (resultTrs != null)
                    return resultTrs;
            }
        }
        return resultTrs;
    }

    /// <summary>
    /// Scans the siblings for this transform; with no parent, or if it is not found, it logs an
    /// error and returns -1.
    /// </summary>
    public static int GetIndexInParent(this Transform me)
    {
        var parent = me.parent;
        if (parent != null)
        {
            for (var i = 0; i < parent.childCount; i++)
            {
                if (parent.GetChild(i) == me)
                {
                    return i;
                }
            }
        }
        Debugx.LogError("找不到指定的Transform");
        return -1;
    }

    /// <summary>
    /// 获取我下面的兄弟数量
    /// </summary>
    public static int GetMyBrotherCountBelowMe(this Transform me)
    {
        // Requires a parent; with 5 children and this one at index 1, the result is 5 - 1 - 1 = 3.
        var parent = me.parent;
        int index = 0;
        for (int j = 0; j < parent.childCount; j++)
        {
            if (parent.GetChild(j) == me)
            {
                index = j;
                break;
            }
        }
        return parent.childCount - 1 - index;
    }

    /// <summary>
    /// True when at least one component of type T is present; T may be an interface because the
    /// lookup uses a Type.
    /// </summary>
    public static bool HasComponent<T>(this Transform trans)
    {
        return trans.GetComponents(typeof(T)).Length == 0 ? false : true;
    }

    public static Transform GetParent(this GameObject gameObject)
    {
        return gameObject.transform.parent;
    }

    /// <summary>
    /// Walks up the ancestors, nearest first, comparing names; the child's own name is never
    /// checked.
    /// </summary>
    public static bool HasParent(this Transform child, string ParentName)
    {
        if (child.parent == null)
        {
            return false;
        }
        if (child.parent.name.Equals(ParentName))
        {
            return true;    
        }
        return HasParent(child.parent,ParentName);
    }

    /// <summary>
    /// For root A with child B and grandchild C, calling on C builds C, then B/C, then A/B/C; at A,
    /// which has no parent, it returns that path and clears the accumulator.
    /// </summary>
    public static string GetNodePath(this Transform trans)
    {
        if (nodePath == string.Empty)
        {
            nodePath = trans.name;
        }
        else
        {
            nodePath = trans.name + "/" + nodePath;
        }
        if (trans.parent != null)
        {
            return GetNodePath(trans.parent);
        }
        else
        {
            string path = nodePath;
            nodePath = string.Empty;
            return path;
        }
    }
    #endregion
    #region GameObject

    /// <summary>
    /// Same ancestor walk as the Transform version, going up through GetParentGameObject.
    /// </summary>
    public static bool HasParent(this GameObject child, string ParentName)
    {
        if (GetParent(child) == null)
        {
            return false;
        }
        if (GetParent(child).name.Equals(ParentName))
        {
            return true;
        }
        return HasParent(GetParentGameObject(child), ParentName);
    }

    /// <summary>
    /// Compares each ancestor's tag, nearest first, and returns false once the root is passed.
    /// </summary>
    public static bool HasParentWithTag(this GameObject child, string Tag)
    {
        if (GetParent(child) == null)
        {
            return false;
        }
        if (GetParent(child).tag.Equals(Tag))
        {
            return true;
        }
        return HasParentWithTag(GetParentGameObject(child), Tag);
    }

    /// <summary>
    /// Requires a parent, since it reads gameObject from transform.parent.
    /// </summary>
    public static GameObject GetParentGameObject(this GameObject gameObject)
    {
        return gameObject.transform.parent.gameObject;
    }

    public static bool HasComponent<T>(this GameObject gameObject)
    {
        return gameObject.GetComponents(typeof(T)).Length == 0 ? false : true;
    }

    /// <summary>
    /// Adds T only when no component of that type exists, so repeated calls leave one instance.
    /// </summary>
    public static void AddSingleComponent<T>(this GameObject gameObject)
    {
        if (gameObject.GetComponent(typeof(T)) == null)
        {
            gameObject.AddComponent(typeof(T));
        }
    }
    #endregion
    #region Vector
    /// <summary>
    /// Drops z.
    /// </summary>
    public static Vector2 ToVector2(this Vector3 vector3)
    {
        return new Vector2(vector3.x, vector3.y);
    }

    /// <summary>
    /// The new z is 0.
    /// </summary>
    public static Vector3 ToVector3(this Vector2 vector2)
    {
        return new Vector3(vector2.x, vector2.y, 0f);
    }

    public static Vector3 ResetZ(this Vector3 vector3)
    {
        return new Vector3(vector3.x, vector3.y, 0f);
    }

    /// <summary>
    /// Only the chosen component becomes absolute, so (-1, -2, 3) with Axis.X gives (1, -2, 3).
    /// </summary>
    public static Vector3 Abs(this Vector3 vector3, Axis axis)
    {
        switch (axis)
        {
            case Axis.X:
                return new Vector3(Mathf.Abs(vector3.x), vector3.y, vector3.z);
            case Axis.Y:
                return new Vector3(vector3.x, Mathf.Abs(vector3.y), vector3.z);
            case Axis.Z:
                return new Vector3(vector3.x, vector3.y, Mathf.Abs(vector3.z));
            default:
                Debugx.LogError("Axis输入非法");
                return vector3;
        }
    }

    /// <summary>
    /// Replaces one component with value and keeps the other two.
    /// </summary>
    public static Vector3 ModifyAxis(this Vector3 vector3, Axis axis, float value)
    {
        switch (axis)
        {
            case Axis.X:
                return new Vector3(value, vector3.y, vector3.z);
            case Axis.Y:
                return new Vector3(vector3.x, value, vector3.z);
            case Axis.Z:
                return new Vector3(vector3.x, vector3.y, value);
            default:
                Debugx.LogError("Axis输入非法");
                return vector3;
        }
    }

    /// <summary>
    /// Adds AddValue to the chosen component only.
    /// </summary>
    public static Vector3 AddValueOnAxis(this Vector3 vector3, Axis axis, float AddValue)
    {
        switch (axis)
        {
            case Axis.X:
                return new Vector3(vector3.x + AddValue, vector3.y, vector3.z);
            case Axis.Y:
                return new Vector3(vector3.x, vector3.y + AddValue, vector3.z);
            case Axis.Z:
                return new Vector3(vector3.x, vector3.y, vector3.z + AddValue);
            default:
                Debugx.LogError("Axis输入非法");
                return vector3;
        }
    }

    /// <summary>
    /// Negates the chosen component only.
    /// </summary>
    public static Vector3 OverturnAxis(this Vector3 vector3, Axis axis)
    {
        switch (axis)
        {
            case Axis.X:
                return new Vector3(-vector3.x, vector3.y, vector3.z);
            case Axis.Y:
                return new Vector3(vector3.x, -vector3.y, vector3.z);
            case Axis.Z:
                return new Vector3(vector3.x, vector3.y, -vector3.z);
            default:
                Debugx.LogError("Axis输入非法");
                return vector3;
        }
    }
    #endregion
    /// <summary>
    /// GetComponentInParent checks the collider's own object first, then its ancestors.
    /// </summary>
    public static Character GetCharacter(this Collider2D collider2D){
        return collider2D.GetComponentInParent<Character>();
    }

    public static Character GetCharacter(this RaycastHit2D raycastHit2D){
        // A hit with no collider yields null instead of searching.
        if (raycastHit2D.collider != null){
            return raycastHit2D.collider.GetCharacter();
        }
        return null;
    }

    #region Reflection

    /// <summary>
    /// 获取私有成员字段
    /// </summary>
    public static object GetPrivateField(this object instance, string fieldName)
    {
        // The lookup is on the runtime type with instance and non-public flags, so private fields
        // declared only on a base class are not found; a missing name makes GetField return null
        // and the call throw.
        return instance.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(instance);
    }

    /// <summary>
    /// 获取私有成员属性
    /// </summary>
    public static object GetPrivateProperty(this object instance, string propertyName)
    {
        // Same lookup rule as GetPrivateField, applied to properties, with no index arguments.
        return instance.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(instance, null);
    }

    /// <summary>
    /// 修改私有成员字段
    /// </summary>
    public static void SetPrivateField(this object instance, string fieldName, object value)
    {
        // The value must be assignable to the field's type, or SetValue throws.
        instance.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(instance, value);
    }


    /// <summary>
    /// 修改私有成员属性
    /// </summary>
    public static void SetPrivateProperty(this object instance, string propertyName, object value)
    {
        instance.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(instance, value, null);
    }

    /// <summary>
    /// 调用私有成员方法
    /// </summary>
    public static object InvokePrivateMethod(this object instance, string methodName, params object[] param)
    {
        // GetMethod by name alone throws if the method is overloaded, and param must match the
        // method's parameters.
        return instance.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(instance, param);
    }

    #endregion

    /// <summary>
    /// Each element is boxed by GetValue and cast to T, so an int[] gives a List&lt;int&gt;, while
    /// a mismatched T throws on the first element.
    /// </summary>
    public static List<T> ToList<T>(this System.Array array)
    {
        List<T> list = new List<T>(array.Length);
        for (int i = 0; i < array.Length; i++)
        {
            list.Add((T)array.GetValue(i));
        }
        return list;
    }
}
