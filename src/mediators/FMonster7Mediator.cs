/*
 * A patrolling monster that uses the same update as the other patrol monsters and whose attack
 * spawns one bullet8 object. The bullet copies the monster's rotation and direction.
 */
using puremvc.patterns.mediator;
using Spine.Unity;
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
public class FMonster7Mediator:FrameObjBaseMediator
{
    public void OnDestroy()
    {

    }

    protected override void creatDaoguang(object obj = null)
    {
        CreatUI.getInstance().creatObj("sounds/bb_kuwu", transform.parent.parent);
        GameObject daodan = CreatUI.getInstance().creatObj("rzItem/bullet8", this.transform.parent);
        daodan.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        daodan.transform.eulerAngles = this.transform.eulerAngles;
        // A y rotation of exactly 180 counts as left. The spawn sits one unit to that side and
        // 0.95 up, which is higher than the 0.8 used by the other bullet8 monster.
        if (this.transform.eulerAngles.y == 180)
        {
            daodan.GetComponent<Bullet8Mediator>().isLeft =true ;
            daodan.transform.localPosition = new Vector3(this.transform.localPosition.x-1, this.transform.localPosition.y+0.95f, 0);
        }
        else
        {
            daodan.GetComponent<Bullet8Mediator>().isLeft = false;
            daodan.transform.localPosition = new Vector3(this.transform.localPosition.x+1, this.transform.localPosition.y+0.95f, 0);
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
