using System.Collections.Generic;
using Assets.scripts.model;
using UnityEngine;

namespace Assets.scripts.mediators
{
    /// <summary>
    /// The game's shared state: the hero, the map, the skills, the settings and the language
    /// table.
    /// </summary>
    public class GamePorxy
    {
        private static GamePorxy instance;

        public GameObject myPlyer;
        public HeroVO heroVO = new HeroVO();
        public int mapId;
        /// <summary>
        /// The portal the hero arrives at: 0 or 1.
        /// </summary>
        public int posId;
        /// <summary>
        /// A saved position; (0, 0) means "place the hero at the portal".
        /// </summary>
        public float px;
        public float py;
        /// <summary>
        /// Collected pickups, keyed mapId + "_" + id; 1 means collected.
        /// </summary>
        public Dictionary<string, int> gyDic = new Dictionary<string, int>();
        /// <summary>
        /// Story ids already seen (1).
        /// </summary>
        public int[] juqingArr = new int[1000];
        /// <summary>
        /// Skill ids 0 to 22; 1 means learned.
        /// </summary>
        public int[] skillIdArr = new int[23];
        public int[] skillMoneyArr = { 30, 20, 40, 30, 60, 50, 50, 30, 20, 30, 40, 80, 40, 50, 50, 60, 40, 100, 20, 60, 30, 30, 20 };
        public bool isHudieSkillLock = true;
        public bool isWallLock = true;
        public bool isTowJumpLock = true;
        public bool isSaveHFLock = true;
        public bool isRollLock = true;
        public bool isDownAttackLock = true;
        public bool isJNPLock = true;
        public bool isDLC1;
        /// <summary>
        /// True while the kunai is in the hero's hand.
        /// </summary>
        public bool hasKuwu;
        /// <summary>
        /// Time left until the next mp point, in tenths of a second.
        /// </summary>
        public int addMpTime;
        public int isMusic = 1;
        public int isSound = 1;
        /// <summary>
        /// 1-based key of languageDic.
        /// </summary>
        public int languageId = 1;
        public Dictionary<int, Dictionary<string, string>> languageDic = new Dictionary<int, Dictionary<string, string>>();
        /// <summary>
        /// The camera's bounds in world space, written by CameraControl each frame.
        /// </summary>
        public float leftX;
        public float rightX;
        public float upY;
        public float downY;

        public static GamePorxy getInstance()
        {
            if (instance == null)
            {
                instance = new GamePorxy();
            }
            return instance;
        }

        public Dictionary<string, string> getLanguage()
        {
            return languageDic[languageId];
        }

        public void setOpenMusic(bool isOpen)
        {
            isMusic = isOpen ? 1 : 0;
            PlayerPrefs.SetInt("isMusic", isMusic);
        }

        public void setOpenSound(bool isOpen)
        {
            isSound = isOpen ? 1 : 0;
            PlayerPrefs.SetInt("isSound", isSound);
        }

        /// <summary>
        /// Gives the hero what the learned skills grant. Skill id: 0 isWall, 1 isKuwu, 2
        /// isAttackSpeed, 3 isTowJump, 4 addHDSpeed, 5 reMpTime 30, 6 isFantan, 7 isDorpHp, 8 9 10
        /// maxHp + 1 each, 11 isSubDeath, 12 isSaveHF, 13 isDorpMp, 14 isChangeHD, 15 isDownAttack,
        /// 16 isChonji, 17 isJNP, 18 21 maxMp + 1 each, 19 isChonLong, 20 isRoll, 22 isLongAttack.
        /// </summary>
        public void initSkillData()
        {
            HeroVO start = new HeroVO();
            heroVO.isWall = skillIdArr[0] == 1;
            heroVO.isKuwu = skillIdArr[1] == 1;
            heroVO.isAttackSpeed = skillIdArr[2] == 1;
            heroVO.isTowJump = skillIdArr[3] == 1;
            heroVO.addHDSpeed = skillIdArr[4] == 1 ? 1.05f : start.addHDSpeed;
            heroVO.reMpTime = skillIdArr[5] == 1 ? 30 : start.reMpTime;
            heroVO.isFantan = skillIdArr[6] == 1;
            heroVO.isDorpHp = skillIdArr[7] == 1;
            heroVO.maxHp = start.maxHp + skillIdArr[8] + skillIdArr[9] + skillIdArr[10];
            heroVO.isSubDeath = skillIdArr[11] == 1;
            heroVO.isSaveHF = skillIdArr[12] == 1;
            heroVO.isDorpMp = skillIdArr[13] == 1;
            heroVO.isChangeHD = skillIdArr[14] == 1;
            heroVO.isDownAttack = skillIdArr[15] == 1;
            heroVO.isChonji = skillIdArr[16] == 1;
            heroVO.isJNP = skillIdArr[17] == 1;
            heroVO.maxMp = start.maxMp + skillIdArr[18] + skillIdArr[21];
            heroVO.isChonLong = skillIdArr[19] == 1;
            heroVO.isRoll = skillIdArr[20] == 1;
            heroVO.isLongAttack = skillIdArr[22] == 1;
        }
    }
}
