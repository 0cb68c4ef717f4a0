/*
 * Moves an object back and forth in local space along the line from startPos to endPos, pausing at
 * each end and shaking before each forward run. gameUpdate advances by speed along offSet's
 * direction and sets isStop at either end, after which invoke callbacks resume it. At the far end
 * it waits 1 s and returns slowly at speed 1. At the start it waits 2 s, shakes eight times by ddx
 * and ddy, then runs out fast at speed 4.5. isGoEnd sets the direction of the first run.
 */
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.model;
using DG.Tweening;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class JiyaUpMediator : GameBaseMediator
    {
        public bool isGoEnd;
        public Vector3 startPos;
        public Vector3 endPos;
        private float speed = 1f;
        public float ddx = 0.1f;
        public float ddy;
        private Vector3 offSet;
        public bool isStop;
        protected override void init()
        {
            // Computed once; for startPos (0,0,0) and endPos (0,3,0) its length is 3, so a run
            // stops once more than 2.9 has been covered.
            offSet = endPos - startPos;
        }

        protected override void gameUpdate()
        {
            if (isStop)
            {
                return;
            }
            if (isGoEnd)
            {
                transform.localPosition += offSet.normalized * speed * Time.deltaTime;
                // Arrives within 0.1 of endPos or past it, whatever the frame's step.
                if (Vector3.Distance(startPos, transform.localPosition) > offSet.magnitude - 0.1f)
                {
                    isStop = true;
                    invoke(backHandler, 1f);
                }
            }
            else
            {
                transform.localPosition -= offSet.normalized * speed * Time.deltaTime;
                // The return run uses the same test, measured from endPos.
                if (Vector3.Distance(endPos, transform.localPosition) > offSet.magnitude - 0.1f)
                {
                    isStop = true;
                    invoke(goDouDongHandler, 2f);
                }
            }
        }

        private void backHandler(object obj)
        {
            isStop = false;
            speed = 1;
            isGoEnd = false;
        }

        private void goDouDongHandler(object obj)
        {
            // Four left and four right nudges 0.1 s apart cancel out, so the shake ends where it
            // began before goHandler starts the run at 0.9 s.
            invoke(leftHandler, 0.1f);
            invoke(rightHandler, 0.2f);
            invoke(leftHandler, 0.3f);
            invoke(rightHandler, 0.4f);
            invoke(leftHandler, 0.5f);
            invoke(rightHandler, 0.6f);
            invoke(leftHandler, 0.7f);
            invoke(rightHandler, 0.8f);
            invoke(goHandler, 0.9f);
        }

        private void leftHandler(object obj)
        {
            transform.localPosition -= new Vector3(ddx, ddy, 0f);

        }

        private void rightHandler(object obj)
        {
            transform.localPosition += new Vector3(ddx, ddy, 0f);
        }

        private void goHandler(object obj)
        {
            isStop = false;
            speed = 4.5f;
            isGoEnd = true;
        }
    }
}
