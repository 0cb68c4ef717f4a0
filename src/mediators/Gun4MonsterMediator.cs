/*
 * A stationary gun monster that faces the player each frame and, on a countdown, fires one shell
 * aimed at the player's position at that moment. It counts only while inside the bounds held by
 * GamePorxy. init starts the self-requeuing doRun tick, gameUpdate updates facing and isJieBei,
 * and creatDaodan computes the aim angle. Collisions hurt the player on contact and hurt the
 * monster when dg or jnp objects hit it.
 */
using puremvc.patterns.mediator;
using Spine.Unity;
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
public class Gun4MonsterMediator:ObjBaseMediator
{
    public float startX;
    public float endX;

    public bool isLeft = true;

    /// <summary>
    /// The first cycle counts down from 23, and later cycles start from the 40 set at the reset.
    /// </summary>
    private int doNum = 23;

    private bool isJieBei = false;

    /// <summary>
    /// This holds the last dg object that hit, so each one damages the monster once.
    /// </summary>
    private GameObject dg;

    protected override void init()
    {
        downY = this.transform.localPosition.y;
        animation =  this.GetComponent<SkeletonAnimation>();
        animation.state.SetAnimation(1,"gunIdle",true);
        combatState = CombatStates.gun;

        // The monster starts with 1 hp.
        this.hp = 1;

        this.nowSpeed = 0.5f;
        // This starts the doRun loop, which requeues itself with the same 0.1 delay on each run
        // while alive.
        invoke(doRun, 0.1f);
    }
    public void OnDestroy()
    {
        
    }

    private void doRun(object obj)
    {
        if (isDeath)
        {
            return;
        }
        // The count only advances inside the bounds and holds its value outside.
        if (isJieBei)
        {
            doNum--;
            if (doNum == 9)
            {
                animation.state.SetAnimation(1,"gunReload1",false);
            }
            else if (doNum == 1)
            {
                animation.state.SetAnimation(1,"gunShoot",true);
                // creatDaodan reads the player's position, so the shot is skipped when there is no
                // player. The shoot animation still plays and the count still moves on.
                if (GamePorxy.getInstance().myPlyer != null)
                {
                    creatDaodan();
                }
            }
            else if (doNum == 0)
            {
                // The reset goes to 40, not the starting 23. The first cycle reloads at the 14th
                // counted tick and shoots at the 22nd, and every later cycle reloads at the 31st
                // and shoots at the 39th.
                doNum = 40;
                animation.state.SetAnimation(1,"gunIdle",true);
            }
        }

        invoke(doRun, 0.1f);
    }

    private void creatDaodan()
    {
        float xx;
        // This is the slope angle to the player in radians. Atan stays within -90 to 90 degrees,
        // so the side is handled below.
        float angle = Mathf.Atan((GamePorxy.getInstance().myPlyer.transform.position.y - this.transform.position.y) / (GamePorxy.getInstance().myPlyer.transform.position.x - this.transform.position.x));
        // This local flag is chosen from positions and is separate from the isLeft field. A player
        // at the same x counts as right.
        bool isLeft = false;
        if (GamePorxy.getInstance().myPlyer.transform.position.x >= this.transform.position.x)
        {
            xx =  angle * 180 / 3.14f;
        }
        else
        {
            // The value is negated because a left shell is turned 180 about y, which mirrors z.
            // For dx = -2 and dy = 2, xx is 45, aimed up and to the left.
            xx =  -angle * 180 / 3.14f;
            isLeft = true;
        }
        CreatUI.getInstance().creatObj("sounds/bb_dianqiu", transform.parent.parent);
        GameObject daodan = CreatUI.getInstance().creatObj("rzItem/bullet4", this.transform.parent);
        daodan.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        // The shell spawns 0.7 to the chosen side and 0.65 up, in the shared parent's local space.
        if (isLeft)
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
        // SetAnimation runs only on frames where currentState changed.
        if (currentState != previousState)
        {
            SetAnimation();
        }
        previousState = currentState;

        // With no player, the else branch turns the monster to face left.
        if (GamePorxy.getInstance().myPlyer!=null&&this.transform.position.x<GamePorxy.getInstance().myPlyer.transform.position.x)
        {
            isLeft = false;
            this.transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            isLeft = true;
            this.transform.eulerAngles = new Vector3(0, 180, 0);
        }
        jieBeiHandler();
    }

    private void jieBeiHandler()
    {
        // The bounds are strict, so sitting exactly on an edge pauses the countdown.
        if (this.transform.position.x>GamePorxy.getInstance().leftX&&this.transform.position.x<GamePorxy.getInstance().rightX&&this.transform.position.y>GamePorxy.getInstance().downY&&this.transform.position.y<GamePorxy.getInstance().upY)
        {
            isJieBei = true;
        }
        else
        {
            isJieBei = false;
        }
    }
    
    protected void OnCollisionEnter2D(Collision2D coll)
    {
        if (isDeath)
        {
            return;
        }

        // Any contact with the player while alive costs the player 1 hp.
        if (GamePorxy.getInstance().myPlyer!=null&&coll.gameObject==GamePorxy.getInstance().myPlyer.gameObject)
        {
            GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
        }

        string[] nameArr = coll.gameObject.name.Split('_');
        if (nameArr[0]=="dg")
        {
            // The repeat check lets each dg object damage the monster only once, until a different
            // one hits.
            if (dg!=coll.gameObject)
            {
                dg = coll.gameObject;
                isLeftMove = false;
                isRightMove = false;

                subHp(1);
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
            }
        }
        else if (nameArr[0]=="jnp")
        {
            // jnp contacts are not tracked and always deal 1000.
            isLeftMove = false;
            isRightMove = false;
            subHp(1000);
        }
    }
}
}
