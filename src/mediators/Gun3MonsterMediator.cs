/*
 * A stationary gun monster that faces the player each frame and fires one shell on a 40-tick
 * countdown while inside the bounds held by GamePorxy. init starts the self-requeuing doRun tick,
 * and gameUpdate updates isLeft, the facing and isJieBei for it. OnCollisionEnter2D lets player
 * contact hurt the player and lets dg and jnp objects hurt the monster. It has no boss-death
 * handling, so collisions count for as long as the monster is alive.
 */
using puremvc.patterns.mediator;
using Spine.Unity;
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
public class Gun3MonsterMediator:ObjBaseMediator
{
    public float startX;
    public float endX;

    /// <summary>
    /// This is set each frame from the player's side and used by creatDaodan to mirror the shot.
    /// </summary>
    public bool isLeft = true;

    /// <summary>
    /// This is the countdown in doRun ticks: 40 per full cycle.
    /// </summary>
    private int doNum = 40;

    private bool isJieBei = false;
    
    /// <summary>
    /// This holds the last dg object that hit, so each one does damage only once.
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
        // The count only moves while inside the bounds. Outside, it holds its value.
        if (isJieBei)
        {
            doNum--;
            // Starting from 40, the reload animation plays at the 31st counted tick. The sound and
            // shot come at the 39th, and the count resets to 40 with the idle animation at the
            // 40th.
            if (doNum == 9)
            {
                animation.state.SetAnimation(1,"gunReload1",false);
            }
            else if (doNum == 1)
            {
                animation.state.SetAnimation(1,"gunShoot",true);
                CreatUI.getInstance().creatObj("sounds/bb_pao", transform.parent.parent);
                // This is a single shell with a -90 z rotation, spawned 0.6 out and 0.7 up.
                // creatDaodan mirrors both for a left-facing monster.
                creatDaodan(new Vector3(0, 0, -90), new Vector3(0.6f, 0.7f, 0));
            }
            else if (doNum == 0)
            {
                doNum = 40;
                animation.state.SetAnimation(1,"gunIdle",true);
            }
        }

        invoke(doRun, 0.1f);
    }

    private void creatDaodan(Vector3 angle,Vector3 pos)
    {
        GameObject daodan = CreatUI.getInstance().creatObj("rzItem/bullet5", this.transform.parent);
        daodan.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        if (isLeft)
        {
            // When facing left, the shell is turned 180 about y on top of the given angle and the
            // x offset is subtracted. For example, a monster at local x 5 spawns it at 4.4.
            daodan.transform.eulerAngles = new Vector3(0,180,0)+angle;
            daodan.transform.localPosition = new Vector3(this.transform.localPosition.x-pos.x, this.transform.localPosition.y+pos.y, 0);
        }
        else
        {
            daodan.transform.eulerAngles = angle;
            daodan.transform.localPosition = new Vector3(this.transform.localPosition.x+pos.x, this.transform.localPosition.y+pos.y, 0);
        }
    }

    protected override void gameUpdate()
    {
        if (isDeath)
        { 
            return;
        }
        // SetAnimation runs only when currentState changed since the previous frame.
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
        // The bounds are strict, so a position on the edge counts as outside.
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
            // The repeat check means one dg object damages the monster only once, until a
            // different one hits.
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
            // jnp contacts bypass the repeat check and deal 1000.
            isLeftMove = false;
            isRightMove = false;
            subHp(1000);
        }
    }
}
}
