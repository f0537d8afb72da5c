/*
 * Turns loosely typed config values into enums, numbers, vectors, colours and matrices, and adds
 * small GameObject and Transform shortcuts. Every parser swallows bad text and returns a default
 * rather than throwing. ToVector, ToColor and ToMatrix4x4 all go through ToFloats, which reads at
 * most four parts and leaves missing ones at 0. ToMatrix4x4 writes text into rows, and ToPosition
 * and ToRotation read rows 0 and 1 back as vectors.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Conversions of the level config's text values. Vectors are "x_y_z", colours "r_g_b_a" (0..1),
    /// matrices one row per '#' part ("px_py_pz#rx_ry_rz": row 0 position, row 1 euler rotation).
    /// Null or empty text gives the zero value (white for a colour, the first member for an enum).
    /// </summary>
    public static class Util
    {
        public static T ToEnum<T>(this object value) where T : struct
        {
            T result;
            // Parsing ignores case, and a failure leaves result at default(T). A numeric string
            // such as "3" parses even when no member has that value. A null value becomes an empty
            // string, so it fails.
            Enum.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), true, out result);
            return result;
        }

        public static int ToInt(this object value)
        {
            if (value is string)
            {
                int result;
                // NumberStyles.Integer allows a sign and surrounding whitespace but no decimal
                // point, so "1.5" fails and gives 0.
                int.TryParse((string)value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
                return result;
            }
            // Non-strings go through Convert.ToInt32. It gives 0 for null, rounds a double 2.5 to
            // 2 (to even), and throws on values it cannot convert.
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static float ToFloat(this object value)
        {
            if (value is string)
            {
                float result;
                // With the invariant culture the decimal separator is always '.', so "1,5" fails
                // and gives 0 on every device.
                float.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
                return result;
            }
            return Convert.ToSingle(value, CultureInfo.InvariantCulture);
        }

        public static bool ToBool(this string value)
        {
            bool result;
            // Only "true" or "false" in any case parse, so "1", "yes" and null all give false.
            bool.TryParse(value, out result);
            return result;
        }

        private static float[] ToFloats(string value, char split)
        {
            // There are always four slots, so callers can read f[0] to f[3] without checking the
            // length. Parts past the fourth are ignored, and an unparsable part becomes 0, so
            // "1_x" gives (1,0,0,0).
            float[] result = new float[4];
            if (!string.IsNullOrEmpty(value))
            {
                string[] values = value.Split(split);
                for (int i = 0; i < values.Length && i < 4; i++)
                {
                    result[i] = ToFloat(values[i]);
                }
            }
            return result;
        }

        public static Vector3 ToVector(string value, char split)
        {
            float[] f = ToFloats(value, split);
            return new Vector3(f[0], f[1], f[2]);
        }

        public static Color ToColor(string value, char split)
        {
            // An empty value returns early because ToFloats would give (0,0,0,0). A three-part
            // value such as "1_0_0" still gets alpha 0, which is fully transparent red.
            if (string.IsNullOrEmpty(value))
                return Color.white;
            float[] f = ToFloats(value, split);
            return new Color(f[0], f[1], f[2], f[3]);
        }

        public static Matrix4x4 ToMatrix4x4(this string value, char rowSplit, char split)
        {
            // Starts from the all-zero matrix, not identity, so any row the text does not supply
            // stays zero.
            Matrix4x4 matrix = default(Matrix4x4);
            if (!string.IsNullOrEmpty(value))
            {
                string[] rows = value.Split(rowSplit);
                for (int i = 0; i < rows.Length && i < 4; i++)
                {
                    float[] f = ToFloats(rows[i], split);
                    // A three-part row such as "1_2_3" is stored as (1,2,3,0).
                    matrix.SetRow(i, new Vector4(f[0], f[1], f[2], f[3]));
                }
            }
            return matrix;
        }

        public static Vector3 ToPosition(this Matrix4x4 matrix)
        {
            // Reads row 0, matching the layout ToMatrix4x4 writes. This is not the translation
            // column, so a matrix from Matrix4x4.TRS gives other values here.
            Vector4 row = matrix.GetRow(0);
            return new Vector3(row.x, row.y, row.z);
        }

        public static Vector3 ToRotation(this Matrix4x4 matrix)
        {
            Vector4 row = matrix.GetRow(1);
            return new Vector3(row.x, row.y, row.z);
        }

        public static bool IsNullOrEmpty<T>(ICollection<T> collection)
        {
            return collection == null || collection.Count == 0;
        }

        public static void OnActive(GameObject go, bool active)
        {
            if (go.activeSelf != active)
            {
                go.SetActive(active);
            }
        }

        public static void SetParentZero(this Transform transform, Transform parent)
        {
            // With worldPositionStays false the local values are kept, then reset, so the child
            // sits at the parent's origin with its rotation. Local scale is left unchanged.
            transform.SetParent(parent, false);
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }

        public static void SetPosZero(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
        }
    }

    public static class Tools
    {
        /// <summary>
        /// True with probability rate (0..1).
        /// </summary>
        public static bool RandomValue(float rate)
        {
            // Random.value includes both 0 and 1, so rate 0 never gives true, and rate 1 gives
            // false only when the value is exactly 1.
            return UnityEngine.Random.value < rate;
        }
    }
}
