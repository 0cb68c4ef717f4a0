/*
 * Plain data for one dialogue entry: a head id, a name, the text and an isAllShow flag.
 */
namespace Assets.scripts.model
{
    public class TalkVO
    {
        public int headId;
        public string name;
        public string talkStr;
        public bool isAllShow;
    }
}
