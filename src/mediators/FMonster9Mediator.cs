/*
 * A monster whose per-frame update only calls patrol, and only while it is alive and a player
 * exists. It adds no attack or collision override.
 */
using puremvc.patterns.mediator;
using Spine.Unity;
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
public class FMonster9Mediator:FrameObjBaseMediator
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
        patrol();
    }
}
}
