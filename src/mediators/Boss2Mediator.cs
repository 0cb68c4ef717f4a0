/*
 * Drives a Spine-animated boss that loops through a fixed ten-step pattern of moves and attacks,
 * takes damage from certain colliding objects, and plays out a death sequence before destroying
 * itself. After init, runEnterHandler reschedules itself every 0.1 s and acts as the main clock:
 * it counts stopNum down and, at zero, advances typeIndex and calls run. run looks up
 * runTypeArr[typeIndex] to pick the step. The two moving steps set isRun so that gameUpdate slides
 * the boss toward startX or endX, while the attack steps schedule their shots and set stopNum.
 * Death sets isDeath, which turns the same clock into an explosion counter and then an alpha fade,
 * ending in overHandler.
 */
using Assets.scripts.@global;
using Assets.scripts.control;
using Assets.scripts.ievent;
using Assets.scripts.model;
using UnityEngine;

namespace Assets.scripts.mediators
{
  public class Boss2Mediator : GameBaseMediator
  {
    /// <summary>
    /// Collider whose isTrigger flag startHandler turns on, and talkGoon later turns back off.
    /// </summary>
    public GameObject floor;
    /// <summary>
    /// Set from the facing at the start of each move, where a y rotation of 0 means true. It
    /// decides the travel sign, bullet mirroring and jump direction.
    /// </summary>
    private bool isLeft = true;
    /// <summary>
    /// Horizontal local-x bounds that end each sliding move.
    /// </summary>
    public float startX;
    public float endX;
    /// <summary>
    /// Units per second for step type 0; the charge (type 2) moves at four times this, 8 units per
    /// second.
    /// </summary>
    private float nowSpeed = 2f;
    public bool isRun;
    /// <summary>
    /// Countdown in 0.1 s ticks. When it reaches zero, the next pattern step begins, so 45 means
    /// about 4.5 s.
    /// </summary>
    private int stopNum;
    private Spine.Unity.SkeletonAnimation animation;
    private int typeIndex;
    /// <summary>
    /// Hits left. Each qualifying hit removes 1, and a "jnp" hit removes 1000.
    /// </summary>
    private int hp = 60;
    private bool isDeath;
    /// <summary>
    /// Number of explosion ticks left after death, set to 30 when the boss dies.
    /// </summary>
    private int bzNum;
    private bool isRemove;
    /// <summary>
    /// Matched against the int carried by BOSS_SHOW and BOSS_RUN so that only this boss reacts.
    /// </summary>
    public int bossId = 0;
    private GameObject dg;

    /// <summary>
    /// Pattern of step types used by run: 0 back-move, 1/3/5 the three volleys, 2 charge, 4 jump.
    /// typeIndex wraps after the tenth entry.
    /// </summary>
    private int[] runTypeArr = new int[10] { 0, 1, 2, 3, 4, 0, 2, 5, 2, 4 };

    protected override void init()
    {
      animation = GetComponent<Spine.Unity.SkeletonAnimation>();
      hp = 60;
      // Starts the 0.1 s tick loop, which continues until the object is destroyed.
      invoke(runEnterHandler, 0.1f);

      Dispatcher.getInstance().addEventListener(GlobalEvent.BOSS_SHOW, bossShowHandler);
      Dispatcher.getInstance().addEventListener(GlobalEvent.BOSS_RUN, bossRunHandler);
    }

    public void OnDestroy()
    {
      // Removes the listeners added in init, so that a destroyed boss receives no more BOSS_SHOW
      // or BOSS_RUN events.
      Dispatcher.getInstance().removeEventListener(GlobalEvent.BOSS_SHOW, bossShowHandler);
      Dispatcher.getInstance().removeEventListener(GlobalEvent.BOSS_RUN, bossRunHandler);
    }

    void bossShowHandler(GEvent evt)
    {
      int id = (int)evt.data;
      if (id != bossId)
        return;
      startHandler();
    }

    void bossRunHandler(GEvent evt)
    {
      int id = (int)evt.data;
      if (id != bossId)
        return;
      // The first step runs 1 s later. typeIndex starts at 0, so the pattern opens with backPoint.
      invoke(run, 1.0f);
    }

    /// <summary>
    /// Tick handler with three exclusive phases: fading out (isRemove), exploding (isDeath), and
    /// normal play. Each branch reschedules the tick, except that the fade hands off to
    /// overHandler.
    /// </summary>
    void runEnterHandler(object obj)
    {
      if (isRemove)
      {
        var sk = GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton;
        // Alpha drops by 0.1 per tick, so a fully opaque boss fades out in about ten ticks before
        // overHandler runs 1 s later.
        sk.A -= .1f;
        if (sk.A > 0)
        {
          invoke(runEnterHandler, .1f);
        }
        else
        {
          invoke(overHandler, 1);
        }
        return;
      }
      if (isDeath)
      {

        // Starting from 30, the values 29 down to 0 each spawn a sound and five debris objects
        // within ±1.5 x and 0–1.5 y. That makes 30 bursts, and the 31st tick switches to the fade.
        bzNum--;
        if (bzNum >= 0)
        {
          CreatUI.getInstance().creatObj("sounds/bb_hit", transform.parent.parent);
          for (var i = 0; i < 5; i++)
          {
            float xd = Random.Range(-1.5f, 1.5f);
            float yd = Random.Range(0, 1.5f);

            var deathObj = CreatUI.getInstance().creatObj("rzItem/m_deathObj", transform.parent);
            deathObj.transform.localPosition = transform.localPosition + new Vector3(xd, yd, 0);
          }
        }
        else
        {
          isRemove = true;
          animation.state.SetAnimation(0, "Die", false);
        }
        invoke(runEnterHandler, .1f);
        return;
      }
      // While a move is in progress, stopNum stays 0, so this block does nothing. The next step
      // only starts after a move or attack has set a positive countdown.
      if (stopNum > 0)
      {
        stopNum--;
        if (stopNum <= 0)
        {
          typeIndex++;
          if (typeIndex >= runTypeArr.Length)
          {
            typeIndex = 0;
          }
          run();
        }
      }

      invoke(runEnterHandler, .1f);
    }


    void overHandler(object obj)
    {
      // On map 122 only, control passes to a talk sequence before the boss is removed. The camera
      // flag and the player's control and move flags are switched off first.
      if (GamePorxy.getInstance().mapId == 122)
      {
        var cc = GameObject.Find("Main Camera").GetComponent<CameraControl>();
        cc.isJqDownLeft = false;
        Dispatcher.getInstance().dispatchEvent(GlobalEvent.TALK_START);

        GamePorxy.getInstance().myPlyer.GetComponent<HeroControl>().isCtr = false;
        GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isLeftMove = false;
        GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isRightMove = false;
      }
      Destroy(gameObject);
    }

    public void startHandler()
    {
      // For map 122, the floor goes back to solid after 2 s through talkGoon. On other maps it
      // stays a trigger.
      floor.GetComponent<BoxCollider2D>().isTrigger = true;
      invoke(zhengping, .85f);

      if (GamePorxy.getInstance().mapId == 122)
      {
        invoke(talkGoon, 2);
      }
    }

    void zhengping(object obj)
    {
      Dispatcher.getInstance().dispatchEvent(GlobalEvent.FYZHENGPING, 2);
    }

    void talkGoon(object obj)
    {
      floor.GetComponent<BoxCollider2D>().isTrigger = false;
      Dispatcher.getInstance().dispatchEvent(GlobalEvent.JUQING_RUN);
    }

    public void run(object obj = null)
    {
      // Type values outside 0–5 are ignored. No step would start and nothing would set stopNum, so
      // the pattern would stall.
      if (isDeath)
        return;
      switch (runTypeArr[typeIndex])
      {
        case 0:
          backPoint();
          break;
        case 1:
          attack1();
          break;
        case 2:
          chongfeng();
          break;
        case 3:
          attack2();
          break;
        case 4:
          jump();
          break;
        case 5:
          attack3();
          break;
      }
    }

    void backPoint()
    {
      if (isDeath)
        return;
      isRun = true;
      animation.state.SetAnimation(0, "Move_Back_", true);
      // The move direction is frozen here from the current facing. typeHandler0 then moves +x when
      // isLeft is true and −x otherwise.
      if (transform.eulerAngles.y == 0)
        isLeft = true;
      else
        isLeft = false;
    }

    void attack1()
    {
      if (isDeath)
        return;
      // Three volleys 0.7 s apart, then Idle at 2.8 s. The stopNum of 45 ticks (about 4.5 s)
      // outlasts these, so the next step starts after the volleys finish.
      invoke(fire1, .7f);
      invoke(fire1, 1.4f);
      invoke(fire1, 2.1f);
      invoke(fireOver, 2.8f);
      stopNum = 45;
    }

    void fire1(object obj)
    {
      if (isDeath)
        return;
      animation.state.SetAnimation(0, "Attack1", false);
      CreatUI.getInstance().creatObj("sounds/bb_gun", transform.parent.parent);
      creatBullet(new Vector3(0, 0, 0), new Vector3(1.5f, 1.1f, 0));
      creatBullet(new Vector3(0, 0, 30), new Vector3(1.5f, 1.1f, 0));
      creatBullet(new Vector3(0, 0, 60), new Vector3(1.5f, 1.1f, 0));
    }

    void fireOver(object obj)
    {
      if (isDeath)
        return;
      animation.state.SetAnimation(0, "Idle", true);
    }

    void attack2()
    {
      if (isDeath)
        return;
      invoke(fire2, .7f);
      invoke(fire2, 1.4f);
      invoke(fire2, 2.1f);
      invoke(fireOver, 2.8f);
      stopNum = 45;
    }

    void fire2(object obj)
    {
      if (isDeath)
        return;
      animation.state.SetAnimation(0, "Attack3", false);
      // Each of the three shots in this attack also fires a second projectile 0.2 s after the
      // bullets.
      invoke(fire2_1, .2f);

      CreatUI.getInstance().creatObj("sounds/bb_gun", transform.parent.parent);
      creatBullet(new Vector3(0, 0, 0), new Vector3(1.5f, 1.1f, 0));
      creatBullet(new Vector3(0, 0, 30), new Vector3(1.5f, 1.1f, 0));
      creatBullet(new Vector3(0, 0, 60), new Vector3(1.5f, 1.1f, 0));
    }

    void fire2_1(object obj)
    {
      if (isDeath)
        return;
      CreatUI.getInstance().creatObj("sounds/bb_pao", transform.parent.parent);
      creatDaodan(new Vector3(0, 0, -45), new Vector3(0, 1.6f, 0));
    }

    void attack3()
    {
      if (isDeath)
        return;
      invoke(fire3, .7f);
      invoke(fire3, 1.4f);
      invoke(fire3, 2.1f);
      invoke(fireOver, 2.8f);
      stopNum = 45;
    }

    void fire3(object obj)
    {
      if (isDeath)
        return;
      animation.state.SetAnimation(0, "Attack4", false);

      CreatUI.getInstance().creatObj("sounds/bb_gun", transform.parent.parent);
      // Same 0°/30°/60° fan as fire1, but spawned 1.5 units up instead of 1.1, plus a second
      // projectile fired at the same moment.
      creatBullet(new Vector3(0, 0, 0), new Vector3(1.5f, 1.5f, 0));
      creatBullet(new Vector3(0, 0, 30), new Vector3(1.5f, 1.5f, 0));
      creatBullet(new Vector3(0, 0, 60), new Vector3(1.5f, 1.5f, 0));
      CreatUI.getInstance().creatObj("sounds/bb_pao", transform.parent.parent);
      creatDaodan(new Vector3(0, 0, -90), new Vector3(2, .5f, 0));
    }

    void chongfeng()
    {
      if (isDeath)
        return;
      // The charge starts after a 0.5 s wind-up. The actual movement happens in typeHandler2 once
      // cfStart sets isRun.
      animation.state.SetAnimation(0, "Attack_C_Type1", false);
      invoke(cfStart, .5f);
    }

    void cfStart(object obj)
    {
      if (isDeath)
        return;
      isRun = true;
      animation.state.SetAnimation(0, "Move_Front_", true);
      if (transform.eulerAngles.y == 0)
        isLeft = true;
      else
        isLeft = false;
    }

    void jump()
    {
      if (isDeath)
        return;
      animation.state.SetAnimation(0, "Attack_F", false);
      // The same 1500 force is applied sideways and upward, toward −x when isLeft and toward +x
      // otherwise.
      if (isLeft)
      {
        GetComponent<Rigidbody2D>().AddForce(Vector3.left * 1500);
        GetComponent<Rigidbody2D>().AddForce(Vector3.up * 1500);
      }
      else
      {
        GetComponent<Rigidbody2D>().AddForce(Vector3.right * 1500);
        GetComponent<Rigidbody2D>().AddForce(Vector3.up * 1500);
      }
      invoke(jumpOverHandler, .3f);
      invoke(zhengping, .5f);
    }

    void jumpOverHandler(object obj)
    {
      if (isDeath)
        return;
      animation.state.SetAnimation(0, "Idle", false);
      // Resumes the pattern 2 s later (20 ticks).
      stopNum = 20;
    }

    /// <summary>
    /// Spawns a bullet that mirrors around the boss. For example, with the boss at local x=5, pos
    /// (1.5, 1.1) and isLeft, the bullet appears at x=3.5, y+1.1 and rotated 180° about y plus the
    /// given angle. Otherwise it appears at x=6.5 with just the given angle.
    /// </summary>
    public void creatBullet(Vector3 angle, Vector3 pos)
    {
      GameObject bullet = CreatUI.getInstance().creatObj("rzItem/bullet2", transform.parent);
      bullet.transform.localScale = new Vector3(.1f, .1f, .1f);
      bullet.GetComponent<Bullet2Mediator>().isLeft = isLeft;
      if (isLeft)
      {
        bullet.transform.eulerAngles = new Vector3(0, 180, 0) + angle;
        bullet.transform.localPosition = new Vector3(transform.localPosition.x - pos.x, transform.localPosition.y + pos.y, 0);
      }
      else
      {
        bullet.transform.eulerAngles = angle;
        bullet.transform.localPosition = new Vector3(transform.localPosition.x + pos.x, transform.localPosition.y + pos.y, 0);
      }
    }

    public void creatDaodan(Vector3 angle, Vector3 pos)
    {
      GameObject daodan = CreatUI.getInstance().creatObj("rzItem/bullet3", transform.parent);
      // Uses the same mirroring rule as creatBullet, but with a larger scale and without setting
      // any facing flag on the projectile.
      daodan.transform.localScale = new Vector3(2, 2, 2);
      if (isLeft)
      {
        daodan.transform.eulerAngles = new Vector3(0, 180, 0) + angle;
        daodan.transform.localPosition = new Vector3(transform.localPosition.x - pos.x, transform.localPosition.y + pos.y, 0);
      }
      else
      {
        daodan.transform.eulerAngles = angle;
        daodan.transform.localPosition = new Vector3(transform.localPosition.x + pos.x, transform.localPosition.y + pos.y, 0);
      }
    }

    protected override void gameUpdate()
    {
      if (isDeath)
        return;
      // Both handlers check the current step type themselves, so at most one of them moves the
      // boss on a given frame.
      if (isRun)
      {
        typeHandler0();
        typeHandler2();
      }
    }

    void typeHandler0()
    {
      if (runTypeArr[typeIndex] == 0)
      {
        if (isLeft)
        {
          transform.localPosition += new Vector3(nowSpeed * Time.deltaTime, 0, 0);
          if (transform.localPosition.x >= endX)
          {
            isRun = false;
            // Idle for 1.5 s (15 ticks) before the next step.
            stopNum = 15;
            animation.state.SetAnimation(0, "Idle", true);
          }
        }
        else
        {
          transform.localPosition -= new Vector3(nowSpeed * Time.deltaTime, 0, 0);
          if (transform.localPosition.x <= startX)
          {
            isRun = false;
            stopNum = 15;
            animation.state.SetAnimation(0, "Idle", true);
          }
        }
      }
    }

    void typeHandler2()
    {
      if (runTypeArr[typeIndex] == 2)
      {
        if (isLeft)
        {
          // The charge travels in the opposite direction to the type-0 move for the same isLeft
          // value.
          transform.localPosition -= new Vector3(nowSpeed * 4 * Time.deltaTime, 0, 0);
          if (transform.localPosition.x <= startX)
          {
            isRun = false;
            // Unlike the back-move, this sets no stopNum. The pattern waits for the turn-around
            // chain (cfOverHandler, then changeDirHandler, then changeDirOKHandler), which takes
            // 2.6 s in total.
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.ZHENGPING3, 2);
            animation.state.SetAnimation(0, "Attack_C_Type2", false);
            invoke(cfOverHandler, 2);
          }
        }
        else
        {
          transform.localPosition += new Vector3(nowSpeed * 4 * Time.deltaTime, 0, 0);
          if (transform.localPosition.x >= endX)
          {
            isRun = false;
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.ZHENGPING3, 2);
            animation.state.SetAnimation(0, "Attack_C_Type2", false);
            invoke(cfOverHandler, 2);
          }
        }
      }
    }

    void cfOverHandler(object obj)
    {
      if (isDeath)
        return;
      animation.state.SetAnimation(0, "Idle", true);
      invoke(changeDirHandler, .3f);
    }

    void changeDirHandler(object obj)
    {
      if (isDeath)
        return;
      animation.state.SetAnimation(0, "Attack_F", false);
      invoke(changeDirOKHandler, .3f);
    }

    /// <summary>
    /// Flips the facing and isLeft so that the next move and volley point the other way, then waits
    /// 20 ticks before the next step.
    /// </summary>
    void changeDirOKHandler(object obj)
    {
      if (isDeath)
        return;
      animation.state.SetAnimation(0, "Idle", true);
      if (isLeft)
      {
        transform.eulerAngles = new Vector3(0, 180, 0);
        isLeft = false;
      }
      else
      {
        transform.eulerAngles = new Vector3(0, 0, 0);
        isLeft = true;
      }
      stopNum = 20;
    }

    protected void OnCollisionEnter2D(Collision2D coll)
    {
      if (isDeath)
        return;
      if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
      {
        // Touching the player deals 2 damage during a charge or jump step, and 1 otherwise.
        if (runTypeArr[typeIndex] == 2 || runTypeArr[typeIndex] == 4)
          GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(2);
        else
          GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
      }

      // Only the part before the first underscore is compared. For example, "dg_3" yields "dg",
      // and a name with no underscore is used whole.
      string[] arr = coll.gameObject.name.Split('_');
      if (arr[0] == "dg" || arr[0] == "kuwu" || arr[0] == "jnp")
      {
        if (arr[0] == "dg")
        {
          Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
          // A "dg" hit counts only when the player's y rotation differs from the boss's and the
          // player is not in a down attack. ACTION_ATTACK_BACK is dispatched either way.
          if (GamePorxy.getInstance().myPlyer.transform.eulerAngles.y != transform.eulerAngles.y && !GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isDownAttack)
            hp--;
        }
        else if (arr[0] == "kuwu")
        {
          // The "kuwu" object is removed on any contact, but it only costs hp when its y rotation
          // differs from the boss's.
          coll.gameObject.GetComponent<KuwuMediator>().remove(null);
          if (coll.transform.eulerAngles.y != transform.eulerAngles.y)
            hp--;
        }
        else if (arr[0] == "jnp")
        {
          // With hp starting at 60, this always reaches the death branch.
          hp -= 1000;
        }
        if (hp <= 0)
        {
          CreatUI.getInstance().creatObj("sounds/bb_ding", transform.parent.parent);
          if (GamePorxy.getInstance().mapId == 122)
          {
            var gs = CreatUI.getInstance().creatScene("music/ws");
            gs.transform.parent = transform.parent.parent;
            Time.timeScale = .4f;
            invoke(removeTimeScale, 1);
          }

          // Turning off gravity and making the collider a trigger stops further physical
          // collisions, so this handler does not fire again during the death sequence.
          GetComponent<Rigidbody2D>().gravityScale = 0;
          GetComponent<BoxCollider2D>().isTrigger = true;
          Dispatcher.getInstance().dispatchEvent(GlobalEvent.BOSS_DEATH);
          isDeath = true;
          // Hands control to the explosion phase of runEnterHandler. Every step method returns
          // early from now on.
          bzNum = 30;
        }
        else
        {
          GameObject hitObj = CreatUI.getInstance().creatObj("rzItem/hitObj", transform.parent);
          // When the boss is right of or level with the player, the hit effect goes at (−1, +1)
          // from the boss; otherwise it goes at (+1, +1).
          if (transform.position.x >= GamePorxy.getInstance().myPlyer.transform.position.x)
            hitObj.transform.localPosition = transform.localPosition - new Vector3(1, -1, 0);
          else
            hitObj.transform.localPosition = transform.localPosition + new Vector3(1, 1, 0);

          if (arr[0] == "dg")
          {
            if (GamePorxy.getInstance().myPlyer.transform.eulerAngles.y != transform.eulerAngles.y && !GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isDownAttack)
            {
              // Tints the skeleton red for 0.1 s. Only hits that actually reduced hp get this
              // tint.
              GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.R = 1;
              GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.G = .5f;
              GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.B = .5f;
              invoke(bossHurtBackHandler, .1f);
            }
          }
          else if (arr[0] == "kuwu" && coll.transform.eulerAngles.y != transform.eulerAngles.y)
          {
            GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.R = 1;
            GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.G = .5f;
            GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.B = .5f;
            invoke(bossHurtBackHandler, .1f);
          }
        }
      }
    }

    /// <summary>
    /// Restores the skeleton colour to full white after a hit tint.
    /// </summary>
    void bossHurtBackHandler(object obj)
    {
      GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.R = 1;
      GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.G = 1;
      GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.B = 1;
    }

    /// <summary>
    /// Restores normal game speed after the 0.4 slow-down on map 122.
    /// </summary>
    void removeTimeScale(object obj)
    {
      Time.timeScale = 1;
    }

  }
}
