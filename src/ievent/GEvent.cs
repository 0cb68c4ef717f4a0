/*
 * Wraps one optional payload object passed to event listeners; it is null by default.
 */
namespace Assets.scripts.ievent
{
    public class GEvent
    {
        public object data;

        public GEvent()
        {
            data = null;
        }

        public GEvent(object aData)
        {
            data = aData;
        }
    }
}
