/*
 * Runs a boss that turns to face the player and always plays its second attack, launching a single
 * energy ball a little after the attack animation begins. gameUpdate hands movement and range
 * checks to the base class each frame while the boss lives and a player exists, and changePos
 * takes over alone whenever isChange is set.
 */
using Assets.scripts.model;
using UnityEngine;

namespace Assets.scripts.mediators
{
	public class FBoss1Mediator : FrameObjBaseMediator
	{
		public void OnDestroy()
		{
		}

		protected override void doAttack(object obj = null)
		{
			if (isDeath)
			{
				return;
			}
			// Facing is a y rotation of 180° or 0°, which creatDaoguang later reads back to choose
			// the ball's side.
			if (GamePorxy.getInstance().myPlyer.transform.position.x < base.transform.position.x)
			{
				base.transform.eulerAngles = new Vector3(0f, 180f, 0f);
			}
			else
			{
				base.transform.eulerAngles = new Vector3(0f, 0f, 0f);
			}
			// Fixed at 2, so only "attack2" plays and the ball comes out at 1.1 × attackYC.
			int index = 2;
			playAnimator("attack" + index);
			switch (index)
			{
			case 1:
				invoke(creatDaoguang, attackYC);
				break;
			case 2:
				invoke(creatDaoguang, attackYC * 1.1f);
				break;
			}
		}

		protected override void creatDaoguang(object obj = null)
		{
			if (!isDeath)
			{
				CreatUI.getInstance().creatObj("sounds/bb_kuwu", base.transform.parent.parent);
				GameObject bullet = CreatUI.getInstance().creatObj("cs/skillQiu", base.transform.parent);
				bullet.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				// Ball copies the boss's facing and is told its side, then spawns 1.5 units in
				// front and 0.65 up.
				bullet.transform.eulerAngles = base.transform.eulerAngles;
				bullet.GetComponent<Bullet7Mediator>().isFire = true;
				if (base.transform.eulerAngles.y == 180f)
				{
					bullet.GetComponent<Bullet7Mediator>().isLeft = true;
					bullet.transform.localPosition = new Vector3(base.transform.localPosition.x - 1.5f, base.transform.localPosition.y + 0.65f, 0f);
				}
				else
				{
					bullet.GetComponent<Bullet7Mediator>().isLeft = false;
					bullet.transform.localPosition = new Vector3(base.transform.localPosition.x + 1.5f, base.transform.localPosition.y + 0.65f, 0f);
				}
			}
		}

		protected override void gameUpdate()
		{
			if (!isDeath && GamePorxy.getInstance().myPlyer != null)
			{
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
