/*
 * Static helpers: drawing n distinct random integers from 0 to total-1, testing a point against an
 * axis-aligned box built from corner points, and testing two 2D segments for intersection, with
 * float and double tolerance comparisons beside them.
 */
using Assets.scripts.model;
using UnityEngine;

namespace Assets.scripts.unitl
{
    public class MathUnitl
    {
        /// <summary>
        /// Partial shuffle: each pick takes a random slot from a shrinking pool of unused values;
        /// keep n at or below total so the results stay distinct, e.g. total=5, n=2 gives two
        /// different values from 0 to 4.
        /// </summary>
        public static int[] getRandomSequence(int total, int n)
        {
            int[] tempArr = new int[total];
            int[] resultArr = new int[n];
            int tempIndex;
            for (int i = 0; i < total; i++)
            {
                tempArr[i] = i;
            }
            tempIndex = total - 1;
            for (int i = 0; i < n; i++)
            {
                // The integer overload excludes its upper bound, so the last unused slot tempIndex
                // can be picked.
                int randomIndex = Random.Range(0, tempIndex + 1);
                resultArr[i] = tempArr[randomIndex];
                // The last unused value moves into the slot just taken, so slots 0..tempIndex-1
                // hold only values not yet returned.
                tempArr[randomIndex] = tempArr[tempIndex];
                tempIndex--;
            }
            return resultArr;

        }
        public static bool isInFourPoint(Vector3 point, FourPointVO fpvo)
        {
            // The x range comes from lup and rup, the y range from ldp (bottom) and lup (top); rdp
            // and z are not read, and edges count as inside.
            float x1 = fpvo.lup.x;
            float x2 = fpvo.rup.x;
            float y1 = fpvo.ldp.y;
            float y2 = fpvo.lup.y;
            if ((point.x >= x1 && point.x <= x2) && (point.y >= y1 && point.y <= y2))
            {
                return true;
            }
            return false;
        }

        public static bool IsSegmentIntersectionWithSegment(Vector2 segment0Start, Vector2 segment0End, Vector2 segment1Start, Vector2 segment1End)
        {
            // Each segment is start + parameter * direction, with the parameter in 0..1.
            var p = segment0Start; var r = segment0End - segment0Start;
            var q = segment1Start; var s = segment1End - segment1Start;

            var d = q - p;
            // 2D cross product of the directions; zero means the segments are parallel.
            var rxs = r.x * s.y - r.y * s.x;
            var qpxr = d.x * r.y - d.y * r.x;

            // Parallel lines: collinear pairs meet where their spans along r overlap, other
            // parallel pairs never.
            if (MathUnitl.IsApproximately(rxs, 0))
            {
                if (MathUnitl.IsApproximately(qpxr, 0))
                {
                    float rr = r.x * r.x + r.y * r.y;
                    // t0 and t1 are the ends of the second segment projected onto r, measured in
                    // lengths of r.
                    float t0 = (d.x * r.x + d.y * r.y) / rr;
                    float t1 = t0 + (s.x * r.x + s.y * r.y) / rr;
                    return (t0 >= 0 || t1 >= 0) && (t0 <= 1 || t1 <= 1);
                }
                else
                    return false;
            }

            // Solving p + t*r = q + u*s with cross products; both parameters must lie in 0..1 for
            // the crossing to sit on both segments.
            float t = (d.x * s.y - d.y * s.x) / rxs;
            float u = qpxr / rxs;

            return t >= 0 && t <= 1 && u >= 0 && u <= 1;
        }

        public static bool IsApproximately(float a, float b)
        {
            return Mathf.Approximately(a, b);
        }

        /// <summary>
        /// Inclusive tolerance band, e.g. a=1.0, b=1.05, dvalue=0.1 gives true.
        /// </summary>
        public static bool IsApproximately(double a, double b, double dvalue)
        {
            double num = a - b;
            return num >= -dvalue && num <= dvalue;
        }
 
    }
}
