/*
 * Bezier curve points in Bernstein form, for any number of control points in 2D or 3D, with
 * BinomialKoef supplying the binomial weights.
 */
using UnityEngine;

namespace Goodies.Utils
{
    public class Mathematics
    {
        public Mathematics()
        {
        }

        /// <summary>
        /// Sums C(n,i)·(1−t)^(n−i)·t^i·P[i]; with three points at t = 0.5, the weights are 0.25,
        /// 0.5 and 0.25. An empty array makes n = −1, so the loop is skipped and zero is returned.
        /// </summary>
        public static Vector2 Bezier2DPoint(float t, Vector2[] points)
        {
            var n = points.Length - 1;
            var point = Vector2.zero;
            for (var i = 0; i <= n; i++)
            {
                point += BinomialKoef(n, i)*Mathf.Pow(1 - t, n - i)*Mathf.Pow(t, i)*points[i];
            }
            return point;
        }

        public static Vector3 Bezier3DPoint(float t, Vector3[] points)
        {
            var n = points.Length - 1;
            // Vector2.zero converts implicitly to a Vector3 with z = 0.
            Vector3 point = Vector2.zero;
            for (var i = 0; i <= n; i++)
            {
                point += BinomialKoef(n, i)*Mathf.Pow(1 - t, n - i)*Mathf.Pow(t, i)*points[i];
            }
            return point;
        }

        /// <summary>
        /// Multiplies (n+1−i)/i for i = 1..k in floats and rounds to correct float error; C(4,2) =
        /// 4/1 · 3/2 = 6.
        /// </summary>
        public static int BinomialKoef(int n, int k)
        {
            var product = 1f;
            for (var i = 1; i <= k; i++)
            {
                product *= (float) (n + 1 - i)/i;
            }
            return Mathf.RoundToInt(product);
        }
    }
}
