/*
 * Keeps the HUD in step with the hero's data: hp pips, mp pips, per-slot mp cooldown text, money,
 * and an animated "saving" label. init subscribes to the change events and draws the first state.
 * OnDestroy removes the same handlers, so the dispatcher holds no references after the object is
 * gone. The hp, mp and money views are redrawn only when their event fires. The cooldown text is
 * recomputed every frame in gameUpdate.
 */
using Assets.scripts.control;
using Assets.scripts.global;
using Assets.scripts.ievent;
using Assets.scripts.model;
using Assets.scripts.utils;
using Assets.scripts.vo;
using UnityEngine;

namespace Assets.scripts.mediators
{
    public class MainUIMediator : GameBaseMediator
    {

        /// <summary>
        /// hpArr, mpArr and cdTxtArr are indexed by slot. gameUpdate walks mpArr's length over
        /// cdTxtArr, so cdTxtArr needs at least as many entries as mpArr.
        /// </summary>
        public GameObject[] hpArr;
        public GameObject[] mpArr;
        public GameObject[] cdTxtArr;
        public GameObject money_txt;
        public GameObject save_txt;
        /// <summary>
        /// The label text as authored, captured in init before any dots are appended.
        /// </summary>
        private string save_str; 

        protected override void init()
        {
            Dispatcher.getInstance().addEventListener(GlobalEvent.CHANGE_HP, changeHpHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CHANGE_MP, changeMpHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.CHANGE_MONEY, changeMoneyHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.GAME_SAVE, gameSaveHandler);
            showMoney();
            showHp();
            showMp();

            // The base text is read before the label is hidden. Every point step rebuilds the text
            // from this value, so dots never pile up.
            save_str = save_txt.GetComponent<UILabel>().text;
            save_txt.GetComponent<UILabel>().alpha = 0;
        }

        public void OnDestroy()
        {
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CHANGE_HP, changeHpHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CHANGE_MP, changeMpHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.CHANGE_MONEY, changeMoneyHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.GAME_SAVE, gameSaveHandler);
        }

        /// <summary>
        /// Shows the label and cycles 0–3 trailing dots every 0.5 s, twice over. The label is
        /// hidden at 4 s.
        /// </summary>
        private void gameSaveHandler(GEvent evt)
        {
            save_txt.GetComponent<UILabel>().alpha = 1;
            point0();
            invoke(point1, 0.5f);
            invoke(point2, 1.0f);
            invoke(point3, 1.5f);
            invoke(point0, 2.0f);
            invoke(point1, 2.5f);
            invoke(point2, 3.0f);
            invoke(point3, 3.5f);
            invoke(saveOver, 4f);
        }


        private void point0(object obj=null)
        {
            save_txt.GetComponent<UILabel>().text = save_str;
        }
        private void point1(object obj=null)
        {
            save_txt.GetComponent<UILabel>().text = save_str + ".";
        }
        private void point2(object obj=null)
        {
            save_txt.GetComponent<UILabel>().text = save_str + "..";
        }
        private void point3(object obj=null)
        {
            save_txt.GetComponent<UILabel>().text = save_str + "...";
        }
        private void saveOver(object obj = null)
        {
            save_txt.GetComponent<UILabel>().alpha = 0;
        }

        private void changeHpHandler(GEvent evt)
        {
            showHp();
        }

        private void changeMpHandler(GEvent evt)
        {
            showMp();
        }

        private void changeMoneyHandler(GEvent evt)
        {
            showMoney();
        }

        private void showMoney()
        {
            money_txt.GetComponent<UILabel>().text = "× "+ GamePorxy.getInstance().heroVO.money;
        }

        /// <summary>
        /// Slots below maxHp are visible: those below hp use "hong" and the rest "hui". Slots at or
        /// beyond maxHp are hidden. Example: 6 slots, maxHp 5, hp 3 gives slots 0–2 "hong", 3–4
        /// "hui", and 5 hidden.
        /// </summary>
        private void showHp()
        {
            int n = hpArr.Length;
            for (int i = 0;i < n;i ++)
            {
                if (i < GamePorxy.getInstance().heroVO.maxHp)
                {
                    if (i < GamePorxy.getInstance().heroVO.hp)
                    {
                        hpArr[i].GetComponent<UISprite>().spriteName = "hong";
                    }
                    else
                    {
                        hpArr[i].GetComponent<UISprite>().spriteName = "hui";
                    }
                    hpArr[i].GetComponent<UISprite>().alpha = 1;
                }
                else
                {
                    hpArr[i].GetComponent<UISprite>().alpha = 0;
                }
            }
        }

        /// <summary>
        /// Filled mp slots show at full alpha, empty slots within maxMp at 0.1, and slots beyond
        /// maxMp are hidden.
        /// </summary>
        private void showMp()
        {
            int n = mpArr.Length;
            for (int i = 0; i < n; i++)
            {
                if (i < GamePorxy.getInstance().heroVO.maxMp)
                {
                    if (i < GamePorxy.getInstance().heroVO.mp)
                    {
                        mpArr[i].GetComponent<UISprite>().alpha = 1;
                    }
                    else
                    {
                        mpArr[i].GetComponent<UISprite>().alpha = 0.1f;
                    }
                }
                else
                {
                    mpArr[i].GetComponent<UISprite>().alpha = 0;
                }

            }
        }

        /// <summary>
        /// Cooldown text shows only on empty slots within maxMp. The first empty slot (index equal
        /// to mp) shows addMpTime as tenths, so 37 reads "3.7". Later empty slots show reMpTime /
        /// 10 as a whole number, so 50 reads "5".
        /// </summary>
        protected override void gameUpdate()
        {
            int n = mpArr.Length;
            for (int i = 0; i < n; i++)
            {
                if (i < GamePorxy.getInstance().heroVO.maxMp)
                {
                    if (i < GamePorxy.getInstance().heroVO.mp)
                    {
                        cdTxtArr[i].GetComponent<UILabel>().alpha = 0;
                    }
                    else
                    {
                        cdTxtArr[i].GetComponent<UILabel>().alpha = 1;
                        if (i == GamePorxy.getInstance().heroVO.mp)
                        {
                            cdTxtArr[i].GetComponent<UILabel>().text = (GamePorxy.getInstance().addMpTime / 10) + "." + (GamePorxy.getInstance().addMpTime % 10);
                        }
                        else
                        {
                            cdTxtArr[i].GetComponent<UILabel>().text = (GamePorxy.getInstance().heroVO.reMpTime / 10) + "";
                        }

                    }
                }
                else
                {
                    cdTxtArr[i].GetComponent<UILabel>().alpha = 0;
                }

            }
        }
    }
}
