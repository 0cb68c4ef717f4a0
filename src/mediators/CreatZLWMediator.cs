/*
 * Spawner that places a "rzItem/shitou" object at its own local position under its parent once
 * from init, and again each time the invoke delay of 4 passes, because creatZLW reschedules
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
    public class CreatZLWMediator : GameBaseMediator
    {
        protected override void init()
        {
            creatZLW();
        }

        private void creatZLW(System.Object obj=null)
        {
            GameObject fie = CreatUI.getInstance().creatObj("rzItem/shitou", this.transform.parent);
            fie.transform.localPosition = this.transform.localPosition;
            invoke(creatZLW,4, null);
        }
    }
}
