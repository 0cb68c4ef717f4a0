/*
 * Drives an eighth boss through three phases on a self-rescheduling 0.1-second tick (doRun) plus a
 * per-frame mover (gameUpdate), sharing flags that pick which behaviour runs. While chasing, it
 * hovers diagonally above the player and fires volleys whose mix depends on the phase in type.
 * Hits arrive through OnCollisionEnter2D; reaching 40 or 20 hp makes it invulnerable while a part
 * fades out, then it flies to the centre, shows skill1 and sweeps across the screen before chasing
 * again. At 0 hp it plays a debris-filled death sequence, and overHandler then starts dialogue and
 * destroys the boss.
 */
using Assets.scripts.control;
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.model;
using UnityEngine;

namespace Assets.scripts.mediators
{
	public class Boss8Mediator : GameBaseMediator
	{
		/// <summary>
		/// True while the boss chases and fires; skill1Over sets it back after each sweep, and
		/// phase changes clear it.
		/// </summary>
		public bool isRun;

		private Vector3 startPos;

		private bool isDeath;

		public GameObject part1;

		public GameObject part2;

		public GameObject part3;

		public GameObject bai;

		public GameObject skill1;

		private float speed = 0.8f;

		private bool isHeti;

		private int htNum;

		/// <summary>
		/// Starts at 60; phases change when it lands exactly on 40 and 20, and death comes at 0.
		/// </summary>
		private int hp = 60;

		/// <summary>
		/// Countdown shared by all three attack methods: each call takes one, and only the call
		/// that brings it to 0 fires and resets it to 23, so a single call per tick fires once
		/// every 2.3 seconds.
		/// </summary>
		private int doNum = 23;

		/// <summary>
		/// Number of doRun ticks left in the current death or invulnerability sequence; set to 30
		/// on death and 10 on each phase change.
		/// </summary>
		private int bzNum = 20;

		private bool isWudi;

		/// <summary>
		/// Phase: 0 from the start, 1 after hp reaches 40, 2 after it reaches 20; it selects both
		/// the fading part and the attack mix.
		/// </summary>
		private int type;

		private bool isMoveCenter;

		private bool isSkill1Start;

		private Vector3 skill1Point;

		/// <summary>
		/// Counts volleys actually fired, not ticks, so the type 1 and type 2 alternation moves on
		/// only when a volley goes out.
		/// </summary>
		private int fireIndex;

		/// <summary>
		/// Vector from where the current move began to its target, used both for the direction of
		/// travel and to detect arrival.
		/// </summary>
		private Vector3 offSet;

		protected override void init()
		{
			skill1.SetActive(false);
			startPos = base.transform.position;
			// Sets the flash overlay fully transparent; the merge sequence in doRun fades it in
			// and back out.
			bai.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
			// Starts the tick loop; every doRun branch either reschedules itself or ends the loop
			// on death.
			invoke(doRun, 0.1f);
		}

		public void heti()
		{
			isHeti = true;
		}

		/// <summary>
		/// The branches are exclusive in priority order: death, then invulnerability, then merge
		/// and attacks, which can both run in the same tick.
		/// </summary>
		private void doRun(object obj)
		{
			if (isDeath)
			{
				// Decrement comes before the test, so bzNum = 30 gives 30 ticks (bzNum 29 down to
				// 0), each spawning 5 debris objects within 1.5 units; part1 loses 0.05 alpha per
				// tick.
				bzNum--;
				if (bzNum >= 0)
				{
					for (int i = 0; i < 5; i++)
					{
						float x = Random.Range(-1.5f, 1.5f);
						float y = Random.Range(-1.5f, 1.5f);
						CreatUI.getInstance().creatObj("rzItem/m_deathObj", this.transform.parent).transform.localPosition = base.transform.localPosition + new Vector3(x, y, 0f);
					}
					part1.GetComponent<SpriteRenderer>().color -= new Color(0f, 0f, 0f, 0.05f);
					invoke(doRun, 0.1f);
				}
				else
				{
					// Not rescheduling doRun here ends the tick loop for good.
					invoke(overHandler, 1f);
				}
				return;
			}
			if (isWudi)
			{
				bzNum--;
				if (bzNum >= 0)
				{
					CreatUI.getInstance().creatObj("sounds/bb_hit", this.transform.parent.parent);
					for (int j = 0; j < 3; j++)
					{
						float x = Random.Range(-1.5f, 1.5f);
						float y = Random.Range(-1.5f, 1.5f);
						CreatUI.getInstance().creatObj("rzItem/m_deathObj", this.transform.parent).transform.localPosition = base.transform.localPosition + new Vector3(x, y, 0f);
					}
					// With bzNum = 10 and 0.1 alpha per tick, the detached part goes from opaque
					// to invisible over the sequence.
					if (type == 1)
					{
						part3.GetComponent<SpriteRenderer>().color -= new Color(0f, 0f, 0f, 0.1f);
					}
					else if (type == 2)
					{
						part2.GetComponent<SpriteRenderer>().color -= new Color(0f, 0f, 0f, 0.1f);
					}
				}
				else
				{
					isWudi = false;
					if (type == 1)
					{
						isRun = false;
						isMoveCenter = true;
						// offSet runs from here to the centre; gameUpdate moves along it.
						offSet = new Vector3(0f, 3f, 0f) - base.transform.localPosition;
						// Speeds up the later chase Lerp (0.8 in phase 0), so each phase closes in
						// on the player faster.
						speed = 1.6f;
					}
					else if (type == 2)
					{
						isRun = false;
						isMoveCenter = true;
						offSet = new Vector3(0f, 3f, 0f) - base.transform.localPosition;
						speed = 2f;
					}
				}
				invoke(doRun, 0.1f);
				return;
			}
			// heti() turns this on for 25 ticks: ticks 1–5 move part1 down 2 each, 6–10 move part2
			// 2 left and 2 down, 11–15 move part3 2 right and 2 down, 16–20 raise the overlay
			// alpha by 0.2 to full, and 21–25 lower it back to 0.
			if (isHeti)
			{
				htNum++;
				if (htNum > 0 && htNum <= 5)
				{
					part1.transform.localPosition -= new Vector3(0f, 2f, 0f);
				}
				else if (htNum > 5 && htNum <= 10)
				{
					part2.transform.localPosition -= new Vector3(2f, 2f, 0f);
				}
				else if (htNum > 10 && htNum <= 15)
				{
					part3.transform.localPosition -= new Vector3(-2f, 2f, 0f);
				}
				else if (htNum > 15 && htNum <= 20)
				{
					bai.GetComponent<SpriteRenderer>().color += new Color(0f, 0f, 0f, 0.2f);
				}
				else if (htNum > 20 && htNum <= 25)
				{
					bai.GetComponent<SpriteRenderer>().color -= new Color(0f, 0f, 0f, 0.2f);
				}
				if (htNum == 25)
				{
					isHeti = false;
				}
			}
			// Phase 0 always uses the three-way spread; phase 1 alternates patterns by volley;
			// phase 2 uses the spread on every third volley and otherwise calls two patterns
			// together.
			if (isRun)
			{
				switch (type)
				{
				case 0:
					attackType2();
					break;
				case 1:
					if (fireIndex % 2 == 0)
					{
						attackType1();
					}
					else
					{
						attackType2();
					}
					break;
				case 2:
					if (fireIndex % 3 == 0)
					{
						attackType2();
					}
					else
					{
						// Both calls take from the shared doNum, so it drops by two per tick and
						// whichever call brings it to 0 fires while the other just counts down.
						attackType1();
						attackType3();
					}
					break;
				}
			}
			invoke(doRun, 0.1f);
		}

		/// <summary>
		/// Four aimed small shots at ±10° and ±30° around the player direction, plus two large
		/// bullet5 shots rotated 180° at speed 8, spawned one unit either side and half a unit
		/// below the boss.
		/// </summary>
		private void attackType1()
		{
			doNum--;
			if (doNum > 0)
			{
				return;
			}
			doNum = 23;
			float angle;
			// Atan of dy/dx gives only -90° to 90°, so for a player on the left the angle is
			// negated and creatBullet's 180° y-flip mirrors it; e.g. dx = -3, dy = 3 gives atan =
			// -0.785, angle ≈ +45°, flipped to aim up and to the left.
			float angle2 = Mathf.Atan((GamePorxy.getInstance().myPlyer.transform.position.y - base.transform.position.y) / (GamePorxy.getInstance().myPlyer.transform.position.x - base.transform.position.x));
			angle = ((GamePorxy.getInstance().myPlyer.transform.position.x >= base.transform.position.x) ? (angle2 * 180f / 3.14f) : (-angle2 * 180f / 3.14f));
			CreatUI.getInstance().creatObj("sounds/bb_gun", this.transform.parent.parent);
			creatBullet(new Vector3(0f, 0f, angle - 10f));
			creatBullet(new Vector3(0f, 0f, angle + 10f));
			creatBullet(new Vector3(0f, 0f, angle + 30f));
			creatBullet(new Vector3(0f, 0f, angle - 30f));
			CreatUI.getInstance().creatObj("sounds/bb_pao", this.transform.parent.parent);
			GameObject bullet = CreatUI.getInstance().creatObj("rzItem/bullet5", this.transform.parent);
			bullet.transform.localScale = new Vector3(2f, 2f, 2f);
			bullet.transform.eulerAngles = new Vector3(0f, 0f, 180f);
			bullet.GetComponent<Bullet3Mediator>().speed = 8f;
			bullet.transform.localPosition = base.transform.localPosition + new Vector3(1f, -0.5f, 0f);
			GameObject bullet2 = CreatUI.getInstance().creatObj("rzItem/bullet5", this.transform.parent);
			bullet2.transform.localScale = new Vector3(2f, 2f, 2f);
			bullet2.transform.eulerAngles = new Vector3(0f, 0f, 180f);
			bullet2.GetComponent<Bullet3Mediator>().speed = 8f;
			bullet2.transform.localPosition = base.transform.localPosition + new Vector3(-1f, -0.5f, 0f);
			fireIndex++;
		}

		/// <summary>
		/// Three aimed small shots at 0° and ±30°, plus three large bullet3 shots half a unit above
		/// the boss at x offsets -1, 0 and +1.
		/// </summary>
		private void attackType2()
		{
			doNum--;
			if (doNum > 0)
			{
				return;
			}
			doNum = 23;
			float angle;
			float angle2 = Mathf.Atan((GamePorxy.getInstance().myPlyer.transform.position.y - base.transform.position.y) / (GamePorxy.getInstance().myPlyer.transform.position.x - base.transform.position.x));
			angle = ((GamePorxy.getInstance().myPlyer.transform.position.x >= base.transform.position.x) ? (angle2 * 180f / 3.14f) : (-angle2 * 180f / 3.14f));
			creatBullet(new Vector3(0f, 0f, angle));
			creatBullet(new Vector3(0f, 0f, angle + 30f));
			creatBullet(new Vector3(0f, 0f, angle - 30f));
			CreatUI.getInstance().creatObj("sounds/bb_pao", this.transform.parent.parent);
			GameObject bullet = CreatUI.getInstance().creatObj("rzItem/bullet3", this.transform.parent);
			bullet.transform.localScale = new Vector3(2f, 2f, 2f);
			bullet.transform.localPosition = base.transform.localPosition + new Vector3(1f, 0.5f, 0f);
			GameObject bullet2 = CreatUI.getInstance().creatObj("rzItem/bullet3", this.transform.parent);
			bullet2.transform.localScale = new Vector3(2f, 2f, 2f);
			bullet2.transform.localPosition = base.transform.localPosition + new Vector3(-1f, 0.5f, 0f);
			GameObject bullet3 = CreatUI.getInstance().creatObj("rzItem/bullet3", this.transform.parent);
			bullet3.transform.localScale = new Vector3(2f, 2f, 2f);
			bullet3.transform.localPosition = base.transform.localPosition + new Vector3(0f, 0.5f, 0f);
			fireIndex++;
		}

		/// <summary>
		/// One bullet4 orb from the boss's own position, aimed with the same angle and mirroring
		/// rule creatBullet uses.
		/// </summary>
		private void attackType3()
		{
			doNum--;
			if (doNum > 0)
			{
				return;
			}
			doNum = 23;
			float angle;
			float angle2 = Mathf.Atan((GamePorxy.getInstance().myPlyer.transform.position.y - base.transform.position.y) / (GamePorxy.getInstance().myPlyer.transform.position.x - base.transform.position.x));
			bool isLeft = false;
			if (GamePorxy.getInstance().myPlyer.transform.position.x >= base.transform.position.x)
			{
				angle = angle2 * 180f / 3.14f;
			}
			else
			{
				angle = -angle2 * 180f / 3.14f;
				isLeft = true;
			}
			CreatUI.getInstance().creatObj("sounds/bb_dianqiu", this.transform.parent.parent);
			GameObject bullet = CreatUI.getInstance().creatObj("rzItem/bullet4", this.transform.parent);
			bullet.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
			bullet.transform.localPosition = base.transform.localPosition + new Vector3(0f, 0f, 0f);
			if (isLeft)
			{
				bullet.transform.eulerAngles = new Vector3(0f, 180f, 0f) + new Vector3(0f, 0f, angle);
			}
			else
			{
				bullet.transform.eulerAngles = new Vector3(0f, 0f, angle);
			}
			fireIndex++;
		}

		private void overHandler(object obj)
		{
			Dispatcher.getInstance().dispatchEvent(GlobalEvent.TALK_START);
			// Event goes out before the boss is destroyed.
			Object.Destroy(base.gameObject);
		}

		/// <summary>
		/// angle carries only a z rotation; when the boss is at or right of the player (a tie
		/// counts as left) the bullet gets a 180° y-flip and spawns 0.85 units to the left,
		/// otherwise 0.85 to the right, with the side also passed to its Bullet2Mediator.
		/// </summary>
		public void creatBullet(Vector3 angle)
		{
			GameObject bullet = CreatUI.getInstance().creatObj("rzItem/bullet2", this.transform.parent);
			bullet.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			bool isLeft = false;
			if (base.transform.position.x >= GamePorxy.getInstance().myPlyer.transform.position.x)
			{
				isLeft = true;
			}
			bullet.GetComponent<Bullet2Mediator>().isLeft = isLeft;
			if (isLeft)
			{
				bullet.transform.eulerAngles = new Vector3(0f, 180f, 0f) + angle;
				bullet.transform.localPosition = new Vector3(base.transform.localPosition.x - 0.85f, base.transform.localPosition.y, 0f);
			}
			else
			{
				bullet.transform.eulerAngles = angle;
				bullet.transform.localPosition = new Vector3(base.transform.localPosition.x + 0.85f, base.transform.localPosition.y, 0f);
			}
		}

		protected override void gameUpdate()
		{
			// Movement stops while dying or invulnerable, so the boss stays put during those
			// sequences.
			if (GamePorxy.getInstance().myPlyer != null && !isDeath && !isWudi)
			{
				if (isRun)
				{
					Vector3 end;
					if (base.transform.position.x >= GamePorxy.getInstance().myPlyer.transform.position.x)
					{
						// Target is 4 up and 4 out on the boss's current side of the player, so it
						// hovers diagonally above without crossing over.
						end = GamePorxy.getInstance().myPlyer.transform.position + new Vector3(4f, 4f, 0f);
					}
					else
					{
						end = GamePorxy.getInstance().myPlyer.transform.position + new Vector3(-4f, 4f, 0f);
					}
					// Lerp moves a fixed fraction of the remaining gap each frame, e.g. 0.8 ×
					// 0.016 s ≈ 1.3%, so the approach slows as it nears the target.
					base.transform.position = Vector3.Lerp(base.transform.position, end, speed * Time.deltaTime);
				}
				if (isMoveCenter)
				{
					base.transform.localPosition += offSet.normalized * 4f * Time.deltaTime;
					// Stops within 0.1 of the centre or past it (its distance from where the move
					// began), so a long frame cannot skip past the target.
					if (Vector3.Distance(new Vector3(0f, 3f, 0f) - offSet, base.transform.localPosition) > offSet.magnitude - 0.1f)
					{
						isMoveCenter = false;
						skill1.SetActive(true);
						skill1.GetComponent<Skill1Mediator>().startShow();
						invoke(skill1Run, 0.5f);
					}
				}
				if (isSkill1Start)
				{
					// Sweep runs at 2 units per second, half the speed of the move to the centre,
					// and uses the same arrival test against skill1Point.
					base.transform.localPosition += offSet.normalized * 2f * Time.deltaTime;
					if (Vector3.Distance(skill1Point - offSet, base.transform.localPosition) > offSet.magnitude - 0.1f)
					{
						isSkill1Start = false;
						skill1.GetComponent<Skill1Mediator>().removeShow();
						invoke(skill1Over, 0.5f);
					}
				}
			}
		}

		/// <summary>
		/// Hides skill1 once removeShow has played its parts back.
		/// </summary>
		private void skill1Over(object obj)
		{
			// Chasing and firing resume only here, after the sweep finishes.
			isRun = true;
			skill1.SetActive(false);
		}

		private void skill1Run(object obj)
		{
			// Sweeps towards the screen edge on the player's side: a boss at or right of the
			// player goes to x = -6.5, otherwise to x = 7.5, both at y = 3.
			if (base.transform.position.x >= GamePorxy.getInstance().myPlyer.transform.position.x)
			{
				skill1Point = new Vector3(-6.5f, 3f, 0f);
				offSet = skill1Point - base.transform.localPosition;
			}
			else
			{
				skill1Point = new Vector3(7.5f, 3f, 0f);
				offSet = skill1Point - base.transform.localPosition;
			}
			isSkill1Start = true;
		}

		protected void OnCollisionEnter2D(Collision2D coll)
		{
			// Hits are ignored during death, invulnerability, the move to the centre and the
			// sweep, so damage only lands while chasing.
			if (isDeath || isWudi || isMoveCenter || isSkill1Start)
			{
				return;
			}
			if (GamePorxy.getInstance().myPlyer != null && coll.gameObject == GamePorxy.getInstance().myPlyer.gameObject)
			{
				GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().subHp(1);
			}
			// The attacker is identified by the name text before the first underscore.
			string[] nameArr = coll.gameObject.name.Split('_');
			if (nameArr[0] == "dg" || nameArr[0] == "kuwu" || nameArr[0] == "jnp")
			{
				if (nameArr[0] == "dg")
				{
					Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
					hp--;
				}
				else if (nameArr[0] == "kuwu")
				{
					coll.gameObject.GetComponent<KuwuMediator>().remove();
					hp--;
				}
				else if (nameArr[0] == "jnp")
				{
					// A jnp hit drops hp to the next threshold: anything above 40 becomes 40,
					// 21–40 becomes 20 (so exactly 40 goes to 20), and 20 or below becomes 0.
					if (hp > 40)
					{
						hp = 40;
					}
					else if (hp > 20 && hp <= 40)
					{
						hp = 20;
					}
					else
					{
						hp = 0;
					}
				}
				if (hp <= 0)
				{
					CreatUI.getInstance().creatObj("sounds/bb_ding", base.transform.parent.parent);
					CreatUI.getInstance().creatScene("music/ws").transform.parent = base.transform.parent.parent;
					// Gravity off and a trigger collider stop physics pushes and further collision
					// callbacks during the death sequence.
					GetComponent<Rigidbody2D>().gravityScale = 0f;
					GetComponent<BoxCollider2D>().isTrigger = true;
					// Slows the whole game to 0.4 speed until removeTimeScale runs.
					Time.timeScale = 0.4f;
					invoke(removeTimeScale, 1f);
					// Gives the death branch of doRun 30 ticks of debris before overHandler.
					bzNum = 30;
					isDeath = true;
					Dispatcher.getInstance().dispatchEvent(GlobalEvent.BOSS_DEATH);
					// Stops player input and clears both movement flags so the hero stands still
					// for the ending.
					GamePorxy.getInstance().myPlyer.GetComponent<HeroControl>().isCtr = false;
					GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isLeftMove = false;
					GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isRightMove = false;
					return;
				}
				GameObject hitObj = CreatUI.getInstance().creatObj("rzItem/hitObj", base.transform.parent);
				if (base.transform.position.x >= GamePorxy.getInstance().myPlyer.transform.position.x)
				{
					hitObj.transform.localPosition = base.transform.localPosition - new Vector3(1f, 0f, 0f);
				}
				else
				{
					hitObj.transform.localPosition = base.transform.localPosition + new Vector3(1f, 0f, 0f);
				}
				// Phase change happens only when hp lands exactly on the threshold, e.g. 41 minus
				// a dg hit gives 40 and starts phase 1 with a 10-tick fade of part3.
				if (hp == 40)
				{
					isWudi = true;
					type = 1;
					bzNum = 10;
				}
				else if (hp == 20)
				{
					isWudi = true;
					type = 2;
					bzNum = 10;
				}
				// Red tint keeps each part's current alpha so any fade already applied survives;
				// bossHurtBackHandler turns them white again 0.1 seconds later, also keeping
				// alpha.
				part1.GetComponent<SpriteRenderer>().color = new Color(1f, 0.5f, 0.5f, part1.GetComponent<SpriteRenderer>().color.a);
				part2.GetComponent<SpriteRenderer>().color = new Color(1f, 0.5f, 0.5f, part2.GetComponent<SpriteRenderer>().color.a);
				part3.GetComponent<SpriteRenderer>().color = new Color(1f, 0.5f, 0.5f, part3.GetComponent<SpriteRenderer>().color.a);
				invoke(bossHurtBackHandler, 0.1f);
			}
		}

		private void bossHurtBackHandler(object obj)
		{
			part1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, part1.GetComponent<SpriteRenderer>().color.a);
			part2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, part2.GetComponent<SpriteRenderer>().color.a);
			part3.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, part3.GetComponent<SpriteRenderer>().color.a);
		}

		private void removeTimeScale(object obj)
		{
			Time.timeScale = 1f;
		}
	}
}
