// The scene that the engine would load from the project's scene file: its objects, their components
// and inspector values, after the outline in shared/DESIGN.md. Sprites and clips are blank
// placeholders; the piece, enemy and reward card are templates under an inactive holder.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Scene
{
    public GameManager gm;
    public UIManager um;
    public Tanshe ts;
    public NetworkTime time;
    public Qiandao qiandao;
    public Xinxi_ui message;
    public UnityAdsHelper ads;
    public SoundManager sound;
    public Camera cam;

    /// <summary>
    /// Loads the scene with the save in dataFolder/Resources and NetworkTime asking the time server
    /// stand-in. Awake has run; Start runs in the first frame.
    /// </summary>
    public static Scene Load(string dataFolder)
    {
        Application.dataPath = Application.persistentDataPath = dataFolder;
        Directory.CreateDirectory(Path.Combine(dataFolder, "Resources"));
        var scene = new Scene();
        string url = TimeServer.Start();
        Engine.Load(() => scene.Build(url));
        return scene;
    }

    static GameObject Make(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component => Make(name, parent).AddComponent<T>();

    static void Wall(float x, float y, float width, float height)
    {
        var wall = Make("Wall", null, x, y);
        wall.tag = "Wall";
        wall.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    static GameObject Piece(string name, string tag, int layer, Transform holder, List<Sprite> sprites)
    {
        var go = Make(name, holder);
        go.tag = tag;
        go.layer = layer;
        go.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<CircleCollider2D>();
        go.AddComponent<Item>().spritelist = sprites;
        return go;
    }

    static GameObject Card(Transform holder)
    {
        var go = Make("Reward", holder);
        var card = go.AddComponent<Reward>();
        card.nametxt = Add<Text>("name", go.transform);
        card.basetxt = Add<Text>("base", go.transform);
        card.moneytxt = Add<Text>("money", go.transform);
        card.numtxt = Add<Text>("num", go.transform);
        go.AddComponent<Button>().onClick.AddListener(card.ButtonDown);
        return go;
    }

    void Build(string timeUrl)
    {
        var camera = Make("Main Camera", null, 0, 0);
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        cam = camera.AddComponent<Camera>();
        cam.orthographicSize = 5;
        new GameObject("EventSystem", typeof(EventSystem));

        // Left, right, above the spawn height and below the sling.
        Wall(-3.3f, 0, 1, 14);
        Wall(3.3f, 0, 1, 14);
        Wall(0, 6, 8, 1);
        Wall(0, -5.8f, 8, 1);
        // The project's layers: pieces (8) collide neither with each other nor with the sling (10).
        Physics2D.IgnoreLayerCollision(8, 8);
        Physics2D.IgnoreLayerCollision(8, 10);

        var main = new GameObject("GameManager");
        gm = main.AddComponent<GameManager>();
        um = main.AddComponent<UIManager>();
        var pool = main.AddComponent<LomList>();

        var canvas = new GameObject("Canvas").transform;
        um.middlepos = Make("middlepos", canvas).transform;
        um.leftpos = Make("leftpos", canvas, -6).transform;
        um.Rightpos = Make("Rightpos", canvas, 6).transform;
        um.MiddleUI = Make("MiddleUI", canvas);
        um.CombatUI = Make("CombatUI", canvas, 6);
        um.Xiaoxiobj = Make("Xiaoxiobj", canvas, -6);
        um.jilu = Make("jilu", um.Xiaoxiobj.transform);
        um.jilu.SetActive(false);
        um.integral_txt = Add<Text>("integral_txt", um.Xiaoxiobj.transform);
        um.integralmax_txt = Add<Text>("integralmax_txt", um.Xiaoxiobj.transform);
        um.hptxt = Add<Text>("hptxt", um.CombatUI.transform);
        um.integraltxt = Add<Text>("integraltxt", um.CombatUI.transform);
        um.ComboTxt = Add<Text>("ComboTxt", um.CombatUI.transform);
        um.Combo_anim = um.ComboTxt.gameObject.AddComponent<Animator>();
        um.moneytxt = Add<Text>("moneytxt", canvas);
        um.jinbi_anim = um.moneytxt.gameObject.AddComponent<Animator>();
        um.btn = new List<Button>();
        for (int i = 0; i < 4; i++)
        {
            um.btn.Add(Add<Button>("btn" + i, um.CombatUI.transform));
        }
        for (int i = 0; i < 3; i++)
        {
            int id = i;
            um.btn[i].onClick.AddListener(() => gm.SetItemid(id));
        }

        var sprites = new List<Sprite> { new Sprite { name = "0" }, new Sprite { name = "1" }, new Sprite { name = "2" } };
        var sling = new GameObject("Sling", typeof(RectTransform)).transform;
        sling.position = new Vector3(0, -3.2f, -1);
        sling.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        var tanshe = Make("Tanshe", sling);
        tanshe.layer = 10;
        tanshe.AddComponent<CircleCollider2D>().radius = 50;
        tanshe.AddComponent<SpringJoint2D>();
        tanshe.AddComponent<LineRenderer>().enabled = false;
        ts = tanshe.AddComponent<Tanshe>();
        ts.gm = gm;
        ts.dangong = Make("dangong", sling).transform;
        ts.distanceMax = 1.5f;
        ts.righttrans_dg = Make("righttrans_dg", sling, 60, 40).transform;
        ts.lefttrans_dg = Make("lefttrans_dg", sling, -60, 40).transform;
        ts.righttrans = Make("righttrans", tanshe.transform, 20).transform;
        ts.lefttrans = Make("lefttrans", tanshe.transform, -20).transform;
        ts.rightline = Add<LineRenderer>("rightline", sling);
        ts.leftline = Add<LineRenderer>("leftline", sling);
        ts.itemcos = new GameObject("itemcos").transform;
        ts.itemidlist = new List<int> { 0, 1, 2 };
        ts.imglist = new List<Image>();
        for (int i = 0; i < 3; i++)
        {
            ts.imglist.Add(Add<Image>("next" + i, um.CombatUI.transform));
        }
        ts.spritelist = sprites;
        um.btn[3].onClick.AddListener(ts.Fuzhu_up);

        gm.Itemcos_enmy = new GameObject("Itemcos_enmy").transform;
        gm.Rewardcos = Make("Rewardcos", canvas).transform;
        gm.Rewardcos.gameObject.SetActive(false);
        gm.Item_id = -1;
        gm.isTrigger = false;
        gm.stretch = 1;
        gm.hp_max = gm.hp = 3;
        gm.gamespeed = 5;
        gm.tanshespeed = 0.5f;
        gm.enemyitemspeed = 0.2f;
        gm.enemycountfor = 1;
        gm.ts = ts;

        var templates = new GameObject("Templates");
        templates.SetActive(false);
        pool.item = Piece("Item", "Player", 8, templates.transform, sprites);
        pool.item.GetComponent<Item>().Star = true;
        pool.item.GetComponent<Item>().tanshe = tanshe;
        pool.item_enemy = Piece("Enemy", "Enemy", 9, templates.transform, sprites);
        pool.rewary = Card(templates.transform);
        pool.itemList = new List<GameObject>();
        pool.itemList_enemy = new List<GameObject>();
        pool.rewaryList = new List<GameObject>();

        qiandao = Add<Qiandao>("Qiandao", canvas);
        qiandao.um = um;
        qiandao.gameObject.SetActive(false);
        var info = Make("Xinxi_ui", canvas);
        message = info.AddComponent<Xinxi_ui>();
        message.img = Add<Image>("img", info.transform);
        message.text = Add<Text>("text", info.transform);

        var systems = new GameObject("Systems");
        var load = systems.AddComponent<LoadGame>();
        load.um = um;
        load.gm = gm;
        string table = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Rewarditem.txt"));
        systems.AddComponent<Info>().Rewarditem = new TextAsset(table);
        time = systems.AddComponent<NetworkTime>();
        time.url = timeUrl;
        sound = systems.AddComponent<SoundManager>();
        sound.audioSource = systems.AddComponent<AudioSource>();
        sound.audioClipArray = new[] { new AudioClip { name = "拉弓" }, new AudioClip { name = "射箭" } };
        sound.FCAudio = systems.AddComponent<AudioSource>();
        sound.FuChuAudio = new[] { new AudioClip { name = "bgm" }, new AudioClip { name = "win" } };
        ads = systems.AddComponent<UnityAdsHelper>();
        ads.gm = gm;
        ads.um = um;
    }
}
