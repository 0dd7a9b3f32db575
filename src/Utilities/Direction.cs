/*
 * Reads and sets a GameObject's left or right facing through the sign of its local X scale. A
 * positive sign means Right and anything else means Left. Flipping negates only X, so the
 * magnitude and the Y and Z scales are kept.
 */
using UnityEngine;

namespace AlriLin.Utilities
{
    /// <summary>
    ///     進む方向を指定するクラス
    /// </summary>
    public static class Direction
    {
        public enum HorizontalDirectionEnum
        {
            Left,
            Right
        }

        /// <summary>
        ///     左右を逆にすることができます
        /// </summary>
        /// <param name="gameObject"></param>
        public static void InvertHorizontally(GameObject gameObject)
        {
            gameObject.transform.localScale = new Vector3(
                gameObject.transform.localScale.x * -1,
                gameObject.transform.localScale.y,
                gameObject.transform.localScale.z
            );
        }

        /// <summary>
        ///     左右を取得できます
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        public static HorizontalDirectionEnum GetHorizontalDirection(GameObject gameObject)
        {
            // Unity's Mathf.Sign returns 1 for zero, so a zero X scale counts as Right.
            return Mathf.Sign(gameObject.transform.localScale.x) > 0
                ? HorizontalDirectionEnum.Right
                : HorizontalDirectionEnum.Left;
        }

        /// <summary>
        ///     左右を同期できます
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="horizontalDirectionEnum"></param>
        public static void SyncDirection(GameObject gameObject, HorizontalDirectionEnum horizontalDirectionEnum)
        {
            // Flips only on a mismatch, so repeated calls with the same direction leave the scale
            // unchanged.
            if (GetHorizontalDirection(gameObject) != horizontalDirectionEnum)
            {
                InvertHorizontally(gameObject);
            }
        }

        /// <summary>
        ///     数字から向きを変換する
        /// </summary>
        /// <param name="convertNumber"></param>
        /// <returns>
        ///     入力された値によりその向きを返します。<br />
        ///     0以上であれば、Rightを<br />
        ///     それ以外は、Leftを返します。
        /// </returns>
        public static HorizontalDirectionEnum ConvertNumberToHorizontalDirectionEnum(float convertNumber)
        {
            // CompareTo treats 0 as not below zero, so 0 gives Right and -0.5 gives Left; NaN
            // compares below every number and gives Left.
            return convertNumber.CompareTo(0) >= 0 ? HorizontalDirectionEnum.Right : HorizontalDirectionEnum.Left;
        }
    }
}
