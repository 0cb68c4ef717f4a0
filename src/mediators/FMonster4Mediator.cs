/*
 * A monster with the watch, move and range update whose attack spawns one bullet8 object beside
 * itself. The bullet copies the monster's rotation and gets its direction through isLeft.
 */
using puremvc.patterns.mediator;
using Spine.Unity;
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
public class FMonster4Mediator:FrameObjBaseMediator
{
    public void OnDestroy()
    {

    }

    protected override void creatDaoguang(object obj = null)
    {
        CreatUI.getInstance().creatObj("sounds/bb_kuwu", transform.parent.parent);
        GameObject daodan = CreatUI.getInstance().creatObj("rzItem/bullet8", this.transform.parent);
        daodan.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        // Copying the rotation means a left-facing monster's bullet is also turned 180 about y.
        daodan.transform.eulerAngles = this.transform.eulerAngles;
        // A y rotation of exactly 180 means left. The bullet is then placed one unit to that side
        // and 0.8 up, in the shared parent's local space.
        if (this.transform.eulerAngles.y == 180)
        {
            daodan.GetComponent<Bullet8Mediator>().isLeft =true ;
            daodan.transform.localPosition = new Vector3(this.transform.localPosition.x-1, this.transform.localPosition.y+0.8f, 0);
        }
        else
        {
            daodan.GetComponent<Bullet8Mediator>().isLeft = false;
            daodan.transform.localPosition = new Vector3(this.transform.localPosition.x+1, this.transform.localPosition.y+0.8f, 0);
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
        findMove();
        attackDistance();
    }
}
}
