/*
 * A monster with the watch, move and range update whose attack plays a sound, attaches an effect
 * object to itself and dispatches FYZHENGPING with the value 2.
 */
using puremvc.patterns.mediator;
using Spine.Unity;
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
public class FMonster3Mediator:FrameObjBaseMediator
{
    public void OnDestroy()
    {

    }

    protected override void creatDaoguang(object obj = null)
    {
        CreatUI.getInstance().creatObj("sounds/bb_jidi", transform.parent.parent);
        GameObject dg = CreatUI.getInstance().creatObj("eff/jump", this.transform);
        // The first part of this name is mdg, not the dg prefix that the collision handlers here
        // react to.
        dg.name = "mdg_1";
        dg.transform.localScale = new Vector3(2, 2, 2);
        dg.transform.eulerAngles = new Vector3(100, 0, 0);
        dg.transform.localPosition = new Vector3(2f, 0, 0);
        Dispatcher.getInstance().dispatchEvent(GlobalEvent.FYZHENGPING, 2);
    }

    protected override void gameUpdate()
    {
        if (isDeath)
        {
            return;
        }
        if (GamePorxy.getInstance().myPlyer==null)
        {
            return;
        }
        vigilance();
        findMove();
        attackDistance();
    }
}
}
