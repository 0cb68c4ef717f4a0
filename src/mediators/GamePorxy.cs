using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.scripts.ievent;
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
        /// Story ids already seen (1); saved as the list of seen ids.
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
        /// <summary>
        /// The save slot in play.
        /// </summary>
        public int saveId;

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

        /// <summary>
        /// Each slot is a group of PlayerPrefs keys; the DLC1 slots have their own prefix.
        /// </summary>
        private string saveKey(int id, bool dlc1)
        {
            return (dlc1 ? "dlc1_save" : "save") + id + "_";
        }

        public bool hasSave(int id, bool dlc1)
        {
            return PlayerPrefs.HasKey(saveKey(id, dlc1) + "mapId");
        }

        public int getSaveMapId(int id, bool dlc1)
        {
            return PlayerPrefs.GetInt(saveKey(id, dlc1) + "mapId");
        }

        /// <summary>
        /// Fresh stats, skills and story on map 0 in slot id; the key bindings are kept.
        /// </summary>
        public void newGame(int id)
        {
            HeroVO vo = new HeroVO();
            foreach (FieldInfo field in typeof(HeroVO).GetFields())
            {
                if (field.Name.StartsWith("key_"))
                {
                    field.SetValue(vo, field.GetValue(heroVO));
                }
            }
            heroVO = vo;
            saveId = id;
            mapId = 0;
            posId = 0;
            px = 0;
            py = 0;
            gyDic = new Dictionary<string, int>();
            juqingArr = new int[1000];
            skillIdArr = new int[23];
            isHudieSkillLock = isWallLock = isTowJumpLock = isSaveHFLock = isRollLock = isDownAttackLock = isJNPLock = true;
        }

        /// <summary>
        /// Writes the slot in play: where the hero is, what play has changed and learned, then
        /// tells GAME_SAVE.
        /// </summary>
        public void saveGame()
        {
            string key = saveKey(saveId, isDLC1);
            PlayerPrefs.SetInt(key + "mapId", mapId);
            PlayerPrefs.SetInt(key + "posId", posId);
            PlayerPrefs.SetFloat(key + "px", px);
            PlayerPrefs.SetFloat(key + "py", py);
            PlayerPrefs.SetInt(key + "hp", heroVO.hp);
            PlayerPrefs.SetInt(key + "mp", heroVO.mp);
            PlayerPrefs.SetInt(key + "money", heroVO.money);
            PlayerPrefs.SetString(key + "skillIdArr", string.Join(",", skillIdArr));
            PlayerPrefs.SetString(key + "juqingArr", string.Join(",", Enumerable.Range(0, juqingArr.Length).Where(i => juqingArr[i] == 1)));
            PlayerPrefs.SetString(key + "gyDic", string.Join(",", gyDic.Select(p => p.Key + "=" + p.Value)));
            PlayerPrefs.SetString(key + "locks", string.Join(",", new[] { isHudieSkillLock, isWallLock, isTowJumpLock, isSaveHFLock, isRollLock, isDownAttackLock, isJNPLock }));
            PlayerPrefs.SetInt(key + "isDLC1", isDLC1 ? 1 : 0);
            Dispatcher.getInstance().dispatchEvent(GlobalEvent.GAME_SAVE);
        }

        public void loadGame(int id)
        {
            newGame(id);
            string key = saveKey(id, isDLC1);
            mapId = PlayerPrefs.GetInt(key + "mapId");
            posId = PlayerPrefs.GetInt(key + "posId");
            px = PlayerPrefs.GetFloat(key + "px");
            py = PlayerPrefs.GetFloat(key + "py");
            isDLC1 = PlayerPrefs.GetInt(key + "isDLC1") == 1;
            skillIdArr = PlayerPrefs.GetString(key + "skillIdArr").Split(',').Select(int.Parse).ToArray();
            foreach (string seen in PlayerPrefs.GetString(key + "juqingArr").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                juqingArr[int.Parse(seen)] = 1;
            }
            foreach (string pair in PlayerPrefs.GetString(key + "gyDic").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                gyDic[pair.Split('=')[0]] = int.Parse(pair.Split('=')[1]);
            }
            bool[] locks = PlayerPrefs.GetString(key + "locks").Split(',').Select(bool.Parse).ToArray();
            isHudieSkillLock = locks[0];
            isWallLock = locks[1];
            isTowJumpLock = locks[2];
            isSaveHFLock = locks[3];
            isRollLock = locks[4];
            isDownAttackLock = locks[5];
            isJNPLock = locks[6];
            initSkillData();
            heroVO.hp = PlayerPrefs.GetInt(key + "hp");
            heroVO.mp = PlayerPrefs.GetInt(key + "mp");
            heroVO.money = PlayerPrefs.GetInt(key + "money");
        }
    }
}
