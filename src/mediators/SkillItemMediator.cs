/*
 * Works out, from shared GamePorxy state, how one skill slot looks and whether it can be bought.
 * show checks in order: the skill's lock flag, whether skillIdArr marks it learned, its
 * prerequisite skill, and whether heroVO.money covers its skillMoneyArr cost. It then sets isLock,
 * isMayLvup, the background sprite of di, the icon, and the tint of aboutXian if present. init
 * calls show once, and show is public so it can be called again to redraw the slot.
 */
using Assets.scripts.model;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class SkillItemMediator : GameBaseMediator
    {
        //技能id
        public int skillId;
        public GameObject di;//底
        public GameObject icon;//技能图标
        public GameObject aboutXian;

        //是否可以升级技能
        public bool isMayLvup = false;
        //是否锁定技能
        public bool isLock = false;
        protected override void init()
        {
            this.show();
        }
        /// <summary>
        /// Each lock check returns early with the icon set to "suo". The locked background is
        /// "skill_qhong", except skill 17, which uses "skill_zi". Skills 4 and 14 share
        /// isHudieSkillLock, and only that case tints aboutXian.
        /// </summary>
        public void show()
        {
            if (this.skillId == 4 || this.skillId == 14)
            {
                if (GamePorxy.getInstance().isHudieSkillLock)
                {
                    this.isLock = true;
                    isMayLvup = false;
                    this.di.GetComponent<UISprite>().spriteName = "skill_qhong";
                    this.icon.GetComponent<UISprite>().spriteName = "suo";
                    // aboutXian is optional; Unity's object truth test skips it when it is
                    // unassigned or destroyed.
                    if (aboutXian)
                    {
                        this.aboutXian.GetComponent<UISprite>().color = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1);
                    }
                    return;
                }
            }
            if (this.skillId == 0)
            {
                if (GamePorxy.getInstance().isWallLock)
                {
                    this.isLock = true;
                    isMayLvup = false;
                    this.di.GetComponent<UISprite>().spriteName = "skill_qhong";
                    this.icon.GetComponent<UISprite>().spriteName = "suo";
                    return;
                }
            }
            if (this.skillId == 3)
            {
                if (GamePorxy.getInstance().isTowJumpLock)
                {
                    this.isLock = true;
                    isMayLvup = false;
                    this.di.GetComponent<UISprite>().spriteName = "skill_qhong";
                    this.icon.GetComponent<UISprite>().spriteName = "suo";
                    return;
                }
            }
            if (this.skillId == 12)
            {
                if (GamePorxy.getInstance().isSaveHFLock)
                {
                    this.isLock = true;
                    isMayLvup = false;
                    this.di.GetComponent<UISprite>().spriteName = "skill_qhong";
                    this.icon.GetComponent<UISprite>().spriteName = "suo";
                    return;
                }
            }
            if (this.skillId == 20)
            {
                if (GamePorxy.getInstance().isRollLock)
                {
                    this.isLock = true;
                    isMayLvup = false;
                    this.di.GetComponent<UISprite>().spriteName = "skill_qhong";
                    this.icon.GetComponent<UISprite>().spriteName = "suo";
                    return;
                }
            }
            if (this.skillId == 15)
            {
                if (GamePorxy.getInstance().isDownAttackLock)
                {
                    this.isLock = true;
                    isMayLvup = false;
                    this.di.GetComponent<UISprite>().spriteName = "skill_qhong";
                    this.icon.GetComponent<UISprite>().spriteName = "suo";
                    return;
                }
            }
            if (this.skillId == 17)
            {
                if (GamePorxy.getInstance().isJNPLock)
                {
                    this.isLock = true;
                    isMayLvup = false;
                    this.di.GetComponent<UISprite>().spriteName = "skill_zi";
                    this.icon.GetComponent<UISprite>().spriteName = "suo";
                    return;
                }
            }
            // Past the lock checks the slot is unlocked. Skills 4 and 14 get their real icon back,
            // while other skills keep whatever icon they already show.
            isLock = false;
            if (this.skillId == 4)
            {
                this.icon.GetComponent<UISprite>().spriteName = "skill_4";
            }
            if (this.skillId == 14)
            {
                this.icon.GetComponent<UISprite>().spriteName = "skill_14";
            }
            // A value of 1 means learned: the slot shows "skill_lv", cannot be bought again, and
            // aboutXian gets the tint used for learned skills.
            if (GamePorxy.getInstance().skillIdArr[this.skillId] == 1)//已经升级
            {
                this.di.GetComponent<UISprite>().spriteName = "skill_lv";
                this.isMayLvup = false;
                if (aboutXian)
                {
                    this.aboutXian.GetComponent<UISprite>().color = new Color(0.11372549f, 0.84705883f, 0.3529412f, 1);
                }
            }
            else//可能升级
            {
                //前置技能
                if (this.skillId == 4)
                {
                    // Prerequisites form chains: 14 before 4; 8 before 9 before 10 before 11; 22
                    // before 2 before 16 before 15; and 18 before 21 before 5 before 19. A
                    // prerequisite counts only when its skillIdArr entry is exactly 1.
                    if (GamePorxy.getInstance().skillIdArr[14] == 1)
                    {
                        isMayLvup = true;
                    }
                }
                else if (this.skillId == 9)
                {
                    if (GamePorxy.getInstance().skillIdArr[8] == 1)
                    {
                        isMayLvup = true;
                    }
                }
                else if (this.skillId == 10)
                {
                    if (GamePorxy.getInstance().skillIdArr[9] == 1)
                    {
                        isMayLvup = true;
                    }
                }
                else if (this.skillId == 11)
                {
                    if (GamePorxy.getInstance().skillIdArr[10] == 1)
                    {
                        isMayLvup = true;
                    }
                }
                else if (this.skillId == 2)
                {
                    if (GamePorxy.getInstance().skillIdArr[22] == 1)
                    {
                        isMayLvup = true;
                    }
                }
                else if (this.skillId == 16)
                {
                    if (GamePorxy.getInstance().skillIdArr[2] == 1)
                    {
                        isMayLvup = true;
                    }
                }
                else if (this.skillId == 15)
                {
                    if (GamePorxy.getInstance().skillIdArr[16] == 1)
                    {
                        isMayLvup = true;
                    }
                }
                else if (this.skillId == 21)
                {
                    if (GamePorxy.getInstance().skillIdArr[18] == 1)
                    {
                        isMayLvup = true;
                    }
                }
                else if (this.skillId == 5)
                {
                    if (GamePorxy.getInstance().skillIdArr[21] == 1)
                    {
                        isMayLvup = true;
                    }
                }
                else if (this.skillId == 19)
                {
                    if (GamePorxy.getInstance().skillIdArr[5] == 1)
                    {
                        isMayLvup = true;
                    }
                }
                else
                {
                    // Any skill without a listed prerequisite needs none and depends only on cost.
                    isMayLvup = true;
                }
                if (isMayLvup)
                {
                    // Equal money is enough. Example: with skill 9 learned and skillMoneyArr[10]
                    // at 500, money of 500 gives "skill_huang" and isMayLvup stays true, while 499
                    // gives "skill_hong" and isMayLvup becomes false.
                    if (GamePorxy.getInstance().skillMoneyArr[this.skillId] <= GamePorxy.getInstance().heroVO.money)
                    {
                        this.di.GetComponent<UISprite>().spriteName = "skill_huang";
                        if (aboutXian)
                        {
                            this.aboutXian.GetComponent<UISprite>().color = new Color(1, 0.8901961f, 0.29803923f, 1);
                        }
                    }
                    else
                    {
                        isMayLvup = false;
                        this.di.GetComponent<UISprite>().spriteName = "skill_hong";
                        if (aboutXian)
                        {
                            this.aboutXian.GetComponent<UISprite>().color = new Color(0.9882353f, 0.06666667f, 0.21960784f, 1);
                        }
                    }
                }
                else
                {
                    // The prerequisite is not yet learned, so the slot gets the "skill_bai"
                    // background and aboutXian the same tint as a locked 4 or 14 slot.
                    this.di.GetComponent<UISprite>().spriteName = "skill_bai";
                    if (aboutXian)
                    {
                        this.aboutXian.GetComponent<UISprite>().color = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1);
                    }
                }
            }
        }
        public void OnDestroy()
        {

        }
        protected override void gameUpdate()
        {
        }
    }
}
