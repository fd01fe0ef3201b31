/*
 * Extension methods that change one axis of a Transform's world position, or the x and y of its
 * local scale, while leaving the other components unchanged.
 */
using UnityEngine;

namespace Goodies.ExtensionMethods
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Transform.position is a Vector3 struct returned by value, so it is copied, changed and
        /// assigned back; setting position.x on the property directly would not compile.
        /// </summary>
        public static void SetX(this Transform transform, float x)
        {
            var position = transform.position;
            position.x = x;
            transform.position = position;
        }

        public static void SetY(this Transform transform, float y)
        {
            var position = transform.position;
            position.y = y;
            transform.position = position;
        }

        public static void SetZ(this Transform transform, float z)
        {
            var position = transform.position;
            position.z = z;
            transform.position = position;
        }

        /// <summary>
        /// Works on localScale, not world scale; z is read back from the current localScale so it
        /// stays as it was.
        /// </summary>
        public static void SetXYScale(this Transform transform, float x, float y)
        {
            var scale = new Vector3(x, y, transform.localScale.z);
            transform.localScale = scale;
        }

        /// <summary>
        /// Same as the float overload, with x and y taken from the vector.
        /// </summary>
        public static void SetXYScale(this Transform transform, Vector2 xyScale)
        {
            var scale = new Vector3(xyScale.x, xyScale.y, transform.localScale.z);
            transform.localScale = scale;
        }
    }
}
