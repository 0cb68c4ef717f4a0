/*
 * Drives a boss enemy through a scripted loop of charges, volleys of shots and a drop-and-reappear
 * move, then a death burst and a fade-out. After init the boss stays frozen until a BOSS_SHOW
 * event carrying its bossId wakes it, and a BOSS_RUN event starts its first move. runEnterHandler
 * re-invokes itself every 0.1 seconds and counts stopNum down. When stopNum reaches zero it
 * advances typeIndex through runTypeArr and calls run, which picks the next move. gameUpdate moves
 * the boss only while isRun is set, and OnCollisionEnter2D deals contact damage, takes hits by
 * object name and starts the death sequence.
 */
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.control;
using Assets.scripts.@global;
using Assets.scripts.model;
using Spine.Unity;
using Spine;

namespace Assets.scripts.mediators
{
	/// <summary>
	/// 伊文斯
	/// </summary>
	public class Boss5Mediator:GameBaseMediator
	{
		/// <summary>
		/// True when the boss faces and charges toward smaller x; it pairs with an eulerAngles.y of
		/// 0, and every spawned bullet mirrors its offset and angle by it.
		/// </summary>
		private bool isLeft=true;
		/// <summary>
		/// startX and endX bound a charge: facing left the boss stops at startX, facing right at
		/// endX.
		/// </summary>
		public float startX;
		public float endX;
		public bool isRun=false;
		/// <summary>
		/// Move script read in order by typeIndex: 1 is attack1, 2 a charge, 3 attack2 and 4 jump.
		/// After the last entry, typeIndex restarts at a random index from 0 to 12 and then runs on
		/// to the end again.
		/// </summary>
		private int[]runTypeArr=new int[]{2,2,1,2,2,3,2,2,4,2,2,3,2,2,1,2,2,4};
		/// <summary>
		/// Charge speed in local units per second; with the 1 second limit in chongfengOver, a
		/// charge covers at most about 4 units.
		/// </summary>
		private float nowSpeed=4;
		/// <summary>
		/// Pause before the next move, counted in 0.1 second ticks of runEnterHandler; for example,
		/// 25 means about 2.5 seconds.
		/// </summary>
		private int stopNum=0;
		private float speed=8;
		private SkeletonAnimation animation;
		/// <summary>
		/// Overwritten to 80 in init.
		/// </summary>
		private int hp=60;
		private int typeIndex=0;
		private bool isDeath=false;
		/// <summary>
		/// Death burst counter; set to 30 on death, it gives 30 ticks of hit sounds and effects
		/// before the fade.
		/// </summary>
		private int bzNum=0;
		/// <summary>
		/// Once set, runEnterHandler only fades the skeleton on each tick.
		/// </summary>
		private bool isRemove=false;
		private Vector3 offSet;
		/// <summary>
		/// Compared with the event data of BOSS_SHOW and BOSS_RUN, so only the boss with this id
		/// reacts.
		/// </summary>
		public int bossId;
		private GameObject dg;

		protected override void init ()
		{
			this.animation=this.GetComponent<SkeletonAnimation>();
			// Appear is set, then the animation component is switched off 0.1 seconds later, which
			// leaves the boss frozen until startHandler enables it again.
			this.animation.state.SetAnimation(0,"Appear",false);
			this.invoke(this.stopHandler,0.1f);
			this.hp=80;
			// Starts the 0.1 second tick loop that lasts for the boss's whole life.
			this.invoke(this.runEnterHandler,0.1f);

			Dispatcher.getInstance().addEventListener(GlobalEvent.BOSS_SHOW,bossShowHandler);
			Dispatcher.getInstance().addEventListener(GlobalEvent.BOSS_RUN,bossRunHandler);
		}

		public void OnDestroy(){
			// Both handlers are removed so they are not left registered after the boss is
			// destroyed.
			Dispatcher.getInstance().removeEventListener (GlobalEvent.BOSS_SHOW,bossShowHandler);
			Dispatcher.getInstance().removeEventListener (GlobalEvent.BOSS_RUN,bossRunHandler);
		}
			
		private void bossShowHandler(GEvent evt){
			if ((int)evt.data != this.bossId) {
				return;
			}
			this.startHandler ();
		}

		private void bossRunHandler(GEvent evt){
			if ((int)evt.data != this.bossId) {
				return;
			}
			// The first move starts 1 second after the event; later moves are chained by
			// runEnterHandler.
			this.invoke (this.run,1);
		}

		private void stopHandler(object obj){
			this.animation.enabled = false;
		}

		/// <summary>
		/// 主下一个走路通道
		/// </summary>
		/// <param name="obj">Object.</param>
		private void runEnterHandler(object obj){
			// One tick of the boss's clock, rescheduled every 0.1 seconds. Three phases are
			// checked in order: fade-out, death burst and alive. The fade removes 0.1 alpha per
			// tick. Once alpha is no longer positive, ticking stops and overHandler runs 1 second
			// later.
			if (this.isRemove) {
				this.GetComponent<SkeletonAnimation> ().Skeleton.A -= 0.1f;
				if (this.GetComponent<SkeletonAnimation> ().Skeleton.A > 0) {
					this.invoke (this.runEnterHandler, 0.1f);
				}else{
					this.invoke (this.overHandler, 1);

				}
				return;
			}
			if (this.isDeath) {
				this.bzNum--;
				// bzNum runs from 29 down to 0 here, which gives 30 bursts of five effects. The
				// next tick drops it to -1 and switches to the fade with the Die animation.
				if(this.bzNum >= 0){
					CreatUI.getInstance().creatObj("sounds/bb_hit",this.transform.parent.parent);
					for (int i = 0; i < 5; i++) {
						float rx=UnityEngine.Random.Range(-1.5f,1.5f);
						float ry=UnityEngine.Random.Range(0f,1.5f);
						GameObject beAtk=CreatUI.getInstance().creatObj("rzItem/m_deathObj",this.transform.parent);
						beAtk.transform.localPosition=this.transform.localPosition+new Vector3(rx,ry,0);
					}

				}else{
					this.isRemove=true;
					animation.state.SetAnimation (0, "Die", false);
				}
					this.invoke (this.runEnterHandler, 0.1f);
			}else{
				// While stopNum is 0 nothing happens, so the boss idles until a move callback or
				// BOSS_RUN sets it again.
				if (this.stopNum > 0) {
					this.stopNum--;
					// Facing check 10 ticks before the next move. If the player is on the other
					// side, Attack_F plays and changeDirOKHandler flips the boss 0.3 seconds
					// later. That also resets stopNum to 20, which delays the next move.
					if (this.stopNum == 10) {
						if (this.transform.position.x >= GamePorxy.getInstance ().myPlyer.transform.position.x) {
							if (!this.isLeft) {
								animation.state.SetAnimation (0, "Attack_F", false);
								this.invoke (this.changeDirOKHandler, 0.3f);
							}
						} else {
							if (this.isLeft) {
								animation.state.SetAnimation (0, "Attack_F", false);
								this.invoke (this.changeDirOKHandler, 0.3f);
							}
						}
					}
					if (this.stopNum <= 0) {
						this.typeIndex++;
						// int Random.Range excludes its maximum, so with 18 entries the restart
						// index is 0 to 12.
						if (this.typeIndex >= this.runTypeArr.Length) {
							this.typeIndex=UnityEngine.Random.Range(0,this.runTypeArr.Length-5);
						}
						this.run ();
					}
				}
					this.invoke (this.runEnterHandler, 0.1f);
			}
		}

		private void overHandler(object obj){
			// On map 424 the death leads into dialogue: the camera flag is cleared, TALK_START is
			// sent, and the hero's control and movement flags are switched off before the boss is
			// destroyed.
			if (GamePorxy.getInstance ().mapId == 424) {
				GameObject.Find ("Main Camera").GetComponent<CameraControl>().isJqDownLeft=false;
				Dispatcher.getInstance().dispatchEvent(GlobalEvent.TALK_START);
				GamePorxy.getInstance().myPlyer.GetComponent<HeroControl>().isCtr=false;
				GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isLeftMove=false;
				GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isRightMove=false;

			}
			Destroy (this.gameObject);
		}

		/// <summary>
		/// Wakes the frozen boss: the animation is turned back on, gravity is applied and the
		/// collider is made solid. FYZHENGPING is sent with 2 one second later.
		/// </summary>
		public  void  startHandler(){
			this.animation.enabled = true;
			this.GetComponent<Rigidbody2D> ().gravityScale = 3;
			this.GetComponent<BoxCollider2D> ().isTrigger = false;
			this.invoke (this.zhengping,1);
		}

		private void zhengping(object obj){
			Dispatcher.getInstance ().dispatchEvent (GlobalEvent.FYZHENGPING, 2);
		}

		private void talkGoon(object obj){
			Dispatcher.getInstance ().dispatchEvent (GlobalEvent.JUQING_RUN);
		}

		/// <summary>
		/// Starts the move at typeIndex. A value outside 1 to 4 starts nothing, which leaves
		/// stopNum at 0 and the boss idle.
		/// </summary>
		public void run(object obj=null){
			if (this.isDeath) {
				return;
			}
			switch(this.runTypeArr[this.typeIndex]){
			case 1:
				this.attack1 ();
				break;
			case 2:
				this.chongfeng ();
				break;
			case 3:
				this.attack2 ();
				break;
			case 4:
				this.jump ();
				break;
			}
		}

		private void backPoint(){
			if (this.isDeath) {
				return;
			}
			this.isRun = true;
			animation.state.SetAnimation (0, "Move_Back_", true);
			if (this.transform.eulerAngles.y == 0) {
				this.isLeft = true;
			} else {
				this.isLeft = false;
			}
		}

		/// <summary>
		/// Two shots fire at 0.4 seconds and Idle returns at 0.5. The 25 tick pause then gives
		/// about 2.5 seconds, counted from this call.
		/// </summary>
		private void attack1(){
			if (this.isDeath) {
				return;
			}
			animation.state.SetAnimation (0, "Attack1", true);
			this.invoke (this.fire1,0.4f);
			this.invoke (this.fireOver,0.5f);
			this.stopNum = 25;
		}

		private void fire1(object obj){
			if (this.isDeath) {
				return;
			}
			CreatUI.getInstance().creatObj("sounds/bb_pao",this.transform.parent.parent);
			// Angles are z rotations added to the facing rotation; offsets are taken from the
			// boss, with x mirrored when facing left.
			this.creatDaodan (new Vector3(0,0,-45), new Vector3 (0.2f,1.2f,0));
			this.creatDaodan (new Vector3(0,0,-60), new Vector3 (0f,1.5f,0));
		}

		private void fireOver(object obj){
			if (this.isDeath) {
				return;
			}
			animation.state.SetAnimation (0, "Idle", true);
		}
		/// <summary>
		/// Four single shots fire 0.2 seconds apart, from 0.6 to 1.2 seconds. The 20 tick pause
		/// ends about 0.7 seconds after Idle returns at 1.3.
		/// </summary>
		private void attack2(){
			if (this.isDeath) {
				return;
			}
			animation.state.SetAnimation (0, "Attack3", true);
			this.invoke (this.fire2,0.6f);
			this.invoke (this.fire2,0.8f);
			this.invoke (this.fire2,1f);
			this.invoke (this.fire2,1.2f);
			this.invoke (this.fireOver,1.3f);
			this.stopNum = 20;

		}

		private void fire2(object obj){
			if (this.isDeath) {
				return;
			}

			CreatUI.getInstance().creatObj("sounds/bb_pao",this.transform.parent.parent);
			this.creatDaodan (new Vector3(0,0,-90), new Vector3 (0.8f,0.6f,0));
		}

		private void attack3(){
			if (this.isDeath) {
				return;
			}
			this.invoke (this.fire3,0.7f);
			this.invoke (this.fire3,1.4f);
			this.invoke (this.fire3,2.1f);
			this.invoke (this.fireOver,2.8f);
			this.stopNum = 45;
		}

		private void fire3(object obj){
			if (this.isDeath) {
				return;
			}
			animation.state.SetAnimation (0, "Attack4", false);
			this.creatBullet (new Vector3(0,0,0), new Vector3 (1.5f,1.5f,0));
			this.creatBullet (new Vector3(0,0,30), new Vector3 (1.5f,1.5f,0));
			this.creatBullet (new Vector3(0,0,60), new Vector3 (1.5f,1.5f,0));
			this.creatDaodan (new Vector3(0,0,-90), new Vector3 (2f,0.5f,0));
		}

		/// <summary>
		/// Starts a charge. isLeft is read from the current rotation and typeHandler2 moves the
		/// boss each frame. chongfengOver ends the charge after 1 second unless a bound was reached
		/// first.
		/// </summary>
		private void chongfeng(){
			if (this.isDeath) {
				return;
			}
			this.isRun = true;
			if (this.transform.eulerAngles.y == 0) {
				this.isLeft = true;
			} else {
				this.isLeft = false;
			}
			animation.state.SetAnimation (0, "Move", true);
			this.invoke (this.chongfengOver,1f);

		}

		private void chongfengOver(object obj){
			// isRun is already false here if typeHandler2 stopped at a bound and set its own
			// pause, so the charge is not ended twice.
			if (this.isRun) {
				this.isRun = false;
				animation.state.SetAnimation (0, "Attack_C", false);
				this.stopNum = 20;
			}
		}

		private void cfStart(object obj){
			if (this.isDeath) {
				return;
			}
			this.isRun = true;
			if (this.transform.eulerAngles.y == 0) {
				this.isLeft = true;
			} else {
				this.isLeft = false;
			}
		}
		/// <summary>
		/// Plays Drop. When it completes, the collider becomes a trigger, and reShowHandler brings
		/// the boss back 2 seconds later. stopNum stays 0 in between, so no other move starts.
		/// </summary>
		private void jump(){
			if (this.isDeath) {
				return;
			}
			TrackEntry trackEntry = animation.state.SetAnimation (0, "Drop", false);
			trackEntry.Complete+=delegate(TrackEntry a){
				this.GetComponent<BoxCollider2D> ().isTrigger = true;
				this.invoke (this.reShowHandler,2f);
			};
		}

		private void reShowHandler(object obj){
			if (this.isDeath) {
				return;
			}
			this.GetComponent<BoxCollider2D> ().isTrigger = false;
			// Reappears at the player's local x at a fixed y of -4.17, then pauses 60 ticks, about
			// 6 seconds.
			this.transform.localPosition = new Vector3 (GamePorxy.getInstance ().myPlyer.transform.localPosition.x, -4.17f, 0);
			this.animation.state.SetAnimation (0, "Appear", false);
			this.invoke (this.zhengping,1f);
			this.stopNum = 60;
		}



		/// <summary>
		/// Spawns a bullet at 0.1 scale beside the boss. Facing left adds 180 degrees of y rotation
		/// and subtracts pos.x: for example, pos (1.5,1.5) gives x-1.5, y+1.5, and otherwise x+1.5.
		/// </summary>
		public void  creatBullet(Vector3 angle,Vector3 pos){
			GameObject bullet=CreatUI.getInstance().creatObj("rzItem/bullet1",this.transform.parent);
			bullet.transform.localScale = new Vector3 (0.1f,0.1f,0.1f);
			bullet.GetComponent<BulletMediator>().isLeft=this.isLeft;
			if (this.isLeft) {
				bullet.transform.eulerAngles = new Vector3(0,180,0)+angle;
				bullet.transform.localPosition = new Vector3 (this.transform.localPosition.x-pos.x, this.transform.localPosition.y+pos.y,0);
				return;
			}
			bullet.transform.eulerAngles = angle;
			bullet.transform.localPosition = new Vector3 (this.transform.localPosition.x+pos.x, this.transform.localPosition.y+pos.y,0);
		}

		/// <summary>
		/// Same placement rules as creatBullet, using the bullet5 prefab at scale 2 and speed 10.
		/// </summary>
		public void  creatDaodan(Vector3 angle,Vector3 pos){
			GameObject bullet=CreatUI.getInstance().creatObj("rzItem/bullet5",this.transform.parent);
			bullet.GetComponent<Bullet3Mediator>().speed=10;
			bullet.transform.localScale = new Vector3 (2,2,2);
			if (this.isLeft) {
				bullet.transform.eulerAngles = new Vector3(0,180,0)+angle;
				bullet.transform.localPosition = new Vector3 (this.transform.localPosition.x-pos.x, this.transform.localPosition.y+pos.y,0);
				return;
			}
			bullet.transform.eulerAngles = angle;
			bullet.transform.localPosition = new Vector3 (this.transform.localPosition.x+pos.x, this.transform.localPosition.y+pos.y,0);
		}

		public void  creatDaodan2(Vector3 angle,Vector3 pos){
			GameObject bullet=CreatUI.getInstance().creatObj("rzItem/bullet3",this.transform.parent);
			bullet.transform.localScale = new Vector3 (2,2,2);
			if (this.isLeft) {
				bullet.transform.eulerAngles = new Vector3(0,180,0)+angle;
				bullet.transform.localPosition = new Vector3 (this.transform.localPosition.x-pos.x, this.transform.localPosition.y+pos.y,0);
				return;
			}
			bullet.transform.eulerAngles = angle;
			bullet.transform.localPosition = new Vector3 (this.transform.localPosition.x+pos.x, this.transform.localPosition.y+pos.y,0);
		}

		protected override void gameUpdate ()
		{
			if (this.isDeath) {
				return;
			}

			// Movement happens only while a charge is active; each handler checks the current move
			// type itself.
			if (this.isRun) {
				this.typeHandler0 ();
				this.typeHandler2 ();
			}
		}
		private void typeHandler0(){
			if (this.runTypeArr [this.typeIndex] == 0) {
				if (this.isLeft) {
					this.transform.localPosition += new Vector3 (this.nowSpeed * Time.deltaTime, 0, 0);
					if (this.transform.localPosition.x >= this.endX) {
						this.isRun = false;
						this.stopNum = 15;
						this.animation.state.SetAnimation (0, "Idle", true);
					}
				} else {
					this.transform.localPosition -= new Vector3 (this.nowSpeed * Time.deltaTime, 0, 0);
					if (this.transform.localPosition.x <= this.startX) {
						this.isRun = false;
						this.stopNum = 15;
						this.animation.state.SetAnimation (0, "Idle", true);
					}
				}
			}
		}
		/// <summary>
		/// Moves nowSpeed units per second toward startX when facing left, or toward endX when
		/// facing right. Reaching the bound ends the charge with Attack_C and a 20 tick pause.
		/// </summary>
		private void typeHandler2(){
			if (this.runTypeArr [this.typeIndex] == 2) {
				if (this.isLeft) {
					this.transform.localPosition -= new Vector3 (this.nowSpeed * Time.deltaTime, 0, 0);
					if (this.transform.localPosition.x <= this.startX) {
						this.isRun = false;
						this.animation.state.SetAnimation (0, "Attack_C", false);
						this.stopNum = 20;
					}
				} else {
					this.transform.localPosition += new Vector3 (this.nowSpeed * Time.deltaTime, 0, 0);
					if (this.transform.localPosition.x >= this.endX) {
						this.isRun = false;
						this.animation.state.SetAnimation (0, "Attack_C", false);
						this.stopNum = 20;
					}
				}
			}
		}

		/// <summary>
		/// 改变方向
		/// </summary>
		/// <param name="obj">Object.</param>
		private void changeDirHandler(object obj){
			if (this.isDeath) {
				return;
			}
			animation.state.SetAnimation (0, "Attack_F", false);
			this.invoke (this.changeDirOKHandler, 0.3f);
		}

		/// <summary>
		/// Flips the rotation and isLeft together so they stay paired, then waits 20 ticks.
		/// </summary>
		private void changeDirOKHandler(object obj){
			if (this.isDeath) {
				return;
			}
			this.animation.state.SetAnimation (0, "Idle", true);
			if (this.isLeft) {
				this.transform.eulerAngles = new Vector3 (0, 180, 0);
				this.isLeft = false;
			} else {
				this.transform.eulerAngles = new Vector3 (0, 0, 0);
				this.isLeft = true;
			}
			this.stopNum = 20;
		}
		/// <summary>
		/// 撞到
		/// </summary>
		/// <param name="coll">Coll.</param>
		protected  void OnCollisionEnter2D(Collision2D coll) {

			if (this.isDeath) {
				return;
			}
			// Contact damage follows the current move type even while the boss is pausing: 2 for a
			// charge or jump entry, otherwise 1.
			if (GamePorxy.getInstance ().myPlyer != null && coll.gameObject == GamePorxy.getInstance ().myPlyer.gameObject) {
				if(this.runTypeArr[this.typeIndex] == 2 || this.runTypeArr[this.typeIndex] == 4){
					GamePorxy.getInstance ().myPlyer.GetComponent<PlayerMediator>().subHp (2);
				} else {
					GamePorxy.getInstance ().myPlyer.GetComponent<PlayerMediator>().subHp (1);
				}
			}
				
			// The hitting object is identified by the part of its name before the first
			// underscore.
			string []arr=coll.gameObject.name.Split('_');
			if (arr[0] == "dg"||arr[0] == "kuwu"||arr[0] == "jnp") {
				if(arr[0] == "dg"){
					Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
					// A dg hit counts only when the player's y rotation differs from the boss's
					// and the player is not in isDownAttack.
					if (GamePorxy.getInstance ().myPlyer.transform.eulerAngles.y != this.transform.eulerAngles.y &&!GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isDownAttack) {
						this.hp -= 1;
					}
				}else if(arr[0] == "kuwu"){
					coll.gameObject.GetComponent<KuwuMediator>().remove(null);
					if (coll.transform.eulerAngles.y != this.transform.eulerAngles.y) {
						this.hp -= 1;
					}
				}else if(arr[0] == "jnp"){
					// jnp takes 1000, more than the 80 hp set in init, so it kills at once.
					this.hp -= 1000;
				}
				// On death: slow motion at 0.4 for 1 second on map 424, gravity off and the
				// collider made a trigger, BOSS_DEATH sent, and the 30 tick burst started through
				// runEnterHandler.
				if (this.hp <= 0) {
					CreatUI.getInstance().creatObj("sounds/bb_ding",this.transform.parent.parent);
					if (GamePorxy.getInstance ().mapId == 424) {
						GameObject wz = CreatUI.getInstance().creatScene("music/ws");
						wz.transform.parent = this.transform.parent.parent;
						Time.timeScale = 0.4f;
						this.invoke(this.removeTimeScale, 1);
					}
					this.GetComponent<Rigidbody2D> ().gravityScale = 0;
					this.GetComponent<BoxCollider2D> ().isTrigger = true;
					Dispatcher.getInstance().dispatchEvent(GlobalEvent.BOSS_DEATH);
					bzNum=30;
					this.isDeath=true;
				} else {
					// The hit effect goes 0.5 toward the player's side and 0.6 up; with the player
					// to the left, for example, it lands at (x-0.5, y+0.6).
					GameObject beAtk=CreatUI.getInstance().creatObj("rzItem/hitObj",this.transform.parent);
					if (this.transform.position.x >= GamePorxy.getInstance ().myPlyer.transform.position.x) {
						beAtk.transform.localPosition = this.transform.localPosition - new Vector3 (0.5f, -0.6f, 0);
					} else {
						beAtk.transform.localPosition = this.transform.localPosition + new Vector3 (0.5f, 0.6f, 0);
					}

					if (arr [0] == "dg") {
						if (GamePorxy.getInstance ().myPlyer.transform.eulerAngles.y != this.transform.eulerAngles.y && !GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isDownAttack) {
							// A red tint for 0.1 seconds, shown only under the same condition that
							// lowered hp.
							this.GetComponent<SkeletonAnimation> ().Skeleton.R = 1f;
							this.GetComponent<SkeletonAnimation> ().Skeleton.G = 0.5f;
							this.GetComponent<SkeletonAnimation> ().Skeleton.B = 0.5f;
							this.invoke (this.bossHurtBackHandler, 0.1f);
						}
					} else if (arr [0] == "kuwu") {
						if (coll.transform.eulerAngles.y != this.transform.eulerAngles.y) {
							this.GetComponent<SkeletonAnimation> ().Skeleton.R = 1f;
							this.GetComponent<SkeletonAnimation> ().Skeleton.G = 0.5f;
							this.GetComponent<SkeletonAnimation> ().Skeleton.B = 0.5f;
							this.invoke (this.bossHurtBackHandler, 0.1f);
						}
					}
				}
			}
		}
		private void bossHurtBackHandler(object obj){
			this.GetComponent<SkeletonAnimation> ().Skeleton.R = 1f;
			this.GetComponent<SkeletonAnimation> ().Skeleton.G = 1f;
			this.GetComponent<SkeletonAnimation> ().Skeleton.B = 1f;
		}

		private void removeTimeScale(object obj){
			Time.timeScale = 1;
		}
	}
}
