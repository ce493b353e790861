// The start's scene and prefab description: what the Unity scenes "entry" and "main" and the
// game's prefabs would hold. Fill() stands in for the inspector: it points a component's unassigned
// reference fields at child objects named after the fields, making the missing ones.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Configs;
using LuaFramework;
using uTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the scenes and prefabs that the game code looks up by name, mostly through Fill; each
/// scene builder relies on the prefab table that BuildPrefabs fills once per reset.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Maps a prefab name to its object; it also marks whether BuildPrefabs has already run, and it
    /// is emptied on each host reset.
    /// </summary>
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Holds every sprite Art has made, looked up by name and kept across resets; SpriteFactory's
    /// list is copied from it.
    /// </summary>
    static readonly List<Sprite> sprites = new List<Sprite>();

    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject FindChild(Transform root, string name)
    {
        // Skip(1) drops the root's own Transform, which GetComponentsInChildren returns first, so
        // a field is never matched to the component's own object; inactive children are searched
        // too.
        return root.GetComponentsInChildren<Transform>(true).Skip(1).FirstOrDefault(t => t.name == name)?.gameObject;
    }

    /// <summary>Points each unassigned GameObject or component field (public or [SerializeField], not
    /// hidden, not named in skip) at the child named after it, made under `under` when missing.</summary>
    public static T Fill<T>(T component, Transform under = null, params string[] skip) where T : Component
    {
        under = under ?? component.transform;
        // Walks from the concrete type up to, but not including, MonoBehaviour, so fields declared
        // in base classes, such as UIView's content, are filled too unless skipped.
        for (Type t = component.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                if (!serialized || f.IsDefined(typeof(HideInInspector), false) || skip.Contains(f.Name) || f.GetValue(component) != null) continue;
                // Only GameObject and Component fields are handled, and only those still null;
                // sprites, lists and arrays must be set by the caller.
                if (f.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
                // The search covers the component's whole subtree, but a missing child is made
                // under the given parent, so a name made deeper beforehand, like shopTf's
                // txt_name, is found there instead of duplicated.
                GameObject child = FindChild(component.transform, f.Name) ?? Obj(f.Name, under);
                if (f.FieldType == typeof(GameObject)) { f.SetValue(component, child); continue; }
                Component c = child.GetComponent(f.FieldType);
                if (c == null)
                {
                    // Buttons and toggles also get an Image, which is what makes Dump list them.
                    if (f.FieldType == typeof(Button) || f.FieldType == typeof(Toggle)) child.AddComponent<Image>();
                    c = child.AddComponent(f.FieldType);
                }
                f.SetValue(component, c);
            }
        return component;
    }

    /// <summary>A view whose fields sit under its (hidden) content object.</summary>
    static T View<T>(string name, Transform parent, bool shown = false) where T : CoreFramework.UIView
    {
        var view = Obj(name, parent).AddComponent<T>();
        // The content object holds every filled field, so while it is inactive the whole view is
        // inactive in the hierarchy and absent from Dump.
        view.content = Obj("content", view.transform);
        view.content.SetActive(shown);
        return Fill(view, view.content.transform);
    }

    static Sprite Art(string name)
    {
        Sprite s = sprites.FirstOrDefault(x => x.name == name);
        // One Sprite per name: repeated calls return the same instance, so prefabs and
        // SpriteFactory share it.
        if (s == null) sprites.Add(s = Sprite.Placeholder(name));
        return s;
    }

    static GameObject Prefab(string name, params Type[] components)
    {
        var go = Obj(name, Host.PrefabRoot, components);
        prefabs[name] = go;
        // Registered with Resources under its bare name, so Resources.Load and Pool.Get with that
        // name find this object.
        Resources.Register(name, go);
        return go;
    }

    /// <summary>Registers the prefabs, placeholder art and the two scenes; once per process.</summary>
    public static void Register()
    {
        Host.RegisterScene("entry", BuildEntry);
        // Only the builders are registered here; the prefabs are made by the first scene built,
        // and again after each reset, because onReset empties the table.
        Host.RegisterScene("main", BuildMain);
        Host.onReset += () => prefabs.Clear();
        Resources.Register("AUDIO/click_ok", new AudioClip { name = "click_ok" });
    }

    static void BuildPrefabs()
    {
        // Entry and main both call this; a non-empty table stops a second build until a reset
        // clears it.
        if (prefabs.Count > 0) return;
        // Configs load first because the pot and level prefabs below are named from them.
        Gconfig.LoadResAllConfig();
        // LoginView is built shown and goes only into the table and the uiprefab.unity3d bundle,
        // not into Resources.
        var login = View<LoginView>("LoginView", Host.PrefabRoot, true);
        prefabs["LoginView"] = login.gameObject;
        ResourceManager.bundles["uiprefab.unity3d"] = new AssetBundle { name = "uiprefab.unity3d" };
        ResourceManager.bundles["uiprefab.unity3d"].assets["LoginView"] = login.gameObject;

        var prompt = Fill(Prefab("PromptView").AddComponent<PromptView>());
        // Set by hand, since Fill skips Sprite fields.
        prompt.sprite_bg = Art("prompt_bg");
        Fill(Prefab("ToastView").AddComponent<ToastView>(), null, "content");
        Prefab("CopyView", typeof(CopyView));
        var potItem = Prefab("PotItem").AddComponent<UI_Control_ScrollFlow_Item>();
        // Made before Fill with their Image, so fields of these names find them instead of getting
        // bare new children.
        Obj("imgLock", potItem.transform, typeof(Image));
        Obj("chapterImgTf", potItem.transform, typeof(Image));
        Fill(potItem, null, "content", "backBtn");

        var hand = Prefab("Hand", typeof(SpriteRenderer)).AddComponent<AnimController>();
        // The pork is the hand's child, so a hand that loses it has fewer children than this
        // prefab, and Pool.Recycle destroys it instead of keeping it.
        hand.judgeRou = Obj("wuhuarou", hand.transform, typeof(SpriteRenderer), typeof(Rigidbody2D)).AddComponent<JudgeRou>();
        hand.Sprites = Enumerable.Range(1, 4).Select(i => Art("hand_" + i)).ToList();
        hand.speed = 10;
        hand.inPosition = new Vector3(600, 0, 0);
        hand.outPosition = new Vector3(200, 0, 0);
        hand.transform.localPosition = hand.inPosition;
        Fill(hand);

        foreach (var pot in Gconfig.PotCfg.mDataList)
        {
            // Each pot's prefab is named after its icon and uses the sprite of the same name.
            var pan = Prefab(pot.icon, typeof(SpriteRenderer), typeof(Rigidbody2D)).AddComponent<AddForce>();
            pan.topZRotation = 30;
            pan.angleScale = 90;
            pan.forceScale = 5;
            pan.GetComponent<SpriteRenderer>().sprite = Art(pot.icon);
        }
        // Each level's prefab name and stimulant icon name gets one prefab with a child Collider
        // holding a PolygonCollider2D; empty names are skipped, and repeated names are built once.
        foreach (var level in Gconfig.LevelCfg.mDataList)
            foreach (var name in new[] { level.prefab, level.stimulant_icon })
                if (!string.IsNullOrEmpty(name) && !prefabs.ContainsKey(name))
                    Obj("Collider", Prefab(name, typeof(SpriteRenderer)).transform, typeof(PolygonCollider2D));
        for (int i = 1; i <= 10; i++) Fill(Prefab("itemWin" + i).AddComponent<ItemWin>(), null, "content");
    }

    static void BuildEntry()
    {
        BuildPrefabs();
        var version = Obj("VersionManager", null, typeof(Canvas), typeof(CanvasScaler)).AddComponent<VersionManager>();
        version.canvas = version.GetComponent<Canvas>();
        version.canvasScaler = version.GetComponent<CanvasScaler>();
        Fill(version, null, "content");
        version.hotManager.AddComponent<GameManager>();
        version.hotManager.SetActive(false);
        version.downloadRoot.SetActive(false);

        // RequireComponent on EntryPromptManager adds the PromptManager that GetComponent then
        // returns.
        var prompts = Obj("EntryPromptManager", null).AddComponent<EntryPromptManager>().GetComponent<PromptManager>();
        prompts.P_prefab = prefabs["PromptView"];
        prompts.p_root = prompts.transform;
    }

    static void BuildMain()
    {
        BuildPrefabs();
        var app = Obj("AppMain", null, typeof(GameService), typeof(UIStateCacheServiceBase), typeof(HardwareInterfaceManager)).AddComponent<AppMain>();
        app.gameService = app.GetComponent<GameService>();
        app.IsDebuger = true;
        Obj("EventSystem", null, typeof(EventSystem));
        // Without a Loom in the scene, actions queued through QueueOnMainThread never run.
        Obj("Loom", null, typeof(Loom));

        var ui = Obj("UIRoot", null, typeof(Canvas), typeof(CanvasScaler));
        var canvasManager = ui.AddComponent<CanvasManager>();
        canvasManager.canvas = ui.GetComponent<Canvas>();
        canvasManager.canvasScaler = ui.GetComponent<CanvasScaler>();
        var uiManager = Fill(ui.AddComponent<UiManager>());
        ui.AddComponent<ViewManager>();
        Transform views = uiManager.GlobalView;

        var main = View<MainView>("MainView", views);
        main.uTweenPos = main.txt_title1.gameObject.AddComponent<uTweenPosition>();
        main.uTweenPos.from = new Vector3(0, 600, 0);
        main.uTweenPos.to = new Vector3(0, 1200, 0);
        main.uTweenA = main.Img_logo.gameObject.AddComponent<uTweenAlpha>();
        main.uTweenA1 = main.Img_logo1.gameObject.AddComponent<uTweenAlpha>();
        main.logoPos = Enumerable.Range(0, 10).Select(i => new Vector2(0, 500)).ToList();
        main.logo1Pos = new List<Vector2> { new Vector2(0, 400), new Vector2(0, 400) };
        main.btn_selet.transform.localPosition = new Vector3(700, -800, 0);
        main.btn_out.transform.localPosition = new Vector3(740, -600, 0);
        main.Img_rect.gameObject.SetActive(false);
        main.txt_time.gameObject.SetActive(false);

        var select = Obj("SelectView", views).AddComponent<SelectView>();
        select.content = Obj("content", select.transform);
        select.content.SetActive(false);
        // Ten chapter buttons, btn_one to btn_ten, each with an Image, a uTweenAlpha and a lock
        // child with its own Image; the array is built here because Fill skips arrays.
        string[] chapterNames = { "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten" };
        select.btn_chapters = chapterNames.Select(n =>
        {
            var b = Obj("btn_" + n, select.content.transform, typeof(Image), typeof(uTweenAlpha)).AddComponent<Button>();
            Obj("lock", b.transform, typeof(Image));
            return b;
        }).ToArray();
        select.RootLevel = Obj("RootLevel", select.content.transform).transform;
        // These children are made under RootLevel before Fill, so the matching fields are found
        // there rather than made under content.
        foreach (var name in new[] { "btn_close", "btn_left", "btn_right", "btn_Level", "img_icon", "txt_name", "txt_title" })
            Obj(name, select.RootLevel);
        Fill(select, select.content.transform);
        select.RootLevel.gameObject.SetActive(false);

        var pot = Obj("PotView", views).AddComponent<PotView>();
        pot.PotItemGo = prefabs["PotItem"];
        pot.content = Obj("content", pot.transform);
        pot.content.SetActive(false);
        foreach (var panel in new[] { "tf_up", "tf_down", "shopTf", "missionTf" }) Obj(panel, pot.content.transform);
        // The carousel and the shop and mission children are placed inside their panels before
        // Fill, which then finds them by name.
        pot.scrollFlow = Obj("scrollFlow", pot.content.transform.Find("shopTf")).AddComponent<UI_Control_ScrollFlow>();
        foreach (var name in new[] { "txt_name", "txt_unlock", "btn_video", "btn_equip", "btn_mission_go", "img_equip_tf" })
            Obj(name, pot.content.transform.Find("shopTf"));
        foreach (var name in new[] { "txt_day_time", "txt_level_name", "btn_start_mission" })
            Obj(name, pot.content.transform.Find("missionTf"));
        Fill(pot, pot.content.transform);

        var mission = Obj("MissionView", views).AddComponent<MissionView>();
        mission.content = Obj("content", mission.transform);
        mission.content.SetActive(false);
        Obj("btn_success", Obj("successTf", mission.content.transform).transform);
        foreach (var name in new[] { "btn_fail", "btn_giveUp" }) Obj(name, Obj("failTf", mission.content.transform).transform);
        Fill(mission, mission.content.transform);

        var end = View<EndView>("EndView", views);
        end.sprites = Enumerable.Range(1, 3).Select(i => Art("end_bg_" + i)).ToArray();
        end.icons = Enumerable.Range(1, 3).Select(i => Art("end_icon_" + i)).ToArray();
        View<SpinView>("SpinView", views);
        var toast = Obj("ToastManager", views).AddComponent<ToastManager>();
        toast.landscapePrefab = prefabs["ToastView"];
        toast.CopyPrefab = prefabs["CopyView"];

        var player = Fill(Obj("PlayerManager", null).AddComponent<PlayerManager>());
        player.panLocalScale = Vector3.one;

        var prompts = Obj("PromptManager", ui.transform).AddComponent<PromptManager>();
        prompts.P_prefab = prefabs["PromptView"];
        prompts.p_root = prompts.transform;
        var spriteFactory = Obj("SpriteFactory", null).AddComponent<SpriteFactory>();
        // Art is called for the backgrounds and logos of chapters 1 to 10 (a logo only when
        // named), the pot icons and five fixed names before the list is copied; art first made
        // after the copy would be missing from spriteList.
        foreach (var chapter in Enumerable.Range(1, 10).Select(Gconfig.ChapterCfgData))
        {
            Art(chapter.bg_name);
            if (!string.IsNullOrEmpty(chapter.logo_name)) Art(chapter.logo_name);
        }
        foreach (var potCfg in Gconfig.PotCfg.mDataList) Art(potCfg.icon);
        foreach (var name in new[] { "logo_7_1", "logo_10_1", "suo", "AR_Frame_s", "AR_Frame_s2" }) Art(name);
        spriteFactory.spriteList = new List<Sprite>(sprites);
        Obj("ResMgr", null, typeof(ResMgr), typeof(SdkDouYinManager), typeof(UMSDKInfo), typeof(WebManager));

        var camera = Obj("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        var cameraManager = camera.AddComponent<CameraManager>();
        // Tagged MainCamera so Camera.main returns it; the camera bounds are centred on the
        // origin, 28 wide and 40.4 high.
        cameraManager.bounds = new Bounds(Vector3.zero, new Vector3(28, 40.4f, 0));
    }
}
