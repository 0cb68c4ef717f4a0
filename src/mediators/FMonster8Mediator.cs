/*
 * A flying monster that moves with feiFind and checks attack range each frame. Its attack fires a
 * fan of three bullets aimed at the player. creatDaoguang works out the aim angle in degrees, and
 * creatBullet spawns each bullet with that angle plus its own offset.
 */
using puremvc.patterns.mediator;
using Spine.Unity;
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
public class FMonster8Mediator:FrameObjBaseMediator
{
    public void OnDestroy()
    {

    }

    protected override void creatDaoguang(object obj = null)
    {
        float xx;
        // This is the slope angle from monster to player in radians. Atan covers only -90 to 90
        // degrees, so the branch below mirrors it for a player on the left.
        float angle = Mathf.Atan((GamePorxy.getInstance().myPlyer.transform.position.y - this.transform.position.y) / (GamePorxy.getInstance().myPlyer.transform.position.x - this.transform.position.x));
        if (GamePorxy.getInstance().myPlyer.transform.position.x >= this.transform.position.x)
        {
            xx = angle * 180 / 3.14f;
        }
        else
        {
            // The value is negated because creatBullet turns left-side bullets 180 about y, which
            // mirrors the z rotation. For dx = -2 and dy = 2, xx is 45, aimed up and to the left.
            xx = -angle * 180 / 3.14f;
        }
        // This fires a centre bullet plus two spread 30 degrees to either side: for xx = 45 the
        // angles are 45, 75 and 15.
        creatBullet(new Vector3(0, 0, xx));
        creatBullet(new Vector3(0, 0, xx+30));
        creatBullet(new Vector3(0, 0, xx-30));
    }

    public void creatBullet(Vector3 angle)
    {
        GameObject daodan = CreatUI.getInstance().creatObj("rzItem/bullet2", this.transform.parent);
        daodan.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        bool isLeft = false;
        // The side is decided again from positions, not from the monster's rotation. An equal x
        // counts as left.
        if (this.transform.position.x >= GamePorxy.getInstance().myPlyer.transform.position.x)
        {
            isLeft = true;
        }
        daodan.GetComponent<Bullet2Mediator>().isLeft = isLeft;

        if (isLeft)
        {
            daodan.transform.eulerAngles = new Vector3(0, 180, 0) + angle;
            // The bullet spawns 0.85 to the chosen side at the monster's own height.
            daodan.transform.localPosition = new Vector3(this.transform.localPosition.x - 0.85f, this.transform.localPosition.y, 0);
        }
        else
        {
            daodan.transform.eulerAngles = angle;
            daodan.transform.localPosition = new Vector3(this.transform.localPosition.x + 0.85f, this.transform.localPosition.y, 0);
        }
    }

    protected override void gameUpdate()
    {
        if (isDeath)
        {
            return;
        }
        if (GamePorxy.getInstance().myPlyer == null)
        {
            return;
        }
        vigilance();
        feiFind();
        attackDistance();
    }
}
}
