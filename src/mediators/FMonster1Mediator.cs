/*
 * A monster that overrides only the per-frame update: while alive and with a player present, it
 * runs vigilance, findMove and attackDistance in that order.
 */
using puremvc.patterns.mediator;
using Spine.Unity;
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
public class FMonster1Mediator:FrameObjBaseMediator
{
    public void OnDestroy()
    {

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
