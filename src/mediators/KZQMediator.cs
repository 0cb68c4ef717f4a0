/*
 * Runs a switch that lights deng when struck by an object whose name prefix is dg, dispatching
 * ACTION_ATTACK_BACK and KZQ with its id. deng goes dark again after num ticks of 0.1 s without a
 * new hit. kzqHandler polls every 0.1 s for the object's whole life, and each hit resets the
 * countdown to num.
 */
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.model;
using DG.Tweening;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class KZQMediator : GameBaseMediator
    {
        public int num = 50;
        private int nowNum;
        public int id;
        public GameObject deng;
        protected override void init()
        {
            // With num 50 the light stays on for about 5 s after the latest hit.
            nowNum = num;
            deng.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
            invoke(kzqHandler, 0.1f);
        }

        private void kzqHandler(object obj)
        {
            // Once at zero the count stays there, so deng is hidden only once per countdown.
            if (nowNum > 0)
            {
                nowNum--;
                if (nowNum <= 0)
                {
                    deng.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
                }
            }
            invoke(kzqHandler, 0.1f);
        }

        protected override void gameUpdate()
        {

        }

        protected void OnCollisionEnter2D(Collision2D coll)
        {
            string[] collider = coll.gameObject.name.Split('_');
            if (collider[0] == "dg")
            {
                CreatUI.getInstance().creatObj("rzItem/hitObj", transform.parent).transform.localPosition = transform.localPosition;
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.KZQ, id);
                deng.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                nowNum = num;
            }
        }

    }
}
