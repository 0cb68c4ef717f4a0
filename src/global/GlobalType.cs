/*
 * Three integer state codes: IDLE 0, MOVE 1, ATTACK 2.
 */
namespace Assets.scripts.@global
{
    public class GlobalType
    {
        public const int IDLE = 0;
        public const int MOVE = 1;
        public const int ATTACK = 2;

    }
}
