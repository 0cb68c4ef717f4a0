/*
 * Shows a scene title card: it loads the music/zj scene, fills the title, subtitle and picture
 * from mapId / 100 (mapId 305 gives sceneName3, sceneNameMsg3 and lv_4), and refills the hero's hp
 * and mp. After invoke with delay 3, it loads map_<mapId> and destroys the ancestor three levels
 * up, which removes this card.
 */
using Assets.scripts.model;
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.@global;

namespace Assets.scripts.mediators
{
    public class ZJMediator : GameBaseMediator
    {
        public  GameObject msg_txt;
        public GameObject msgWord_txt;
        public GameObject pic;

        protected override void init()
        {
            CreatUI.getInstance().creatScene("music/zj").transform.parent = transform.parent.parent.parent.parent;


            int num = GamePorxy.getInstance().mapId / 100;
            msg_txt.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["sceneName"+num];
            msgWord_txt.GetComponent<UILabel>().text = GamePorxy.getInstance().getLanguage()["sceneNameMsg" + num];

            pic.GetComponent<UISprite>().spriteName = "lv_"+(num+1);
            
            //脱离战斗状态回复状态
            GamePorxy.getInstance().heroVO.hp = GamePorxy.getInstance().heroVO.maxHp;
            GamePorxy.getInstance().heroVO.mp = GamePorxy.getInstance().heroVO.maxMp;


            invoke(nextMap, 3);
        }

        private void nextMap(object obj)
        {
            // The new map is parented four levels up, as a sibling of the root that is destroyed
            // next.
            CreatUI.getInstance().creatScene("map/map_"+GamePorxy.getInstance().mapId).transform.parent = transform.parent.parent.parent.parent;
            GameObject.Destroy(transform.parent.parent.parent.gameObject);
        }
    }
}
