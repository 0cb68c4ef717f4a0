/*
 * Loads the map scene named from GamePorxy's current mapId and places it beside this object under
 * the same parent. This happens once in init and again, after a 0.1 s delay, each time CREAT_MAP
 * is dispatched. mapId is read when the map is created, not when the event arrives.
 */
using Assets.scripts.global;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.utils;
using Assets.scripts.vo;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class MapMediator : GameBaseMediator
    {
        protected override void init()
        {
            creatMap();
            Dispatcher.getInstance().addEventListener(GlobalEvent.CREAT_MAP, creatHandler);
        }
        public void OnDestroy()
        {
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CREAT_MAP, creatHandler);
        }


        private void creatHandler(GEvent evt)
        {
            invoke(creatMap, 0.1f);
        }

        /// <summary>
        /// The new scene is reparented to this object's parent, so it shares the same local space.
        /// </summary>
        private void creatMap(object obj=null)
        {
            CreatUI.getInstance().creatScene("map/map_" + GamePorxy.getInstance().mapId).transform.parent = transform.parent;
        }
    }
}
