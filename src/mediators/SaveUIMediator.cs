namespace Assets.scripts.mediators
{
    /// <summary>
    /// The save slots.
    /// </summary>
    public class SaveUIMediator : GameBaseMediator
    {
        public bool isExit = true;
        public bool isDLC1;
    }
}
