/*
 * Runs a boss that alternates at random between a short-range laser and a long-range energy ball.
 * Each doAttack faces the player, plays the animation for the attack chosen last time, schedules
 * that attack after attackYC, then picks the next one with randomAttack. The pick also sets
 * attackFW, so the range the base class checks matches the attack that will come next.
 */
using Assets.scripts.model;
using UnityEngine;

namespace Assets.scripts.mediators
{
	public class FBoss2Mediator : FrameObjBaseMediator
	{
		/// <summary>
		/// Carries the chosen attack between calls; the first attack is always the ball (2).
		/// </summary>
		private int index = 2;

		public void OnDestroy()
		{
		}

		protected override void doAttack(object obj = null)
		{
			if (isDeath)
			{
				return;
			}
			if (GamePorxy.getInstance().myPlyer.transform.position.x < base.transform.position.x)
			{
				base.transform.eulerAngles = new Vector3(0f, 180f, 0f);
			}
			else
			{
				base.transform.eulerAngles = new Vector3(0f, 0f, 0f);
			}
			playAnimator("attack" + index);
			switch (index)
			{
			case 1:
				invoke(skill1, attackYC);
				break;
			case 2:
				invoke(creatDaoguang, attackYC);
				break;
			}
			// Chosen after the current attack is scheduled, so attackFW always belongs to the
			// following attack.
			randomAttack();
		}

		private void randomAttack()
		{
			// Integer Random.Range excludes its upper bound, so index is 1 or 2 with even odds.
			index = Random.Range(1, 3);
			if (index == 2)
			{
				// Ball (2) is used from up to 8 units, laser (1) only from 2.
				attackFW = 8f;
			}
			else
			{
				attackFW = 2f;
			}
		}

		private void skill1(object obj = null)
		{
			if (!isDeath)
			{
				CreatUI.getInstance().creatObj("sounds/bb_jg", base.transform.parent.parent);
				GameObject jg = CreatUI.getInstance().creatObj("rzItem/jg", base.transform.parent);
				// Laser is stretched to 4 units tall and tilted 30° on top of the boss's facing,
				// then placed 2 units in front and 0.45 up.
				jg.transform.localScale = new Vector3(0.5f, 4f, 1f);
				jg.transform.eulerAngles = base.transform.eulerAngles + new Vector3(0f, 0f, 30f);
				if (base.transform.eulerAngles.y == 180f)
				{
					jg.transform.localPosition = new Vector3(base.transform.localPosition.x - 2f, base.transform.localPosition.y + 0.45f, 0f);
				}
				else
				{
					jg.transform.localPosition = new Vector3(base.transform.localPosition.x + 2f, base.transform.localPosition.y + 0.45f, 0f);
				}
			}
		}

		protected override void creatDaoguang(object obj = null)
		{
			if (!isDeath)
			{
				CreatUI.getInstance().creatObj("sounds/bb_kuwu", base.transform.parent.parent);
				GameObject bullet = CreatUI.getInstance().creatObj("cs/skillQiu", base.transform.parent);
				// Larger ball than FBoss1's (scale 2.5), spawned higher at 1.7 units up and 1.5 in
				// front.
				bullet.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
				bullet.transform.eulerAngles = base.transform.eulerAngles;
				bullet.GetComponent<Bullet7Mediator>().isFire = true;
				if (base.transform.eulerAngles.y == 180f)
				{
					bullet.GetComponent<Bullet7Mediator>().isLeft = true;
					bullet.transform.localPosition = new Vector3(base.transform.localPosition.x - 1.5f, base.transform.localPosition.y + 1.7f, 0f);
				}
				else
				{
					bullet.GetComponent<Bullet7Mediator>().isLeft = false;
					bullet.transform.localPosition = new Vector3(base.transform.localPosition.x + 1.5f, base.transform.localPosition.y + 1.7f, 0f);
				}
			}
		}

		protected override void gameUpdate()
		{
			if (!isDeath && GamePorxy.getInstance().myPlyer != null)
			{
				// changePos alone runs while isChange is set, skipping the usual steps that frame.
				if (isChange)
				{
					changePos();
					return;
				}
				vigilance();
				findMove();
				attackDistance();
			}
		}
	}
}
