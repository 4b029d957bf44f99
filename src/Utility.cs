/*
 * Static helpers in two nested classes. Math casts fans of rays to look for a collider tagged
 * Player, and computes distances, directions and look rotations, with the height-ignoring variants
 * zeroing y first; Lookat_IgnoreHeight builds on Normalized_IgnoreHeight, Lookat builds on
 * Normalized, and IsLookat_Player calls LookAround once per ray. Text formats strings through one
 * StringBuilder per thread that every Format call reuses, so callers need no setup.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// 实用帮助函数集。
/// </summary>
public static class Utility
{
    public static class Math
    {
        /// <summary>
        /// Casts one ray straight ahead, then 70 pairs mirrored left and right about the Y axis,
        /// and returns at the first ray whose first hit is tagged Player; height is used as the ray
        /// length.
        /// </summary>
        public static bool IsLookat_Player(Transform Npc ,float Angle , float height)
        {
            float raycast_count = 70;

            if (LookAround(Npc , Quaternion.identity , height , Color.green))
            {
                return true;
            }

            // Angle is the full fan width, so each side spans Angle/2; with Angle 90 the step is
            // 45/70, about 0.643 degrees, and the last pair lies at ±45.
            float angle_unit = Angle/2 / raycast_count ;
            for ( int i = 0; i < raycast_count ; i++)
            {
                
                if ( LookAround(Npc , Quaternion.Euler(0 , (-1) * angle_unit *(i+1) , 0) , height , Color.green ) || LookAround(Npc , Quaternion.Euler(0 , angle_unit *(i+1) , 0) , height , Color.green ))
                {
                    return true;
                }
            }

            return false;

        }


        /// <summary>
        /// True only when the nearest collider along the rotated forward, within height, has the
        /// Player tag, so a nearer untagged collider blocks the check; otherwise it draws a blue
        /// debug ray and returns false.
        /// </summary>
        public static bool LookAround(Transform attacker, Quaternion eulerAngle , float height , Color DebugColor)
        {
            float _height;
            RaycastHit hit;

            if(Physics.Raycast(attacker.transform.position,eulerAngle * attacker.transform.forward ,out hit, height ) && hit.collider.CompareTag("Player"))
            {
                return true;
            }

            // The debug ray is full length on a miss; after a hit it is as long as the distance to
            // the hit object's transform, not to the hit point.
            if(hit.collider == null)
            {
                _height = height;
            }else
            {
                _height = Vector3.Distance(attacker.transform.position , hit.collider.gameObject.transform.position);
            }

            Debug.DrawRay(attacker.transform.position , eulerAngle * attacker.transform.forward.normalized *  _height , Color.blue);

            return false;
        }






        /// <summary>
        /// 获取位置向量之间的距离。
        /// 会忽略高度计算。
        /// </summary>
        /// <param name="fromPostion">起点位置向量。</param>
        /// <param name="toPostion">目标位置向量。</param>
        /// <returns>位置向量之间的距离。</returns>
        public static float Distance_IgnoreHeight(Vector3 fromPostion , Vector3 toPostion)
        {
            // Matching x and z return 0 whatever the heights; otherwise y is dropped, so (0,5,0)
            // to (3,0,4) gives 5.
            if (fromPostion.x == toPostion.x && fromPostion.z == toPostion.z)
            {
                return 0;
            }

            fromPostion.y = 0;
            toPostion.y = 0;

            return Vector3.Distance(fromPostion , toPostion);
        }


        /// <summary>
        /// 获取位置向量之间的距离。
        /// 会计算高度。
        /// </summary>
        /// <param name="fromPostion">起点位置向量。</param>
        /// <param name="toPostion">目标位置向量。</param>
        /// <returns>位置向量之间的距离。</returns>
        public static float Distance(Vector3 fromPostion, Vector3 toPostion)
        {
            return Vector3.Distance(fromPostion, toPostion);
        }





        /// <summary>
        /// 获取朝向四元数。
        /// 会忽略高度计算。
        /// </summary>
        /// <param name="_from">朝向起始对象的位置。</param>
        /// <param name="_target">朝向目标对象的位置。</param>
        /// <returns>计算出的朝向四元数。</returns>
        public static Quaternion Lookat_IgnoreHeight(Vector3 _from, Vector3 _target)
        {
            Vector3 _dir = Normalized_IgnoreHeight(_from, _target);
            // A zero offset normalizes to Vector3.zero, which LookRotation cannot use, so points
            // sharing x and z get identity; other results turn only about Y.
            if (_dir != Vector3.zero)
            {
                return Quaternion.LookRotation(_dir);
            }

            return Quaternion.identity;
        }


        /// <summary>
        /// 获取朝向四元数。
        /// 会计算高度。
        /// </summary>
        /// <param name="_from">朝向起始对象的位置。</param>
        /// <param name="_target">朝向目标对象的位置。</param>
        /// <returns>计算出的朝向四元数。</returns>
        public static Quaternion Lookat(Vector3 _from, Vector3 _target)
        {
            Vector3 _dir = Normalized(_from, _target);
            // Same guard, here for points that coincide in all three axes.
            if (_dir != Vector3.zero)
            {
                return Quaternion.LookRotation(_dir);
            }

            return Quaternion.identity;
        }
       





        /// <summary>
        /// 得到标准化的忽略高度的位置向量。
        /// 会忽略高度计算。
        /// </summary>
        /// <param name="fromPostion">起点标准化的位置向量。</param>
        /// <param name="toPostion">目标标准化的位置向量。</param>
        /// <returns>标准化的忽略高度的位置向量。</returns>
        public static Vector3 Normalized_IgnoreHeight(Vector3 fromPostion, Vector3 toPostion)
        {
            // Dropping y keeps the direction horizontal, and it is unit length unless the points
            // share x and z.
            fromPostion.y = 0;
            toPostion.y = 0;
            return (toPostion - fromPostion).normalized;
        }




        /// <summary>
        /// 得到标准化的位置向量。
        /// 会计算高度。
        /// </summary>
        /// <param name="fromPostion">起点标准化的位置向量。</param>
        /// <param name="toPostion">目标标准化的位置向量。</param>
        /// <returns>标准化的位置向量。</returns>
        public static Vector3 Normalized(Vector3 fromPostion, Vector3 toPostion)
        {
            return (toPostion - fromPostion).normalized;
        }

    }

    public static class Text
    {
        /// <summary>
        /// Starting capacity only; the builder grows for longer results.
        /// </summary>
        private const int StringBuilderCapacity = 1024;

        /// <summary>
        /// Each thread has its own builder, so concurrent calls don't overwrite each other's text;
        /// it starts null on every thread.
        /// </summary>
        [ThreadStatic]
        private static StringBuilder s_CachedStringBuilder = null;

        /// <summary>
        /// 根据格式化模板格式化字符串。
        /// </summary>
        /// <param name="format">字符串格式化模板。</param>
        /// <param name="arg0">要格式化的对象。</param>
        /// <returns>格式化后的字符串。</returns>
        public static string Format(string format, object arg0)
        {
            // The check only logs; the call still goes on to AppendFormat with the null format.
            if (format == null)
            {
                Debug.LogError("Format is invalid.");
            }

            CheckCachedStringBuilder();

            // Resetting the length drops the previous call's text but keeps the buffer; ToString
            // returns a new string that later calls don't change.
            s_CachedStringBuilder.Length = 0;
            s_CachedStringBuilder.AppendFormat(format, arg0);
            return s_CachedStringBuilder.ToString();
        }

        /// <summary>
        /// 根据格式化模板格式化字符串。
        /// </summary>
        /// <param name="format">字符串格式化模板。</param>
        /// <param name="arg0">要格式化的第一个对象。</param>
        /// <param name="arg1">要格式化的第二个对象。</param>
        /// <returns>格式化后的字符串。</returns>
        public static string Format(string format, object arg0, object arg1)
        {
            if (format == null)
            {
                Debug.LogError("Format is invalid.");
            }

            CheckCachedStringBuilder();

            s_CachedStringBuilder.Length = 0;
            s_CachedStringBuilder.AppendFormat(format, arg0, arg1);
            return s_CachedStringBuilder.ToString();
        }

        /// <summary>
        /// 根据格式化模板格式化字符串。
        /// </summary>
        /// <param name="format">字符串格式化模板。</param>
        /// <param name="arg0">要格式化的第一个对象。</param>
        /// <param name="arg1">要格式化的第二个对象。</param>
        /// <param name="arg2">要格式化的第三个对象。</param>
        /// <returns>格式化后的字符串。</returns>
        public static string Format(string format, object arg0, object arg1, object arg2)
        {
            if (format == null)
            {
                Debug.LogError("Format is invalid.");
            }

            CheckCachedStringBuilder();

            s_CachedStringBuilder.Length = 0;
            s_CachedStringBuilder.AppendFormat(format, arg0, arg1, arg2);
            return s_CachedStringBuilder.ToString();
        }

        /// <summary>
        /// 根据格式化模板格式化字符串。
        /// </summary>
        /// <param name="format">字符串格式化模板。</param>
        /// <param name="args">要格式化的多个对象。</param>
        /// <returns>格式化后的字符串。</returns>
        public static string Format(string format, params object[] args)
        {
            if (format == null)
            {
                Debug.LogError("Format is invalid.");
            }

            // As with format, a null args array is only logged.
            if (args == null)
            {
                Debug.LogError("Args is invalid.");
            }

            CheckCachedStringBuilder();

            s_CachedStringBuilder.Length = 0;
            s_CachedStringBuilder.AppendFormat(format, args);
            return s_CachedStringBuilder.ToString();
        }

        /// <summary>
        /// Needed before each use, because a thread that hasn't called Format yet still holds null
        /// in its copy of the field.
        /// </summary>
        private static void CheckCachedStringBuilder()
        {
            if (s_CachedStringBuilder == null)
            {
                s_CachedStringBuilder = new StringBuilder(StringBuilderCapacity);
            }
        }
    }
}
