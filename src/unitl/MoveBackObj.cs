/*
 * Moves the object back and forth along local x by 0.1 units each physics step, starting
 * rightward, turning left at x >= 75 and right again at x <= -55; isLeft holds the current
 * direction.
 */
using UnityEngine;

namespace Assets.scripts.unitl
{
    class MoveBackObj : MonoBehaviour
    {
        bool isLeft = false;
        void Start()
        {

        }
        void FixedUpdate()
        {
            if (isLeft)
            {
                transform.localPosition -= new Vector3(0.1f, 0, 0);
                if (transform.localPosition.x <= -55)
                {
                    isLeft = false;
                }
            }
            else
            {
                transform.localPosition += new Vector3(0.1f, 0, 0);
                if (transform.localPosition.x >= 75)
                {
                    isLeft = true;
                }
            }

        }
    }
}
