/*
 * Tests driving UI components on objects placed under the GlobalView object of the running main
 * scene. Each test calls Play.Start, builds its objects between Host.BeginBuild and Host.EndBuild,
 * and then drives them through Play.Do commands such as click, drag, key and wait. It checks
 * component fields, the text of Play.Screen and Play.Logged. A wait comes before any check that
 * needs later frames to have run, such as coroutines, snapping or delayed text updates.
 */
using System.Collections.Generic;
using System.Linq;
using CoreFramework;
using uTools;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>UI components on objects built into the running main scene, driven by the driver.</summary>
public class ComponentTests
{
    /// <summary>
    /// Finds GlobalView by name on every call, so it only works after Play.Start has loaded the
    /// scene.
    /// </summary>
    static GameObject Ui(string name, params System.Type[] components)
    {
        return Scenes.Obj(name, GameObject.Find("GlobalView").transform, components);
    }

    [Fact]
    public void ItemCollectionSelectsItemsAndCountsPages()
    {
        Play.Start();
        Host.BeginBuild();
        var list = Ui("list").AddComponent<UIItemCollection>();
        list._Items = new List<UIItemBase>();
        list._Orientation = UIItemCollection.EORIENTATION.horizental;
        var template = Ui("item", typeof(Image), typeof(Button)).AddComponent<UIItemBase>();
        template._Selectable = template.GetComponent<Button>();
        ((RectTransform)template.transform).sizeDelta = new Vector2(120, 50);
        list._ItemsTemplate = template;
        Scenes.Obj("foot", list.transform, typeof(Text)).AddComponent<UIItemCollectionPageFoot>();
        Host.EndBuild();
        // The assertion expects the collection to have deactivated its template by the end of the
        // build, so only created copies of it are shown.
        Assert.False(template.gameObject.activeSelf);
        list.CreateItems<UIItemBase>(3);
        list.GetItem(2).UpdateView("third");
        Play.Do("wait 0.1");
        // Width 120 is the template's sizeDelta.x. The height stays at GridLayoutGroup's default
        // 100 rather than the template's 50.
        Assert.Equal(new Vector2(120, 100), list.GetComponent<GridLayoutGroup>().cellSize);
        list.ResetSize();
        // Horizontal layout with zero spacing: 3 items × 120 = 360.
        Assert.Equal(360, ((RectTransform)list.transform).sizeDelta.x);
        // The first item is expected to be selected without any click.
        Assert.Same(list.GetItem(0), list.GetSelectItem());
        // The click command addresses objects by parent/child name, so the item is renamed to be
        // reachable as list/second.
        list.GetItem(1).name = "second";
        Play.Do("click list/second");
        Assert.Same(list.GetItem(1), list.GetSelectItem());
        // A null event still selects the item. GetSeletData then returns the value given to that
        // item's UpdateView.
        list.GetItem(2).OnClickItem(null);
        Assert.Equal("third", list.GetSeletData());
        list.InitFootPage();
        // The page foot is expected to read "1 / 3", with the first page current.
        Assert.Contains("foot \"1 / 3\"", Play.Screen);
        // An index past the last item gives null rather than throwing.
        Assert.Null(list.GetItem(3));
    }

    [Fact]
    public void PagesScrollWithTheArrowsAndSnapAfterADrag()
    {
        Play.Start();
        Host.BeginBuild();
        var mgr = Ui("pages").AddComponent<PageScrollMgr>();
        mgr.content = Scenes.Obj("content", mgr.transform);
        var view = Scenes.Obj("scroll", mgr.content.transform, typeof(ScrollRect)).AddComponent<PageScrollView>();
        view.itemsInAPage = 2;
        view.itemList = Enumerable.Range(0, 5).Select(i => Scenes.Obj("page" + i, view.transform)).ToList();
        view.pageProgressMap = new List<float> { 0 };
        mgr.pageScrollView = view;
        Scenes.Fill(mgr, mgr.content.transform);
        Host.EndBuild();
        view.Init();
        // Five items at two per page round up to three pages.
        Assert.Equal(3, view.pageCount);
        mgr.Show();
        Play.Do("wait 0.3");
        // On the first page the left arrow is not shown.
        Assert.DoesNotContain("leftBtn", Play.Screen);
        Play.Do("click rightBtn", "wait 0.5");
        Assert.Equal(1, view.currPage);
        // With three pages, page n sits at n / (3 − 1), so page 1 is 0.5 and page 2 is 1.0.
        Assert.Equal(0.5f, view.srect.horizontalNormalizedPosition, 2);
        Assert.Contains("leftBtn", Play.Screen);
        view.srect.horizontalNormalizedPosition = 0.9f;
        // A drag of 0 leaves the position at 0.9, so only the snap on release moves it. The
        // nearest page, 2 at 1.0, is chosen.
        Play.Do("drag scroll 0", "wait 0.5");
        Assert.Equal(2, view.currPage);
        Assert.Equal(1f, view.srect.horizontalNormalizedPosition, 2);
        Assert.DoesNotContain("rightBtn", Play.Screen);
        // On the last page the right arrow's action must not go past page 2.
        view.BtnRightGo();
        Assert.Equal(2, view.currPage);
        Play.Do("click leftBtn", "wait 0.5");
        Assert.Equal(0.5f, view.srect.horizontalNormalizedPosition, 2);
    }

    [Fact]
    public void ButtonsListenersAndToggles()
    {
        Play.Start();
        Host.BeginBuild();
        var multi = Ui("multi").AddComponent<MultiStateButton>();
        // Index 0 is the "off" sprite and index 1 is "on". The initial sprite is set to match
        // state 0.
        multi._StateSprites = new List<Sprite> { Sprite.Placeholder("off"), Sprite.Placeholder("on") };
        var trigger = Ui("trigger", typeof(Image));
        var sprite = Ui("sprite").AddComponent<SpriteClickListener>();
        var toggles = Enumerable.Range(0, 2).Select(i => Ui("toggle" + i, typeof(Toggle)).AddComponent<ToogleItem>()).ToList();
        for (int i = 0; i < 2; i++) { toggles[i].index = i; toggles[i].toggle = toggles[i].GetComponent<Toggle>(); }
        multi.GetComponent<Image>().sprite = multi._StateSprites[0];
        Host.EndBuild();

        Assert.Contains("multi [button] sprite off", Play.Screen);
        Play.Do("click multi");
        Assert.Contains("multi [button] sprite on", Play.Screen);
        // Each click is expected to log the click_ok sound.
        Assert.True(Play.Logged("AudioSource plays click_ok"));
        Play.Do("click multi");
        Assert.Contains("multi [button] sprite off", Play.Screen);
        // SetState sets both the state and its sprite without a click.
        multi.SetState(1);
        Assert.Equal(1, multi._CurrentState);
        Assert.Contains("multi [button] sprite on", Play.Screen);

        var seen = new List<string>();
        EventTriggerListener.Get(trigger).onDown += g => seen.Add("down " + g.name);
        EventTriggerListener.Get(trigger).onClick += g => seen.Add("click " + g.name);
        Play.Do("click trigger");
        // A single click reports the pointer down before the click.
        Assert.Equal(new[] { "down trigger", "click trigger" }, seen);

        sprite.OnSpriteDrag = d => seen.Add("drag " + d.delta.x + " " + SpriteClickListener.isDrag);
        sprite.OnSpriteEndDrag = d => seen.Add("end " + SpriteClickListener.isDrag);
        Play.Do("drag sprite 40");
        // isDrag reads true inside the drag callback and false by the end-drag callback. Skip(2)
        // drops the two trigger entries recorded above.
        Assert.Equal(new[] { "drag 40 True", "end False" }, seen.Skip(2));

        int scrolled = -1;
        TMessage.AddListener<ChangeScrollPosMsg>(m => scrolled = m.Index);
        Play.Do("click toggle1");
        // Clicking a toggle sends ChangeScrollPosMsg carrying that toggle's index.
        Assert.Equal(1, scrolled);
        scrolled = -1;
        TMessage.Notify(new ChangeToggleMsg { Index = 0 });
        Assert.True(toggles[0].toggle.isOn);
        // A ChangeToggleMsg turns the toggle on without echoing a scroll message, so scrolled
        // stays at −1.
        Assert.Equal(-1, scrolled);
    }

    [Fact]
    public void EconomicTextShowsUserInfoChangesAFrameLater()
    {
        Play.Start();
        Host.BeginBuild();
        var text = Ui("coins", typeof(Text)).AddComponent<EconomicText>();
        text.propertyName = "integral";
        text.prefixStr = "积分";
        var other = Ui("luck", typeof(Text)).AddComponent<EconomicText>();
        other.propertyName = "lucky";
        var field = Ui("level", typeof(Text)).AddComponent<EconomicText>();
        field.fieldName = "levelNum";
        Host.EndBuild();
        UserInfo.instance.integral = 250000000;
        // Changing UserInfo does not update the text at once; it shows only after a later frame.
        Assert.DoesNotContain("积分", Play.Screen);
        Play.Do("wait 0.05");
        // 250000000 is shown divided by 10^8 with two decimals and the 亿 unit, after the prefix.
        Assert.Contains("coins \"积分2.50亿\"", Play.Screen);
        UserInfo.instance.integral = 42;
        UserInfo.instance.lucky = 1.5;
        Play.Do("wait 0.05");
        // Small values are shown as they are, without a unit.
        Assert.Contains("coins \"积分42\"", Play.Screen);
        Assert.Contains("luck \"1.5\"", Play.Screen);
        UserInfo.instance.levelNum = 7;
        UserInfo.onEcomomicsChanged("levelNum");
        // Calling onEcomomicsChanged directly updates a field-bound text without waiting a frame.
        Assert.Contains("level \"7\"", Play.Screen);
    }

    [Fact]
    public void SceneHelpersOnObjects()
    {
        Play.Start();
        Host.BeginBuild();
        var area = Ui("area").AddComponent<CustomBtnArea>();
        // A triangle that contains the origin but not (0, 3), which the first two assertions below
        // rely on.
        area.GetComponent<PolygonCollider2D>().points = new[] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(0, 2) };
        var copy = ((GameObject)Object.Instantiate(Resources.Load("CopyView"), GameObject.Find("GlobalView").transform)).GetComponent<CopyView>();
        var tip = Ui("tip").AddComponent<Anim_UsePropTip>();
        tip.handImg = Ui("hand", typeof(Image)).GetComponent<Image>();
        tip.propBtnTrans = Ui("prop").transform;
        tip.propBtnTrans.localPosition = new Vector3(30, 40, 0);
        tip.gameObject.SetActive(false);
        var layers = Ui("layers").AddComponent<SortingLayerManager>();
        var renderers = Enumerable.Range(0, 3).Select(i => Ui("r" + i, typeof(SpriteRenderer))).ToList();
        layers.AddElements(renderers.ToArray());
        layers.step = 2;
        var helper = Ui("helper", typeof(SpriteRenderer)).AddComponent<SortingLayerHelper>();
        helper.autoUpdate = true;
        helper.layer = "Front";
        helper.order = 7;
        var scene = Ui("actor").AddComponent<mySence>();
        foreach (var clip in new[] { "idle", "walk", "attack" }) Scenes.Obj(clip, scene.transform, typeof(Animation));
        var text = Ui("words", typeof(Text)).AddComponent<TestTextArea>();
        text.textComp = text.GetComponent<Text>();
        text.canvas = GameObject.Find("UIRoot").GetComponent<Canvas>();
        Host.EndBuild();

        Assert.True(area.IsRaycastLocationValid(Camera.main.WorldToScreenPoint(Vector3.zero), null));
        Assert.False(area.IsRaycastLocationValid(Camera.main.WorldToScreenPoint(new Vector3(0, 3, 0)), null));

        copy.Show();
        Play.Do("wait 1.9");
        Assert.True(copy.gameObject.activeSelf);
        Play.Do("wait 0.2");
        // The copy view stays visible at 1.9 s and must be hidden by 2.1 s.
        Assert.False(copy.gameObject.activeSelf);

        tip.gameObject.SetActive(true);
        // Enabling the tip moves it onto the prop button's position.
        Assert.Equal(new Vector3(30, 40, 0), tip.transform.position);
        Assert.Equal("AR_Frame_s", tip.handImg.sprite.name);
        Play.Do("wait 0.25");
        // Within 0.25 s the hand image switches to the second frame sprite.
        Assert.Equal("AR_Frame_s2", tip.handImg.sprite.name);

        // With step 2 from 10, the three renderers get 10, 12 and 14. The return value 16 is the
        // next free order.
        Assert.Equal(16, layers.UpdateOrders("", 10));
        Assert.Equal(new[] { 10, 12, 14 }, renderers.Select(r => r.GetComponent<Renderer>().sortingOrder));
        // With autoUpdate on, the helper's layer is applied to the renderer by the end of the
        // build.
        Assert.Equal("Front", helper.GetComponent<Renderer>().sortingLayerName);
        helper.UpdateLayer("", 3);
        // An empty layer name sets the renderer to Default while the helper's own field keeps "".
        Assert.Equal("Default", helper.GetComponent<Renderer>().sortingLayerName);
        Assert.Equal("", helper.layer);

        Play.Do("key W");
        Assert.True(scene.transform.Find("walk").gameObject.activeSelf);
        // Pressing W activates the walk child and deactivates idle.
        Assert.False(scene.transform.Find("idle").gameObject.activeSelf);

        text.textComp.text = "ab\ncd";
        text.textComp.fontSize = 20;
        // Index 9 lies past the five characters of "ab\ncd", so PrintPos gives the zero vector.
        Assert.Equal(Vector3.zero, text.PrintPos(9));
        Assert.True(text.PrintPos(4).y < text.PrintPos(1).y);
        Assert.True(text.PrintPos(0).x < text.PrintPos(1).x);
        // 'a' (index 0) and 'c' (index 3) both start a line, so they share the same x.
        Assert.Equal(text.PrintPos(0).x, text.PrintPos(3).x);
    }
}
