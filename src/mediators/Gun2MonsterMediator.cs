/*
 * A stationary gun monster that turns to face the player every frame and fires a three-bullet
 * spread on a fixed countdown. It fires only while its world position lies inside the bounds held
 * by GamePorxy. init starts the self-rescheduling doRun tick, and gameUpdate keeps isLeft, the
 * facing and isJieBei current for that tick. OnCollisionEnter2D applies damage to and from the
 * player, dg objects and jnp objects. A BOSS_DEATH event halts firing and makes collisions
 * ignored.
 */
using puremvc.patterns.mediator;
using Spine.Unity;
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
public class Gun2MonsterMediator:ObjBaseMediator
{
    public float startX;
    public float endX;

    /// <summary>
    /// This is set every frame from the player's position in gameUpdate and copied to each bullet.
    /// </summary>
    public bool isLeft = true;

    /// <summary>
    /// This is the countdown for doRun ticks: 23 gives one full reload, shoot and idle cycle.
    /// </summary>
    private int doNum = 23;

    private bool isJieBei = false;

    /// <summary>
    /// Set only by bossDeath; once true, OnCollisionEnter2D ignores every contact.
    /// </summary>
    private bool isOver = false;

    /// <summary>
    /// This holds the last dg object that hit this monster, so each such object damages it once.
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
        // This starts the doRun loop. Each run that gets past the death check queues the next one
        // with the same 0.1 delay.
        invoke(doRun, 0.1f);

        // The listener is paired with the removal in OnDestroy.
        Dispatcher.getInstance().addEventListener(GlobalEvent.BOSS_DEATH, bossDeath);
    }
    public void OnDestroy()
    {
        Dispatcher.getInstance().removeEventListener(GlobalEvent.BOSS_DEATH, bossDeath);
    }
    private void bossDeath(GEvent evt)
    {
        // 10000 moves the count far from the values 9, 1 and 0 that trigger the reload and shot.
        // It would take 9991 counted ticks to reach 9 again.
        doNum = 10000;
        isOver = true;
    }

    private void doRun(object obj)
    {
        if (isDeath)
        {
            return;
        }
        // The count only advances inside the bounds. Outside, it keeps its value and resumes when
        // the monster is back in.
        if (isJieBei)
        {
            doNum--;
            // Starting from 23, the reload animation plays at the 14th counted tick. The sound and
            // three bullets come at the 22nd, and at the 23rd the count returns to 23 with the
            // idle animation.
            if (doNum == 9)
            {
                animation.state.SetAnimation(1,"gunReload1",false);
            }
            else if (doNum == 1)
            {
                CreatUI.getInstance().creatObj("sounds/bb_gun", transform.parent.parent);
                animation.state.SetAnimation(1,"gunShoot",true);
                creatBullet(new Vector3(0,0,0));
                creatBullet(new Vector3(0,0,30));
                creatBullet(new Vector3(0,0,-30));
            }
            else if (doNum == 0)
            {
                doNum = 23;
                animation.state.SetAnimation(1,"gunIdle",true);
            }
        }

        // This is requeued whether or not the count moved, so the loop only ends once isDeath is
        // set.
        invoke(doRun, 0.1f);
    }

    public void creatBullet(Vector3 angle)
    {
        GameObject daodan = CreatUI.getInstance().creatObj("rzItem/bullet1", this.transform.parent);
        daodan.transform.localScale = new Vector3(0.08f, 0.08f, 0.08f);
        // The offset is added to the monster's own rotation, so with the monster turned 180 the 30
        // and -30 bullets still fan around its facing.
        daodan.transform.eulerAngles = this.transform.eulerAngles + angle;
        daodan.GetComponent<BulletMediator>().isLeft = isLeft;
        // The bullet spawns 0.85 out to the facing side and 0.85 up, in the shared parent's local
        // space.
        if (isLeft)
        {
            daodan.transform.localPosition = new Vector3(this.transform.localPosition.x-0.85f, this.transform.localPosition.y+0.85f, 0);
        }
        else
        {
            daodan.transform.localPosition = new Vector3(this.transform.localPosition.x+0.85f, this.transform.localPosition.y+0.85f, 0);
        }
    }

    protected override void gameUpdate()
    {
        if (isDeath)
        { 
            return;
        }
        // SetAnimation runs only on frames where currentState differs from the previous frame's
        // value.
        if (currentState != previousState)
        {
            SetAnimation();
        }
        previousState = currentState;

        // With no player, the else branch runs and the monster turns to face left.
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
        // The comparisons are strict, so a position exactly on a bound counts as outside and
        // pauses the countdown.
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

        if (isOver)
        {
            return;
        }

        // Any contact with the player costs the player 1 hp, with no facing check.
        if (GamePorxy.getInstance().myPlyer!=null&&coll.gameObject==GamePorxy.getInstance().myPlyer.gameObject)
        {
            GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
        }

        string[] nameArr = coll.gameObject.name.Split('_');
        if (nameArr[0]=="dg")
        {
            if (dg!=coll.gameObject)
            {
                dg = coll.gameObject;
                // Both move flags are cleared before the damage is applied.
                isLeftMove = false;
                isRightMove = false;

                subHp(1);
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
            }
        }
        else if (nameArr[0]=="jnp")
        {
            // jnp contacts are not tracked in dg, so every one of them deals 1000.
            isLeftMove = false;
            isRightMove = false;
            subHp(1000);
        }
    }
}
}
