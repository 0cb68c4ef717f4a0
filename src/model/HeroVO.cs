/*
 * Mutable stats and settings for the hero, with defaults of 4 hp, 1 mp, 1 at and 0 df. The pickups
 * write hp and mp directly, setting them to maxHp or maxMp.
 */
namespace Assets.scripts.model
{
    public class HeroVO
    {
       /// <summary>
       /// The hp pickup sets this to maxHp and then raises CHANGE_HP.
       /// </summary>
       public int hp=4;
       public int maxHp=4;
       /// <summary>
       /// The mp pickup sets this to maxMp and then raises CHANGE_MP.
       /// </summary>
       public int mp=1;
       public int maxMp = 1;
       public int df = 0;
       public int at = 1;
       public int money = 0;
       public bool isKuwu = false;
       public bool isFantan = false;
       public bool isTowJump = false;
       public float addHDSpeed = 0.0f; //加速的百分比
       public bool isDorpHp = false;
       public bool isDorpMp = false;
       public bool isSaveHF = false;
       public bool isSubDeath = false;
       public bool isChangeHD = false;
       public bool isDownAttack = false;
       public bool isLongAttack = false;
       public bool isJNP = false;
       public bool isWall = false;
       public bool isChonji = false;
       public bool isChonLong = false;
       public bool isRoll = false;
       public bool isAttackSpeed = false;
       public int reMpTime = 50; //回蓝
       /// <summary>
       /// Each _mr default is a name of a UnityEngine KeyCode member.
       /// </summary>
       public string key_moveL_mr = "LeftArrow";
       public string key_moveR_mr = "RightArrow";
       public string key_moveU_mr = "UpArrow";
       public string key_moveD_mr = "DownArrow";
       public string key_attack_mr = "LeftControl";
       public string key_jump_mr = "Space";
       public string key_ss_mr = "LeftAlt";
       public string key_hd_mr = "LeftShift";
       public string key_enter_mr = "Return";
       public string key_esc_mr = "Escape";

        /// <summary>
        /// These key fields have no initializer, so they stay null until assigned.
        /// </summary>
        public string key_moveL;
        public string key_moveR;
        public string key_moveU;
        public string key_moveD;
        public string key_attack;
        public string key_jump;
        public string key_ss;
        public string key_hd;
        public string key_esc;
        public string key_enter;
    }
}
