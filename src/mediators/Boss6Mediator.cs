/*
 * A simpler boss with one hit point: it stands still and dies on the first qualifying hit. It then
 * plays the same 30 tick burst and fade as Boss5Mediator before destroying itself. runEnterHandler
 * ticks every 0.1 seconds for its whole life but acts only once isDeath is set. On death,
 * removeTimeScale restores normal speed after 1 second and hands control to dialogue. It clears
 * the camera flag, sends TALK_START if isDeathTalkStart is set, and switches off the hero's
 * control and movement flags.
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
	public class Boss6Mediator:GameBaseMediator
	{
		private bool isLeft=true;
		public bool isRun=true;
		private int[]runTypeArr=new int[]{2,2,1,2,2,3,2,2,4,2,2,3,2,2,1,2,2,4};
		private float nowSpeed=4;
		private int stopNum=0;
		private float speed=8;
		private SkeletonAnimation animation;
		private int hp=60;
		private int typeIndex=0;
		private bool isDeath=false;
		private int bzNum=0;
		private bool isRemove=false;
		private Vector3 offSet;
		private GameObject dg;
		/// <summary>
		/// When false, removeTimeScale skips the TALK_START event it would otherwise send on death.
		/// </summary>
		public bool isDeathTalkStart=true;

		protected override void init ()
		{
			this.animation=this.GetComponent<SkeletonAnimation>();
			// With hp at 1, any dg, kuwu or jnp hit kills at once.
			this.hp = 1;
			this.invoke(this.runEnterHandler,0.1f);
		}

		/// <summary>
		/// 主下一个走路通道
		/// </summary>
		/// <param name="obj">Object.</param>
		private void runEnterHandler(object obj){
			// Same three phases as in Boss5Mediator, except that the alive phase only reschedules
			// the tick.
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
				// 30 ticks of bursts, then Die and the fade.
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
				this.invoke (this.runEnterHandler, 0.1f);
			}
		}

		/// <summary>
		/// Runs about 1 second after alpha reaches zero.
		/// </summary>
		private void overHandler(object obj){
			Destroy (this.gameObject);
		}

		public void OnDestroy(){
		}

		public void run(){
			if (this.isDeath) {
				return;
			}
			switch(this.runTypeArr[this.typeIndex]){
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				break;
			}
		}

		protected override void gameUpdate ()
		{
			if (this.isDeath) {
				return;
			}
		}

		/// <summary>
		/// 撞到
		/// </summary>
		/// <param name="coll">Coll.</param>
		protected  void OnCollisionEnter2D(Collision2D coll) {

			if (this.isDeath) {
				return;
			}
			if (GamePorxy.getInstance ().myPlyer != null && coll.gameObject == GamePorxy.getInstance ().myPlyer.gameObject) {
				// typeIndex stays 0 and runTypeArr[0] is 2, so contact always costs the player 2.
				if(this.runTypeArr[this.typeIndex] == 2 || this.runTypeArr[this.typeIndex] == 4){
					GamePorxy.getInstance ().myPlyer.GetComponent<PlayerMediator>().subHp (2);
				} else {
					GamePorxy.getInstance ().myPlyer.GetComponent<PlayerMediator>().subHp (1);
				}
			}

			string []arr=coll.gameObject.name.Split('_');
			// Unlike Boss5Mediator, dg and kuwu hits lower hp without any facing check.
			if (arr[0] == "dg"||arr[0] == "kuwu"||arr[0] == "jnp") {
				if(arr[0] == "dg"){
					Dispatcher.getInstance().dispatchEvent(GlobalEvent.ACTION_ATTACK_BACK);
					this.hp -= 1;
				}else if(arr[0] == "kuwu"){
					coll.gameObject.GetComponent<KuwuMediator>().remove(null);
					this.hp -= 1;
				}else if(arr[0] == "jnp"){
					this.hp -= 1000;
				}
				// No BOSS_DEATH event and no physics change here. Slow motion at 0.4 always
				// applies, and removeTimeScale ends it after 1 second.
				if (this.hp <= 0) {
					CreatUI.getInstance().creatObj("sounds/bb_ding",this.transform.parent.parent);
					GameObject wz = CreatUI.getInstance().creatScene("music/ws");
					wz.transform.parent = this.transform.parent.parent;
					Time.timeScale = 0.4f;
					this.invoke(this.removeTimeScale, 1);
					bzNum=30;
					this.isDeath=true;
				} else {
					GameObject beAtk=CreatUI.getInstance().creatObj("rzItem/hitObj",this.transform.parent);
					if (this.transform.position.x >= GamePorxy.getInstance ().myPlyer.transform.position.x) {
						beAtk.transform.localPosition = this.transform.localPosition - new Vector3 (0.5f, -0.6f, 0);
					} else {
						beAtk.transform.localPosition = this.transform.localPosition + new Vector3 (0.5f, 0.6f, 0);
					}

					if (arr [0] == "dg") {
						if (GamePorxy.getInstance ().myPlyer.transform.eulerAngles.y != this.transform.eulerAngles.y) {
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
			GameObject.Find ("Main Camera").GetComponent<CameraControl>().isJqDownLeft=false;
			if (this.isDeathTalkStart) {
				Dispatcher.getInstance ().dispatchEvent (GlobalEvent.TALK_START);
			}
			GamePorxy.getInstance().myPlyer.GetComponent<HeroControl>().isCtr=false;
			GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isLeftMove=false;
			GamePorxy.getInstance().myPlyer.GetComponent<PlayerMediator>().isRightMove=false;
		}
	}
}
