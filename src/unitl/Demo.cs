using System.Diagnostics;
using Assets.scripts.mediators;
using UnityEngine;


namespace Assets.scripts.unitl
{
    /// <summary>
    /// Opens the store page and quits when the button is pressed.
    /// </summary>
    class Demo : GameBaseMediator
    {

        public GameObject btn;
        // Start is called before the first frame update
        void Start()
        {
            Cursor.visible = true;
            UIEventListener.Get(btn).onPress = btnOnPressHandler;
            // Wipes every saved preference each time this screen starts.
            PlayerPrefs.DeleteAll();

        }
        void btnOnPressHandler(GameObject btn, bool isDown)
        {
              // Acts on press-down only; the release call passes false and is ignored.
              if (isDown)
            {
               // Shell execute hands the URL to the desktop's opener.
               Process.Start(new ProcessStartInfo("https://store.steampowered.com/app/1079040/The_power_of_chaos/") { UseShellExecute = true });
               Application.Quit();
            }
        }
    }
}
