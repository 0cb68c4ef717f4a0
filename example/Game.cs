// The example's gameplay scene and prefabs: the gameplay root, one small map for every map id,
// the HUD, the chapter card and the hero.
using Assets.scripts.control;
using Assets.scripts.mediators;
using Spine.Unity;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Layer of water colliders.
        /// </summary>
        public const int waterLayer = 4;
        /// <summary>
        /// Layer of the camera's edges, which remove the shots that reach them.
        /// </summary>
        public const int camLayer = 5;
        /// <summary>
        /// The hero's attacks pass through the hero and each other.
        /// </summary>
        public const int attackLayer = 8;
        /// <summary>
        /// Enemy shots pass through the enemies and each other; deflected, they move to layer 8.
        /// </summary>
        public const int shotLayer = 9;
        public const int heroLayer = 10;
        public const int enemyLayer = 11;

        private static void registerGame()
        {
            PlayerLoop.registerScene("game", () => obj("map", obj("game").transform).AddComponent<MapMediator>());
            // Every map id a portal or a save can name (ids below 10000).
            for (int id = 0; id < 10000; id++)
            {
                int mapId = id;
                PlayerLoop.registerPrefab("map/map_" + mapId, () => map(mapId));
            }
            PlayerLoop.registerPrefab("ui/mainPanel", mainPanel);
            PlayerLoop.registerPrefab("map/ZJ", zj);
            for (int i = 1; i <= 5; i++)
            {
                string name = "player" + i;
                PlayerLoop.registerPrefab("rzItem/" + name, () => hero(name));
            }
            // The slash serves the hero (dg_1) and the enemies (mdg_1), so it touches the hero too.
            PlayerLoop.registerPrefab("eff/dg", () => effect("dg", 1.2f, 1, 0).AddComponent<DaoguangMediator>().gameObject);
            PlayerLoop.registerPrefab("eff/jump", () => effect("jump", 1.5f, 0.5f, 0));
            // Placed 6 ahead of FMonster12 and turned against it; the shaft reaches back to it.
            PlayerLoop.registerPrefab("eff/changmao", () => effect("changmao", 0.8f, 0.3f, 1.5f));
            PlayerLoop.registerPrefab("eff/jnp", () => attack("jnp", 3, 3));
            PlayerLoop.registerPrefab("rzItem/kuwu", kuwu);
            PlayerLoop.registerPrefab("ui/exitPanel", exitPanel);
            PlayerLoop.registerPrefab("map/shop", shop);
            string[] bullets = { "bullet1", "Bullet", "bullet2", "Bullet2", "bullet3", "Bullet5", "bullet4", "Bullet4", "bullet5", "Bullet3", "bullet7", "Bullet6", "bullet8", "Bullet8", "bullet9", "Bullet9", "bullet10", "Bullet10", "bullet11", "Bullet11", "bullet12", "Bullet11" };
            for (int i = 0; i < bullets.Length; i += 2)
            {
                System.Type type = typeof(BulletMediator).Assembly.GetType("Assets.scripts.mediators." + bullets[i + 1] + "Mediator");
                string name = bullets[i];
                PlayerLoop.registerPrefab("rzItem/" + name, () => projectile(name, type));
            }
            PlayerLoop.registerPrefab("cs/skillQiu", () => projectile("skillQiu", typeof(Bullet7Mediator)));
            PlayerLoop.registerPrefab("m/boss8/boss8_skill1", () => projectile("mdg", typeof(SkillBoss8Mediator)));
            PlayerLoop.registerPrefab("rzItem/feidie", () => projectile("mdg", typeof(FeidieMediator)));
            PlayerLoop.registerPrefab("rzItem/shitou", stone);
            PlayerLoop.registerPrefab("rzItem/jg", () => projectile("jg", typeof(JGMediator)));
            for (int i = 1; i <= 3; i++)
            {
                int type = i - 1;
                PlayerLoop.registerPrefab("rzItem/dropItem" + i, () => dropItem(type));
            }
            Physics2D.IgnoreLayerCollision(attackLayer, heroLayer);
            Physics2D.IgnoreLayerCollision(attackLayer, attackLayer);
            Physics2D.IgnoreLayerCollision(shotLayer, enemyLayer);
            Physics2D.IgnoreLayerCollision(shotLayer, shotLayer);
        }

        /// <summary>
        /// A blow's box, offset forward by x; its kinematic body also touches the static switches
        /// and floors, and pushes nobody.
        /// </summary>
        private static GameObject effect(string name, float w, float h, float x)
        {
            GameObject go = solid(name, null, 0, 0, w, h);
            go.GetComponent<BoxCollider2D>().offset = new Vector2(x, 0);
            go.AddComponent<Rigidbody2D>().isKinematic = true;
            return go;
        }

        private static GameObject attack(string name, float w, float h)
        {
            GameObject go = effect(name, w, h, 0);
            go.layer = attackLayer;
            return go;
        }

        /// <summary>
        /// A shot: a small body with no gravity, its script, and the camera layer that removes it.
        /// </summary>
        private static GameObject projectile(string name, System.Type type)
        {
            GameObject go = solid(name, null, 0, 0, 0.3f, 0.3f);
            go.layer = shotLayer;
            go.AddComponent<Rigidbody2D>().gravityScale = 0;
            go.AddComponent<SpriteRenderer>();
            Component script = go.AddComponent(type);
            System.Reflection.FieldInfo cam = type.GetField("camLayer");
            if (cam != null)
            {
                cam.SetValue(script, (LayerMask)(1 << camLayer));
            }
            return go;
        }

        /// <summary>
        /// The falling stone: a round body that ZLWMediator holds still, shakes, then drops.
        /// </summary>
        private static GameObject stone()
        {
            GameObject go = obj("shitou");
            go.AddComponent<CircleCollider2D>();
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<ZLWMediator>();
            return go;
        }

        /// <summary>
        /// A drop: 0 money, 1 hp, 2 mp.
        /// </summary>
        private static GameObject dropItem(int type)
        {
            GameObject go = solid("dropItem", null, 0, 0, 0.3f, 0.3f);
            go.layer = attackLayer;
            go.AddComponent<DropItemMediator>().type = type;
            return go;
        }

        private static GameObject kuwu()
        {
            GameObject go = attack("kuwu", 0.4f, 0.1f);
            go.GetComponent<Rigidbody2D>().isKinematic = false;
            go.GetComponent<Rigidbody2D>().gravityScale = 0;
            KuwuMediator kuwu = go.AddComponent<KuwuMediator>();
            kuwu.sprite = obj("sprite", go.transform);
            kuwu.sprite.AddComponent<SpriteRenderer>();
            kuwu.jt = obj("jt", go.transform, 0, 0.5f);
            kuwu.jt.AddComponent<SpriteRenderer>();
            kuwu.camLayer = 1 << camLayer;
            return go;
        }

        /// <summary>
        /// The pause menu: msg holds the four entries; ctrPanel is the controls screen.
        /// </summary>
        private static GameObject exitPanel()
        {
            GameObject panel = obj("exitPanel");
            ExitUIMediator ui = panel.AddComponent<ExitUIMediator>();
            ui.msg = obj("msg", panel.transform);
            ui.jt = label("jt", ui.msg.transform, -200, 100, ">");
            string[] names = { "Continue", "Controls", "Title", "Quit" };
            ui.btnArr = new GameObject[names.Length];
            for (int i = 0; i < names.Length; i++) ui.btnArr[i] = label("btn" + i, ui.msg.transform, 0, 100 - 100 * i, names[i]);
            ui.ctrPanel = ctrPanel();
            ui.ctrPanel.transform.SetParent(panel.transform, false);
            ui.ctrPanel.transform.localPosition = new Vector3(0, 1080, 0);
            return panel;
        }

        /// <summary>
        /// A boss of type T standing on the map at (x, y): a 1.5 x 3 body with the Spine, Animator
        /// and sprite components the bosses read; each of its GameObject fields (parts, floor,
        /// skill panel) gets a child holding a sprite.
        /// </summary>
        public static T boss<T>(Transform map, float x, float y, string name = "boss") where T : MonoBehaviour
        {
            // Boss4 runs in to its parent's (3, -4.16): a holder 4.16 up puts that spot on the floor.
            bool boss4 = typeof(T) == typeof(Boss4Mediator);
            if (boss4)
            {
                map = obj("arena", map, 0, 4.16f).transform;
                y -= 4.16f;
            }
            GameObject go = solid(name, map, x, y, 1.5f, 3);
            go.layer = enemyLayer;
            go.GetComponent<BoxCollider2D>().offset = new Vector2(0, 1.5f);
            go.AddComponent<SkeletonAnimation>();
            go.AddComponent<Animator>();
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Rigidbody2D>().gravityScale = 3;
            // Heavy enough that Boss4's leaps (forces 1500 and 2500) land a few units away.
            go.GetComponent<Rigidbody2D>().mass = boss4 ? 5 : 1;
            T boss = (T)go.AddComponent(typeof(T));
            parts(boss);
            return boss;
        }

        /// <summary>
        /// Gives each empty GameObject field of the script a child holding a sprite.
        /// </summary>
        public static void parts(MonoBehaviour script)
        {
            foreach (System.Reflection.FieldInfo field in script.GetType().GetFields())
            {
                if (field.FieldType == typeof(GameObject) && field.GetValue(script) == null)
                {
                    GameObject part = obj(field.Name, script.transform);
                    part.AddComponent<SpriteRenderer>();
                    part.AddComponent<UISprite>();
                    field.SetValue(script, part);
                }
            }
        }

        public static GameObject solid(string name, Transform parent, float x, float y, float w, float h)
        {
            GameObject go = obj(name, parent, x, y);
            go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
            return go;
        }

        /// <summary>
        /// A floor from x -2 to 22 with its top at y 0, portal 0 at x 0 and portal 1 at x 20,
        /// one walker between x 8 and 12, one hp pickup at x 5; map 1 has a talk.
        /// </summary>
        public static GameObject map(int id)
        {
            GameObject map = obj("map_" + id);
            Transform ui = uiRoot(map.transform);
            GameObject talk = obj("talk", ui);
            talk.AddComponent<UIPanel>();
            TalkUIMediator talkUI = talk.AddComponent<TalkUIMediator>();
            talkUI.up = sprite("up", talk.transform);
            talkUI.down = sprite("down", talk.transform);
            talkUI.talk = sprite("box", talk.transform);
            talkUI.head = sprite("head", talk.transform, -800, -400);
            talkUI.name_txt = label("name", talk.transform, -600, -350);
            talkUI.msg_txt = label("msg", talk.transform, -600, -420);
            GameObject hei = obj("hei", ui);
            hei.AddComponent<UIPanel>();

            GameObject cam = obj("Main Camera", map.transform);
            cam.AddComponent<Camera>();
            CameraControl camera = cam.AddComponent<CameraControl>();
            camera.up = 100;
            camera.down = -100;
            camera.left = -100;
            camera.right = 100;
            camera.upObj = obj("up", cam.transform, 0, 5);
            camera.downObj = obj("down", cam.transform, 0, -5);
            camera.leftObj = obj("left", cam.transform, -9, 0);
            camera.rightObj = obj("right", cam.transform, 9, 0);
            foreach (float x in new[] { -10f, 10f })
            {
                GameObject edge = solid("cam_" + x, cam.transform, x, 0, 1, 12);
                edge.GetComponent<BoxCollider2D>().isTrigger = true;
                edge.layer = camLayer;
            }

            solid("floor_1", map.transform, 10, -1, 24, 2);
            GameObject cs0 = obj("cs_0", map.transform, 0, 0.3f);
            GameObject cs1 = obj("cs_1", map.transform, 20, 0.3f);

            GameObject scene = obj("scene", map.transform);
            SceneMediator sceneMediator = scene.AddComponent<SceneMediator>();
            sceneMediator.csArr = new[] { cs0, cs1 };
            int n = id % 100;
            int back = n == 0 ? -1 : n == 1 && id > 100 ? id - 89 : id - 1;
            int next = n == 12 ? id + 89 : id + 1;
            sceneMediator.csMapIdArr = new[] { back, next };
            sceneMediator.hei = hei;
            // Map 1 holds a talk (language rows talk1_0_*).
            sceneMediator.juqingId = id == 1 ? 1 : 0;
            sceneMediator.jgObj = sprite("jg", ui);
            sceneMediator.jgObj.GetComponent<UISprite>().alpha = 0;

            GameObject walker = solid("m_1", map.transform, 10, 0.5f, 0.6f, 1);
            walker.layer = enemyLayer;
            walker.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0);
            walker.AddComponent<SkeletonAnimation>();
            walker.AddComponent<Rigidbody2D>();
            MoveMonsterMediator monster = walker.AddComponent<MoveMonsterMediator>();
            monster.startX = 8;
            monster.endX = 12;

            // The shop door lies flush with the floor at x 3: standing on it and pressing up enters.
            GameObject door = solid("shop_1", map.transform, 3, -0.05f, 1, 0.1f);
            CSShopMediator shopDoor = door.AddComponent<CSShopMediator>();
            shopDoor.showObjArr = new[] { label("up", door.transform, 0, 1.5f, "Up: shop") };

            GameObject pickup = solid("hp_1", map.transform, 5, 0.4f, 0.4f, 0.4f);
            pickup.AddComponent<AddHpMediator>().id = 1;
            return map;
        }

        private static GameObject mainPanel()
        {
            GameObject panel = obj("mainPanel");
            MainUIMediator ui = panel.AddComponent<MainUIMediator>();
            ui.hpArr = new GameObject[8];
            for (int i = 0; i < ui.hpArr.Length; i++) ui.hpArr[i] = sprite("hp" + i, panel.transform, -900 + 60 * i, 480);
            ui.mpArr = new GameObject[4];
            ui.cdTxtArr = new GameObject[4];
            for (int i = 0; i < ui.mpArr.Length; i++)
            {
                ui.mpArr[i] = sprite("mp" + i, panel.transform, -900 + 60 * i, 420);
                ui.cdTxtArr[i] = label("cd" + i, panel.transform, -900 + 60 * i, 420);
            }
            ui.money_txt = label("money", panel.transform, -900, 360);
            ui.save_txt = label("save", panel.transform, 800, -480, "Saving");
            return panel;
        }

        /// <summary>
        /// The skills on sale, in the panel's 16 slots (4 rows, column by column).
        /// </summary>
        public static readonly int[] shopSkills = { 0, 1, 3, 20, 12, 14, 4, 17, 22, 2, 16, 15, 6, 8, 9, 10 };

        /// <summary>
        /// The shop: shop/UI Root/Camera/shopMain (the talk) and .../skill/skillPanel.
        /// </summary>
        private static GameObject shop()
        {
            GameObject shop = obj("shop");
            Transform camera = uiRoot(shop.transform);
            GameObject main = obj("shopMain", camera);
            main.AddComponent<UIPanel>();
            ShopMainUIMediator shopMain = main.AddComponent<ShopMainUIMediator>();
            shopMain.isExit = false;
            // The hero stays behind on the map, so the shop reads the keys itself.
            main.AddComponent<HeroControl>().isCtr = true;
            shopMain.talk = sprite("talk", main.transform);
            shopMain.head = sprite("head", main.transform, -800, -400);
            shopMain.name_txt = label("name", main.transform, -600, -350);
            shopMain.msg_txt = label("msg", main.transform, -600, -420);
            shopMain.get = sprite("get", main.transform);
            shopMain.getMsg = label("getMsg", main.transform, 0, 0);

            GameObject panel = obj("skillPanel", obj("skill", camera).transform);
            panel.AddComponent<UIPanel>().alpha = 0;
            SkillUIMediator skills = panel.AddComponent<SkillUIMediator>();
            shopMain.skillPanel = panel;
            skills.jt = label("jt", panel.transform, 0, 0, "[ ]");
            skills.btnArr = new GameObject[shopSkills.Length];
            for (int i = 0; i < shopSkills.Length; i++)
            {
                skills.btnArr[i] = skillItem("slot" + i, panel.transform, 300 - 150 * (i / 4), -300 + 150 * (i % 4), shopSkills[i]);
            }
            skills.msgIconPanel = skillItem("msgIcon", panel.transform, -600, 300, 0);
            skills.nameTxt = label("nameTxt", panel.transform, -600, 200);
            skills.msgTxt = label("msgTxt", panel.transform, -600, 100);
            skills.moneyTxt = label("moneyTxt", panel.transform, -600, 0);
            skills.okPanel = obj("okPanel", panel.transform);
            skills.okPanel.AddComponent<UIPanel>().alpha = 0;
            label("ask", skills.okPanel.transform, 0, 100, "Leave the shop?");
            skills.okJt = label("okJt", skills.okPanel.transform, 0, 0, ">");
            skills.okBtnArr = new[] { label("yes", skills.okPanel.transform, 0, 0, "Leave"), label("no", skills.okPanel.transform, 0, -100, "Stay") };
            return shop;
        }

        private static GameObject skillItem(string name, Transform parent, float x, float y, int skillId)
        {
            GameObject go = obj(name, parent, x, y);
            SkillItemMediator item = go.AddComponent<SkillItemMediator>();
            item.skillId = skillId;
            item.di = sprite("di", go.transform);
            item.icon = sprite("icon", go.transform);
            return go;
        }

        /// <summary>
        /// The chapter card: ZJ/UI Root/Camera/zj.
        /// </summary>
        private static GameObject zj()
        {
            GameObject card = obj("ZJ");
            ZJMediator zj = obj("zj", uiRoot(card.transform)).AddComponent<ZJMediator>();
            zj.msg_txt = label("name", zj.transform, 0, 50);
            zj.msgWord_txt = label("word", zj.transform, 0, -50);
            zj.pic = sprite("pic", zj.transform);
            return card;
        }

        /// <summary>
        /// The hero, 0.6 wide and 1.2 tall with its feet at its position once SceneMediator
        /// scales it to 0.16.
        /// </summary>
        private static GameObject hero(string name)
        {
            GameObject hero = obj(name);
            hero.layer = heroLayer;
            hero.AddComponent<SkeletonAnimation>();
            hero.AddComponent<Rigidbody2D>().gravityScale = 5;
            BoxCollider2D box = hero.AddComponent<BoxCollider2D>();
            box.size = new Vector2(3.75f, 7.5f);
            box.offset = new Vector2(0, 3.75f);
            hero.AddComponent<HeroControl>();
            PlayerMediator player = hero.AddComponent<PlayerMediator>();
            player.hd = obj("hd", hero.transform);
            player.hd.SetActive(false);
            player.playerUp = obj("playerUp", hero.transform, 0, 1.3f);
            player.swimLayer = 1 << waterLayer;
            return hero;
        }
    }
}
