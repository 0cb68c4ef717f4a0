/*
 * Holds the string keys passed to Dispatcher.getInstance().dispatchEvent and addEventListener.
 * Each constant's value equals its own name, so a sender and a listener meet only when they use
 * the same string.
 */
namespace Assets.scripts.ievent
{
    /// <summary>
    /// Dispatcher event names.
    /// </summary>
    public class GlobalEvent
    {
        /// <summary>
        /// PlayerMediator listens for this, steps the hero back and then sends ZHENGPING with 2.
        /// </summary>
        public const string ACTION_ATTACK_BACK = "ACTION_ATTACK_BACK";
        public const string BOSS_DEATH = "BOSS_DEATH";
        public const string BOSS_RUN = "BOSS_RUN";
        public const string BOSS_SHOW = "BOSS_SHOW";
        public const string CAMERA_INIT = "CAMERA_INIT";
        /// <summary>
        /// PlayerMediator sends this after heroVO.hp changes, on a hit and when resting heals.
        /// </summary>
        public const string CHANGE_HP = "CHANGE_HP";
        public const string CHANGE_MONEY = "CHANGE_MONEY";
        /// <summary>
        /// Sent after heroVO.mp changes: on each refill point, on the jnp attack and on entering
        /// the shadow form.
        /// </summary>
        public const string CHANGE_MP = "CHANGE_MP";
        public const string CREAT_MAP = "CREAT_MAP";
        /// <summary>
        /// HeroControl sends the CTR_ events, one per key press while isCtr is set.
        /// </summary>
        public const string CTR_DOWN = "CTR_DOWN";
        public const string CTR_ESC = "CTR_ESC";
        public const string CTR_JUMP = "CTR_JUMP";
        /// <summary>
        /// PlayerMediator sends this when the ss key is pressed while the kunai is not in hand.
        /// </summary>
        public const string CTR_KUWU = "CTR_KUWU";
        public const string CTR_LEFT = "CTR_LEFT";
        public const string CTR_RIGHT = "CTR_RIGHT";
        public const string CTR_UP = "CTR_UP";
        public const string FYZHENGPING = "FYZHENGPING";
        /// <summary>
        /// GamePorxy.saveGame sends this after it has written every key of the slot.
        /// </summary>
        public const string GAME_SAVE = "GAME_SAVE";
        public const string JUQING_OVER = "JUQING_OVER";
        public const string JUQING_RUN = "JUQING_RUN";
        public const string KZQ = "KZQ";
        /// <summary>
        /// Sent when hp reaches 0; RE_LIFE follows 4 s later, after hp and mp are refilled.
        /// </summary>
        public const string MY_DEATH = "MY_DEATH";
        public const string QZ_DEATH = "QZ_DEATH";
        public const string RE_LIFE = "RE_LIFE";
        public const string SHOW_CTR_UI = "SHOW_CTR_UI";
        public const string SHOW_LA_UI = "SHOW_LA_UI";
        public const string SHOW_SAVE_UI = "SHOW_SAVE_UI";
        public const string SHOW_SAVE_UI_DLC1 = "SHOW_SAVE_UI_DLC1";
        public const string SHOW_START_UI = "SHOW_START_UI";
        public const string TALK = "TALK";
        public const string TALK_OVER = "TALK_OVER";
        public const string TALK_RUN = "TALK_RUN";
        public const string TALK_START = "TALK_START";
        /// <summary>
        /// Each one takes 10 tenths, one second, off GamePorxy.addMpTime.
        /// </summary>
        public const string TIME_SUB = "TIME_SUB";
        public const string ZHENGPING = "ZHENGPING";
        public const string ZHENGPING3 = "ZHENGPING3";
    }
}
