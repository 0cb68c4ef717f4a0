/*
 * Spawner that places a "rzItem/feidie" object at its own local position under its parent once
 * from init, and again each time the invoke delay of 8 passes, because creatFeidie reschedules
 * itself.
 */
using Assets.scripts.@global;
using Assets.scripts.lite;
using Assets.scripts.mediators;
using Assets.scripts.model;
using Assets.scripts.vo;
using System;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class CreatFeidieMediator : GameBaseMediator
    {
        protected override void init()
        {
            creatFeidie();
        }

        private void creatFeidie(System.Object obj = null)
        {
            GameObject fie = CreatUI.getInstance().creatObj("rzItem/feidie", this.transform.parent);
            fie.transform.localPosition = this.transform.localPosition;
            invoke(creatFeidie, 8, null);
        }
    }
}
