/*
 * Holds four corner points; MathUnitl.isInFourPoint reads three as a box.
 */
using UnityEngine;

namespace Assets.scripts.model
{
    public class FourPointVO
    {
    public Vector3 lup;
    public Vector3 rup;
    public Vector3 ldp;
    public Vector3 rdp;
    }
}
