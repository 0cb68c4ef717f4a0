/*
 * Runs the title screen: it fades in the title art, then keeps one of five menu panels at the
 * centre and the others off to the right at x 1920. Each SHOW_* event disables HeroControl input,
 * sets isExit on all five panels, sends the requested panel to 0,0 and the rest to 1920. The
 * completion callback passed to moveTo then re-enables input and clears isExit on that one panel
 * only. Two panels come from the same savePanel prefab, and the second is flagged isDLC1.
 */
using UnityEngine;
using Assets.scripts.ievent;
using Assets.scripts.global;
using Assets.scripts.control;

namespace Assets.scripts.mediators
{
    public class StartSceneMediator : GameBaseMediator
    {
        /// <summary>
        /// Created once in init and reused on every menu switch; each handler reads their mediators
        /// back with GetComponent.
        /// </summary>
        private GameObject startUI;
        private GameObject ctrUI;
        private GameObject laUI;
        private GameObject saveUI;
        private GameObject saveUI_dlc1;
        public GameObject title;
        public GameObject titlePic;

        public GameObject v;

        protected override void init()
        {
            v.GetComponent<UILabel>().text = "V 0.1.0";
            CreatUI.getInstance().creatScene("music/start").transform.parent = transform.parent.parent;

            title.GetComponent<UISprite>().alpha = 0;
            titlePic.GetComponent<UISprite>().alpha = 0;

            startUI = CreatUI.getInstance().creatPanel("ui/startPanel", "UI Root/Camera");
            // Every panel starts at x 1920, the same spot the show handlers send inactive panels
            // to.
            startUI.transform.localPosition = new Vector3(1920, 0, 0);

            laUI = CreatUI.getInstance().creatPanel("ui/laPanel", "UI Root/Camera");
            laUI.transform.localPosition = new Vector3(1920, 0, 0);

            ctrUI = CreatUI.getInstance().creatPanel("ui/ctrPanel", "UI Root/Camera");
            ctrUI.transform.localPosition = new Vector3(1920, 0, 0);

            saveUI = CreatUI.getInstance().creatPanel("ui/savePanel", "UI Root/Camera");
            saveUI.transform.localPosition = new Vector3(1920, 0, 0);

            saveUI_dlc1 = CreatUI.getInstance().creatPanel("ui/savePanel", "UI Root/Camera");
            // Flagged right after creation, before any show event can bring this copy in.
            saveUI_dlc1.GetComponent<SaveUIMediator>().isDLC1 = true;
            saveUI_dlc1.transform.localPosition = new Vector3(1920, 0, 0);

            // Registered before showPic, because showPic ends by dispatching SHOW_START_UI to this
            // same object.
            Dispatcher.getInstance().addEventListener(GlobalEvent.SHOW_START_UI, showStartHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.SHOW_LA_UI, showLaHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.SHOW_CTR_UI, showCtrHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.SHOW_SAVE_UI, showSaveHandler);
            Dispatcher.getInstance().addEventListener(GlobalEvent.SHOW_SAVE_UI_DLC1, showSavedlc1Handler);

            showPic();
        }

        public void OnDestroy()
        {
            // Removes the five listeners from init; the panels themselves are not destroyed here.
            Dispatcher.getInstance().removeEventListener(GlobalEvent.SHOW_START_UI, showStartHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.SHOW_LA_UI, showLaHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.SHOW_CTR_UI, showCtrHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.SHOW_SAVE_UI, showSaveHandler);
            Dispatcher.getInstance().removeEventListener(GlobalEvent.SHOW_SAVE_UI_DLC1, showSavedlc1Handler);
        }

        private void showPic(object obj = null)
        {
            title.GetComponent<UISprite>().alpha += 0.02f;
            titlePic.GetComponent<UISprite>().alpha += 0.02f;
            // Both sprites gain 0.02 alpha every 0.02 seconds, so the start menu is requested
            // after about 50 steps.
            if (title.GetComponent<UISprite>().alpha >= 1)
            {
                Dispatcher.getInstance().dispatchEvent(GlobalEvent.SHOW_START_UI);
                return;
            }
            invoke(showPic, 0.02f);
        }

        /// <summary>
        /// evt defaults to null so this can be called without an event; unlike the other show
        /// handlers it restores full title alpha instead of dimming it to 0.1.
        /// </summary>
        private void showStartHandler(GEvent evt = null)
        {
            GetComponent<HeroControl>().isCtr = false;
            title.GetComponent<UISprite>().alpha = 1;
            titlePic.GetComponent<UISprite>().alpha = 1;
            startUI.GetComponent<StartUIMediator>().isExit = true;
            laUI.GetComponent<LaUIMediator>().isExit = true;
            ctrUI.GetComponent<CtrUIMediator>().isExit = true;
            saveUI.GetComponent<SaveUIMediator>().isExit = true;
            // All panels are blocked first so none reacts to input while panels move.
            saveUI_dlc1.GetComponent<SaveUIMediator>().isExit = true;

            // Only the target panel gets a callback; the others move without one.
            moveTo(startUI, 0, 0, 50, makeCtr1Handler);
            moveTo(laUI, 1920, 0, 50);
            moveTo(ctrUI, 1920, 0, 50);
            moveTo(saveUI, 1920, 0, 50);
            moveTo(saveUI_dlc1, 1920, 0, 50);
        }

        /// <summary>
        /// Runs once startUI reaches 0,0, so input returns only after the move and reaches the
        /// start menu alone.
        /// </summary>
        private void makeCtr1Handler(GameObject obj)
        {
            GetComponent<HeroControl>().isCtr = true;
            startUI.GetComponent<StartUIMediator>().isExit = false;
        }

        /// <summary>
        /// Same pattern, targeting laUI, with the title dimmed to 0.1 behind it; makeCtr2Handler
        /// unlocks it.
        /// </summary>
        private void showLaHandler(GEvent evt)
        {
            GetComponent<HeroControl>().isCtr = false;
            startUI.GetComponent<StartUIMediator>().isExit = true;
            laUI.GetComponent<LaUIMediator>().isExit = true;
            ctrUI.GetComponent<CtrUIMediator>().isExit = true;
            saveUI.GetComponent<SaveUIMediator>().isExit = true;
            saveUI_dlc1.GetComponent<SaveUIMediator>().isExit = true;

            title.GetComponent<UISprite>().alpha = 0.1f;
            titlePic.GetComponent<UISprite>().alpha = 0.1f;

            moveTo(laUI, 0, 0, 50, makeCtr2Handler);
            moveTo(startUI, 1920, 0, 50);
            moveTo(ctrUI, 1920, 0, 50);
            moveTo(saveUI, 1920, 0, 50);
            moveTo(saveUI_dlc1, 1920, 0, 50);
        }
        private void makeCtr2Handler(GameObject obj)
        {
            GetComponent<HeroControl>().isCtr = true;
            laUI.GetComponent<LaUIMediator>().isExit = false;
        }
        /// <summary>
        /// Same pattern, targeting ctrUI; makeCtr3Handler unlocks it.
        /// </summary>
        private void showCtrHandler(GEvent evt)
        {
            GetComponent<HeroControl>().isCtr = false;
            startUI.GetComponent<StartUIMediator>().isExit = true;
            laUI.GetComponent<LaUIMediator>().isExit = true;
            ctrUI.GetComponent<CtrUIMediator>().isExit = true;
            saveUI.GetComponent<SaveUIMediator>().isExit = true;
            saveUI_dlc1.GetComponent<SaveUIMediator>().isExit = true;

            title.GetComponent<UISprite>().alpha = 0.1f;
            titlePic.GetComponent<UISprite>().alpha = 0.1f;

            moveTo(ctrUI, 0, 0, 50, makeCtr3Handler);
            moveTo(laUI, 1920, 0, 50);
            moveTo(startUI, 1920, 0, 50);
            moveTo(saveUI, 1920, 0, 50);
            moveTo(saveUI_dlc1, 1920, 0, 50);
        }

        private void makeCtr3Handler(GameObject obj)
        {
            GetComponent<HeroControl>().isCtr = true;
            ctrUI.GetComponent<CtrUIMediator>().isExit = false;
        }
        /// <summary>
        /// Same pattern, targeting saveUI; makeCtr4Handler unlocks it.
        /// </summary>
        private void showSaveHandler(GEvent evt)
        {
            GetComponent<HeroControl>().isCtr = false;
            startUI.GetComponent<StartUIMediator>().isExit = true;
            laUI.GetComponent<LaUIMediator>().isExit = true;
            ctrUI.GetComponent<CtrUIMediator>().isExit = true;
            saveUI.GetComponent<SaveUIMediator>().isExit = true;
            saveUI_dlc1.GetComponent<SaveUIMediator>().isExit = true;

            title.GetComponent<UISprite>().alpha = 0.1f;
            titlePic.GetComponent<UISprite>().alpha = 0.1f;

            moveTo(saveUI, 0, 0, 50, makeCtr4Handler);
            moveTo(laUI, 1920, 0, 50);
            moveTo(ctrUI, 1920, 0, 50);
            moveTo(startUI, 1920, 0, 50);
            moveTo(saveUI_dlc1, 1920, 0, 50);
        }

        private void makeCtr4Handler(GameObject obj)
        {
            GetComponent<HeroControl>().isCtr = true;
            saveUI.GetComponent<SaveUIMediator>().isExit = false;
        }

        /// <summary>
        /// Same pattern, targeting the isDLC1 save panel; makeCtr5Handler unlocks it.
        /// </summary>
        private void showSavedlc1Handler(GEvent evt)
        {
            GetComponent<HeroControl>().isCtr = false;
            startUI.GetComponent<StartUIMediator>().isExit = true;
            laUI.GetComponent<LaUIMediator>().isExit = true;
            ctrUI.GetComponent<CtrUIMediator>().isExit = true;
            saveUI.GetComponent<SaveUIMediator>().isExit = true;
            saveUI_dlc1.GetComponent<SaveUIMediator>().isExit = true;

            title.GetComponent<UISprite>().alpha = 0.1f;
            titlePic.GetComponent<UISprite>().alpha = 0.1f;

            moveTo(saveUI_dlc1, 0, 0, 50, makeCtr5Handler);
            moveTo(laUI, 1920, 0, 50);
            moveTo(ctrUI, 1920, 0, 50);
            moveTo(startUI, 1920, 0, 50);
            moveTo(saveUI, 1920, 0, 50);
        }
        private void makeCtr5Handler(GameObject obj)
        {
            GetComponent<HeroControl>().isCtr = true;
            saveUI_dlc1.GetComponent<SaveUIMediator>().isExit = false;
        }

        protected override void gameUpdate()
        {

        }
    }
}
