/*
 * A monster whose attack fires one bullet aimed at the player's position at the moment
 * creatDaoguang runs. Its per-frame update runs the watch, move-with-patrol and range routines,
 * and skips them while dead or with no player.
 */
using puremvc.patterns.mediator;
using Spine.Unity;
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
public class FMonster11Mediator:FrameObjBaseMediator
{
    public void OnDestroy()
    {

    }

    protected override void creatDaoguang(object obj = null)
    {
        float xx;
        // This is the slope angle from monster to player in radians, from dy/dx. Atan only returns
        // values between -90 and 90 degrees, so the branch below handles a player on the left.
        float angle = Mathf.Atan((GamePorxy.getInstance().myPlyer.transform.position.y - this.transform.position.y) / (GamePorxy.getInstance().myPlyer.transform.position.x - this.transform.position.x));
        if (GamePorxy.getInstance().myPlyer.transform.position.x >= this.transform.position.x)
        {
            // This converts radians to degrees using 3.14: for dx = 2 and dy = 2 the angle is
            // 0.785 rad, so xx is about 45.
            xx =  angle * 180 / 3.14f;
        }
        else
        {
            // The sign is flipped because the bullet is also turned 180 about y below, which
            // mirrors its z rotation. For dx = -2 and dy = 2, atan gives -0.785, so xx is 45 and
            // the bullet points up and to the left.
            xx =  -angle * 180 / 3.14f;
        }
        CreatUI.getInstance().creatObj("sounds/bb_dianqiu", transform.parent.parent);
        GameObject daodan = CreatUI.getInstance().creatObj("rzItem/bullet4", this.transform.parent);
        daodan.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        daodan.transform.eulerAngles = this.transform.eulerAngles;
        if (this.transform.eulerAngles.y == 180)
        {
            daodan.transform.localPosition = this.transform.localPosition+new Vector3(-0.7f, 0.65f, 0);
            daodan.transform.eulerAngles = new Vector3(0, 180, 0)+new Vector3(0, 0, xx);
        }
        else
        {
            daodan.transform.localPosition = this.transform.localPosition+new Vector3(0.7f, 0.65f, 0);
            daodan.transform.eulerAngles = new Vector3(0, 0, xx);
        }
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
