/*
 * Runs a boss that chains one, two or three slash effects in a single attack. doAttack faces the
 * player, picks a random combo and schedules creatDaoguang at 1, 2 and 3 times attackYC, passing
 * an offset for the later slashes. gameUpdate follows the same order as the other frame bosses,
 * with changePos alone while isChange is set.
 */
using Assets.scripts.model;
using UnityEngine;

namespace Assets.scripts.mediators
{
	public class FBoss4Mediator : FrameObjBaseMediator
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
			if (GamePorxy.getInstance().myPlyer.transform.position.x < base.transform.position.x)
			{
				base.transform.eulerAngles = new Vector3(0f, 180f, 0f);
			}
			else
			{
				base.transform.eulerAngles = new Vector3(0f, 0f, 0f);
			}
			// Random.Range(1, 4) gives 1, 2 or 3, which is both the animation number and the
			// number of slashes.
			int index = Random.Range(1, 4);
			playAnimator("attack" + index);
			switch (index)
			{
			case 1:
				invoke(creatDaoguang, attackYC);
				break;
			case 2:
				invoke(creatDaoguang, attackYC);
				invoke(creatDaoguang, attackYC * 2f, new Vector3(1f, 1f, 0f));
				break;
			case 3:
				invoke(creatDaoguang, attackYC);
				invoke(creatDaoguang, attackYC * 2f, new Vector3(1f, 1f, 0f));
				invoke(creatDaoguang, attackYC * 3f, new Vector3(0.5f, 1f, 0f));
				break;
			}
		}

		protected override void creatDaoguang(object obj = null)
		{
			if (!isDeath)
			{
				// First slash uses the default offset of 1 up; later ones pass their own offset
				// through obj.
				Vector3 offset = new Vector3(0f, 1f, 0f);
				if (obj != null)
				{
					offset = (Vector3)obj;
				}
				CreatUI.getInstance().creatObj("sounds/bb_attack", base.transform.parent.parent);
				GameObject dg = CreatUI.getInstance().creatObj("eff/dg", base.transform.parent);
				// Name prefix before the underscore is how hit handlers can tell what struck them.
				dg.name = "b4dg_1";
				dg.transform.localScale = new Vector3(2f, 2f, 2f);
				dg.transform.eulerAngles = base.transform.eulerAngles;
				if (dg.transform.eulerAngles.y == 0f)
				{
					dg.transform.localPosition = base.transform.localPosition + offset;
				}
				else
				{
					// Facing left mirrors only x, e.g. offset (1, 1, 0) spawns 1 unit left and 1
					// up, while facing right spawns 1 right and 1 up.
					dg.transform.localPosition = base.transform.localPosition - new Vector3(offset.x, -offset.y, offset.z);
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
