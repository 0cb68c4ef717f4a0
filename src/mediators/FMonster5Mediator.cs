/*
 * A monster whose per-frame update, while it is alive and a player exists, runs only vigilance and
 * then feiFind, with no range check or attack override.
 */
using puremvc.patterns.mediator;
using Spine.Unity;
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
public class FMonster5Mediator:FrameObjBaseMediator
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
        feiFind();
    }
}
}
