/*
 * A confirm dialog whose OK and exit buttons each call an optional callback with a stored payload
 * and then destroy the dialog. The caller fills the label, callbacks and payload through setMsg;
 * init only wires the buttons.
 */
using Assets.scripts.model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.scripts.mediators
{
    /// <summary>
    /// 对话框
    /// </summary>
    public class OKUIMediator : GameBaseMediator
    {
        public GameObject okBtn;
        public GameObject exitBtn;
        public GameObject msgTxt;

        private System.Action<object> okFun;
        private System.Action<object> exitFun;
        private object obj;

        protected override void init()
        {
            // onPress fires on both press and release, and the handlers act only on the press.
            UIEventListener.Get(okBtn).onPress = okBtnOnPressHandler;
            UIEventListener.Get(exitBtn).onPress = exitBtnOnPressHandler;
        }

        public void OnDestroy()
        {
        }

        /// <summary>
        /// Any argument left out stays null, so that button just closes the dialog. Calling again
        /// replaces all three stored values.
        /// </summary>
        public void setMsg(string str, System.Action<object> okFun = null, System.Action<object>  exitFun = null, object obj = null)
        {
            msgTxt.GetComponent<UILabel>().text = str;
            this.okFun = okFun;
            this.exitFun = exitFun;
            this.obj = obj;
        }

        private void okBtnOnPressHandler(GameObject btn, bool isDown)
        {
            if (isDown)
            {
                if(okFun != null)
                {
                    okFun(obj);
                }
                // The dialog is destroyed after the callback returns, whether or not a callback
                // was set.
                Destroy(this.gameObject);
            }
        }

        private void exitBtnOnPressHandler(GameObject btn, bool isDown)
        {
            if (isDown)
            {
                if (exitFun != null)
                {
                    exitFun(obj);
                }
                Destroy(this.gameObject);
            }
        }

        protected override void gameUpdate()
        {
        }
    }
}
