/*
 * A monster whose attack plays a sound and attaches an effect object as a child of itself, six
 * units ahead. Each frame while alive and with a player present it runs vigilance,
 * findMoveAndPatrol and attackDistance.
 */
using puremvc.patterns.mediator;
using Spine.Unity;
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
public class FMonster12Mediator:FrameObjBaseMediator
{
    public void OnDestroy()
    {

    }

    protected override void creatDaoguang(object obj = null)
    {
        CreatUI.getInstance().creatObj("sounds/bb_attack", transform.parent.parent);
        GameObject dg = CreatUI.getInstance().creatObj("eff/changmao", this.transform);
        // The first underscore-separated part of this name is mdg, which the dg checks in these
        // collision handlers do not match.
        dg.name = "mdg_1";
        dg.transform.localScale = new Vector3(3, 2, 3);
        if (this.transform.eulerAngles.y == 0)
        {
            dg.transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else
        {
            dg.transform.eulerAngles = new Vector3(0, 0, 0);
        }
        // The effect is a child, so this local x of 6 is measured in the monster's own rotated
        // space.
        dg.transform.localPosition = new Vector3(6f, 0.7f, 0);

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
        findMoveAndPatrol();
        attackDistance();
    }
}
}
