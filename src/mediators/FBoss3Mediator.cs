/*
 * Runs a boss that picks at random between a close ground strike and a long-range charge. doAttack
 * faces the player and plays the animation; the strike is scheduled after attackYC, while the
 * charge sets isCF and its direction at once and cfOver ends it 1.5 seconds later. gameUpdate
 * calls cf each frame besides the base steps, and has no isChange branch.
 */
using Assets.scripts.@global;
using Assets.scripts.ievent;
using Assets.scripts.model;
using UnityEngine;

namespace Assets.scripts.mediators
{
	public class FBoss3Mediator : FrameObjBaseMediator
	{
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
				isCF = true;
				if (base.transform.localPosition.x > GamePorxy.getInstance().myPlyer.transform.localPosition.x)
				{
					// Charge direction is fixed when it starts, from which side of the player the
					// boss is on; a tie charges right.
					isLeftCF = true;
				}
				else
				{
					isLeftCF = false;
				}
				invoke(cfOver, 1.5f);
				break;
			}
			randomAttack();
		}

		private void randomAttack()
		{
			// Same pick as FBoss2: 1 or 2 with even odds, the charge usable from 8 units and the
			// strike from 2.
			index = Random.Range(1, 3);
			if (index == 2)
			{
				attackFW = 8f;
			}
			else
			{
				attackFW = 2f;
			}
		}

		private void cfOver(object obj = null)
		{
			isCF = false;
			playAnimator("idle");
		}

		private void skill1(object obj = null)
		{
			if (!isDeath)
			{
				CreatUI.getInstance().creatObj("sounds/bb_jidi", base.transform.parent.parent);
				// Effect is parented to the boss itself, so its local offset of 2 on x stays in
				// front of whichever way the boss faces and it moves with the boss.
				GameObject dg = CreatUI.getInstance().creatObj("eff/jump", base.transform);
				dg.name = "mdg_1";
				dg.transform.localScale = new Vector3(2f, 2f, 2f);
				dg.transform.eulerAngles = new Vector3(100f, 0f, 0f);
				dg.transform.localPosition = new Vector3(2f, 0f, 0f);
				// Event carries the value 2 for any listener.
				Dispatcher.getInstance().dispatchEvent(GlobalEvent.FYZHENGPING, 2);
			}
		}

		protected override void gameUpdate()
		{
			if (!isDeath && GamePorxy.getInstance().myPlyer != null)
			{
				vigilance();
				findMove();
				attackDistance();
				cf();
			}
		}
	}
}
