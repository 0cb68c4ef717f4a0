/*
 * A monster whose attack fires three physics-driven bullets from one point, each pushed harder
 * than the last. Its per-frame update runs vigilance, findMoveAndPatrol and attackDistance in that
 * order. The update skips all three while the monster is dead or no player exists.
 */
using puremvc.patterns.mediator;
using Spine.Unity;
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
public class FMonster10Mediator:FrameObjBaseMediator
{
    public void OnDestroy()
    {

    }

    protected override void creatDaoguang(object obj = null)
    {
        CreatUI.getInstance().creatObj("sounds/bb_kuwu", transform.parent.parent);
        for (int i = 0; i < 3; i++)
        {
            GameObject daodan = CreatUI.getInstance().creatObj("rzItem/bullet10", this.transform.parent);
            daodan.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            daodan.transform.eulerAngles = this.transform.eulerAngles;
            // The force grows with the loop index: i = 0, 1 and 2 give 110, 220 and 330 both
            // upward and sideways. All three bullets get the same 45-degree direction at
            // increasing strength.
            daodan.GetComponent<Rigidbody2D>().AddForce(Vector3.up*110*(i+1));
            // A y rotation of exactly 180 counts as facing left, and any other value sends the
            // bullets right. Either way they start one unit above the monster in the shared
            // parent's local space.
            if (this.transform.eulerAngles.y == 180)
            {
                daodan.GetComponent<Rigidbody2D>().AddForce(Vector3.left*110*(i+1));
                daodan.GetComponent<Bullet10Mediator>().isLeft = true;
                daodan.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y+1, 0);
            }
            else
            {
                daodan.GetComponent<Rigidbody2D>().AddForce(Vector3.right*110*(i+1));
                daodan.GetComponent<Bullet10Mediator>().isLeft = false;
                daodan.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y+1, 0);
            }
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
