/*
 * A monster that runs vigilance, findMove and attackDistance each frame and replaces the base
 * collision handling. Touching the player hurts the player, unless the player's isCF flag is set,
 * in which case the monster itself can be hurt. Objects whose names start with dg or jnp also
 * damage it.
 */
using puremvc.patterns.mediator;
using Spine.Unity;
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
public class FMonster2Mediator:FrameObjBaseMediator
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

    protected override void OnCollisionEnter2D(Collision2D coll)
    {
        if (isDeath)
        {
            return;
        }

        if (GamePorxy.getInstance().myPlyer!=null&&coll.gameObject==GamePorxy.getInstance().myPlyer.gameObject)
        {
            // While isCF is set, the player loses no hp from this contact.
            if (GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isCF)
            {   
                if (isCFHurt==false)
                {
                    GameObject hit = CreatUI.getInstance().creatObj("eff/hit", this.transform.parent);
                    hit.transform.position = this.transform.position+new Vector3(0, 0.5f, 0);
                    hit.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

                    // Damage only lands when both share the same y rotation, for example monster
                    // and player both at 180. Otherwise only the hit effect appears.
                    if (this.transform.eulerAngles.y==GamePorxy.getInstance().myPlyer.transform.eulerAngles.y)
                    {
                        subHp(1);
                        // isCFHurt stops further isCF contact damage until it is cleared.
                        // backCHHurt is scheduled with a 0.05 delay.
                        isCFHurt = true;
                        invoke(backCHHurt, 0.05f);
                    }
                }
            }
            else
            {
                GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
            }
        }

        // Only the text before the first underscore is compared, so dg_1 matches dg. A name
        // without an underscore is compared whole.
        string[] nameArr = coll.gameObject.name.Split('_');
        if (nameArr[0]=="dg")
        {
            // dg keeps the last such object, so one object damages the monster once, however many
            // contacts it makes, until a different dg object hits.
            if (dg!=coll.gameObject)
            {
                dg = coll.gameObject;
                GameObject hit = CreatUI.getInstance().creatObj("eff/hit", this.transform.parent);
                hit.transform.position = this.transform.position+new Vector3(0, 0.5f, 0);
                hit.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

                if (this.transform.eulerAngles.y==GamePorxy.getInstance().myPlyer.transform.eulerAngles.y)
                {
                    subHp(1);
                }
                // This is dispatched for every new dg object, even when the facing check blocked
                // the damage.
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
            }
        }
        else if (nameArr[0]=="jnp")
        {
            // jnp contacts skip both the facing check and the repeat check.
            subHp(1000);
        }
    }
}
}
