/// <summary>The visual behaviours run by the player loop as Unity would run them.</summary>
public class VisualBehaviourTests
{
    /// <summary>
    /// One frame at 30 frames per second; loops count frames, so 30 * 20 frames are 20 seconds.
    /// </summary>
    const float Frame = 1f / 30f;

    [Fact]
    public void FishSwimsToPointsWithinThreeUnitsOfItsStart()
    {
        TestScene.Fresh();
        var go = new GameObject("Fish", typeof(Animator));
        go.transform.position = new Vector3(1, 0.5f, 2);
        go.AddComponent<Fish>().Swiming = true;
        float farthest = 0, fastest = 0;
        for (int i = 0; i < 30 * 20; i++)
        {
            PlayerLoop.Frame(Frame);
            var p = go.transform.position;
            // Only the horizontal distance from the start, x 1 and z 2, is measured, since the
            // height must stay at 0.5.
            farthest = Mathf.Max(farthest, new Vector2(p.x - 1, p.z - 2).magnitude);
            fastest = Mathf.Max(fastest, go.GetComponent<Animator>().speed);
            Assert.Equal(0.5f, p.y, 4);
        }
        // Over 20 seconds the fish must have moved at least 0.2 away, yet never more than 3, with
        // a small float margin.
        Assert.InRange(farthest, 0.2f, 3.001f);
        Assert.True(fastest > 0);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void AquariumCreatureMovesInsideItsBox()
    {
        TestScene.Fresh();
        var go = new GameObject("SmallFish_01");
        go.transform.localPosition = new Vector3(0, 2.5f, -8);
        go.AddComponent<FishMove>();
        bool moved = false;
        for (int i = 0; i < 30 * 10; i++)
        {
            PlayerLoop.Frame(Frame);
            var p = go.transform.localPosition;
            // On every frame the creature must stay inside the box around its start (0, 2.5, -8).
            Assert.InRange(p.x, -5.9f, 5.9f); Assert.InRange(p.y, 1.8f, 3.5f); Assert.InRange(p.z, -9.2f, -6.5f);
            // The creature counts as moved once it has been more than 0.3 from the start on any
            // frame.
            moved |= (p - new Vector3(0, 2.5f, -8)).magnitude > 0.3f;
        }
        Assert.True(moved);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void RiverWaveOffsetMovesWithTime()
    {
        TestScene.Fresh();
        var go = new GameObject("River", typeof(MeshRenderer));
        // _waveSpeed is private, so it is set by name through TestScene.Set.
        TestScene.Set(go.AddComponent<RiverWater>(), "_waveSpeed", new Vector4(10, 20, 0, 0));
        PlayerLoop.Run(2f);
        var offset = go.GetComponent<Renderer>().sharedMaterial.GetVector("_WaveOffset");
        // The test expects offset = speed * 0.03 * time / 20: after 2 seconds t is 0.1, so x is 10
        // * 0.03 * 0.1 = 0.03 and y is 0.06.
        float t = Time.timeSinceLevelLoad / 20f;
        Assert.Equal(10 * 0.03f * t, offset.x, 4);
        Assert.Equal(20 * 0.03f * t, offset.y, 4);
        // The 0.02 floor shows that the offset really grew and is not zero.
        Assert.True(offset.x > 0.02f);
    }

    [Fact]
    public void TextureOffsetsGrowEachPhysicsStep()
    {
        TestScene.Fresh();
        var plain = new GameObject("Water", typeof(MeshRenderer), typeof(texSlider));
        var bumped = new GameObject("Lava", typeof(MeshRenderer), typeof(texSlider_Plus));
        PlayerLoop.Run(1f);
        var m1 = plain.GetComponent<Renderer>().material;
        var m2 = bumped.GetComponent<Renderer>().material;
        // After one second, both axes of the plain slider's main offset are 0.5; the bumped one
        // moves its bump map the same amount and keeps its main texture in step.
        Assert.Equal(0.5f, m1.GetTextureOffset("_MainTex").x, 3);
        Assert.Equal(0.5f, m1.GetTextureOffset("_MainTex").y, 3);
        Assert.Equal(0.5f, m2.GetTextureOffset("_BumpMap").x, 3);
        Assert.Equal(m2.GetTextureOffset("_MainTex"), m2.GetTextureOffset("_BumpMap"));
    }

    [Fact]
    public void ObjectsSpinAroundY()
    {
        TestScene.Fresh();
        var rotator = new GameObject("Windmill");
        TestScene.Set(rotator.AddComponent<objectRotator>(), "_rotateSpeed", 1f);
        var table = new GameObject("Turntable", typeof(Turntable));
        // 30 frames are one second.
        for (int i = 0; i < 30; i++) PlayerLoop.Frame(Frame);
        // At speed 1 the rotator has turned 50 degrees about y in that second, and the turntable
        // has turned 3.
        Assert.Equal(50f, rotator.transform.eulerAngles.y, 1);
        Assert.Equal(3f, table.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void MachinesStartTheirAnimationsOutOfStep()
    {
        TestScene.Fresh();
        var root = new GameObject("Factory");
        // One 2-second clip is shared by all three machines.
        var clip = new AnimationClip { name = "Work", length = 2f };
        for (int i = 0; i < 3; i++)
        {
            var m = new GameObject("Machine" + i);
            m.transform.parent = root.transform;
            m.AddComponent<Animation>().clip = clip;
        }
        root.AddComponent<MachineAnimCtrl>();
        PlayerLoop.Frame(Frame);
        var anims = root.GetComponentsInChildren<Animation>();
        Assert.All(anims, a => Assert.True(a.isPlaying));
        var times = anims.Select(a => a["Work"].time).ToArray();
        // Each start time lies within the clip, with a little margin, and at least two must
        // differ, so the machines are not in step.
        Assert.All(times, t => Assert.InRange(t, 0f, 2.1f));
        Assert.True(times.Distinct().Count() > 1);
    }

    [Fact]
    public void WeatherShowsItsRootAndSetsAmbientLight()
    {
        TestScene.Fresh();
        var sw = new GameObject("Weather").AddComponent<SwitchWeatherTest>();
        var colors = new[] { Color.white, Color.gray, new Color(0.1f, 0.1f, 0.3f) };
        var roots = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            roots[i] = new GameObject("W" + i);
            // Each weather root carries its own ambient colour.
            TestScene.Set(roots[i].AddComponent<AmbientLightDefine>(), "_lightColor", colors[i]);
        }
        TestScene.Set(sw, "_fineObj", roots[0]); TestScene.Set(sw, "_cloudyObj", roots[1]); TestScene.Set(sw, "_nightObj", roots[2]);
        // Weather 2 shows only the third root and takes its colour as the ambient light; switching
        // to 1 shows the second root and hides the third.
        TestScene.Set(sw, "_weather", 2);
        PlayerLoop.Frame(Frame);
        Assert.Equal(new[] { false, false, true }, roots.Select(r => r.activeSelf).ToArray());
        Assert.Equal(colors[2], RenderSettings.ambientLight);
        TestScene.Set(sw, "_weather", 1);
        PlayerLoop.Frame(Frame);
        Assert.True(roots[1].activeSelf && !roots[2].activeSelf);
        Assert.Equal(colors[1], RenderSettings.ambientLight);
    }

    [Fact]
    public void BillboardTurnsToTheMainCameraKeepingItsHeight()
    {
        TestScene.Fresh();
        var cam = TestScene.MainCamera(new Vector3(10, 5, 0));
        var board = new GameObject("Sign", typeof(LookAtCamera));
        PlayerLoop.Frame(Frame);
        // With the camera at (10, 5, 0) and the sign at the origin, the height 5 is ignored, so
        // the sign faces straight along +x.
        Assert.True((board.transform.forward - Vector3.right).magnitude < 1e-3f);
        cam.transform.position = new Vector3(0, -3, -4);
        PlayerLoop.Frame(Frame);
        // At (0, -3, -4) the camera is, height aside, straight along -z, so forward becomes -z.
        Assert.True((board.transform.forward - Vector3.back).magnitude < 1e-3f);
    }

    [Fact]
    public void FaceCameraFollowsTheFaceOnItsOwnLayer()
    {
        TestScene.Fresh();
        var actor = new GameObject("Actor");
        var head = new GameObject("Head");
        head.transform.parent = actor.transform;
        head.transform.position = new Vector3(1, 2, 3);
        var cam = new GameObject("FaceCamera").AddComponent<FaceCamera>();
        // The camera sits 2 units from the head along forward: (1, 2, 3) + (0, 0, 2) = (1, 2, 5).
        cam.Initialize(actor, head.transform, Vector3.forward, 2f);
        int layer = WorldData.GetLayer(WorldData.Layer.FaceCamera);
        // It renders only the face layer, and the actor and the head are moved onto that layer.
        Assert.Equal(1 << layer, cam.GetComponent<Camera>().cullingMask);
        Assert.True(actor.layer == layer && head.layer == layer);
        Assert.True((cam.transform.position - new Vector3(1, 2, 5)).magnitude < 1e-4f);
        actor.transform.position = new Vector3(0, 0, -4);
        PlayerLoop.Frame(Frame);
        // Moving the actor by (0, 0, -4) takes the head to (1, 2, -1), so the camera follows to
        // (1, 2, 1) and looks back at it.
        Assert.True((cam.transform.position - new Vector3(1, 2, 1)).magnitude < 1e-4f);
        Assert.True((cam.transform.forward - Vector3.back).magnitude < 1e-4f);
        UnityEngine.Object.Destroy(cam);
        PlayerLoop.Frame(Frame);
        // Destroying the camera returns both objects to layer 0.
        Assert.True(actor.layer == 0 && head.layer == 0);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void TalkCameraTakesHalfTheMainViewAndFacesTheActor()
    {
        TestScene.Fresh();
        TestScene.MainCamera(Vector3.zero).GetComponent<Camera>().rect = new Rect(0.1f, 0, 0.8f, 1);
        var actor = new GameObject("Actor");
        actor.transform.position = new Vector3(2, 0, 3);
        var talk = new GameObject("TalkRight", typeof(Camera)).AddComponent<EventTalkCamera>();
        talk.Init(actor, EventTalkCamera.Type.Right);
        PlayerLoop.Frame(Frame);
        var r = talk.GetComponent<Camera>().rect;
        // Inside the main rect (0.1, 0, 0.8, 1), the right-hand view takes half the width, 0.4,
        // starting at 0.1 + 0.4 = 0.5.
        Assert.Equal(0.5f, r.x, 4); Assert.Equal(0.225f, r.y, 4); Assert.Equal(0.4f, r.width, 4); Assert.Equal(0.8f, r.height, 4);
        // The camera stands at an offset of (-0.45, 0, 1.5) from the actor at (2, 0, 3) and faces
        // the actor.
        Assert.True((talk.transform.position - new Vector3(2 - 0.45f, 0, 4.5f)).magnitude < 1e-4f);
        Assert.True((talk.transform.forward - (actor.transform.position - talk.transform.position).normalized).magnitude < 1e-4f);
    }

    [Fact]
    public void BattleCameraOrbitsTheTargetAndFollowsTheMainCameraWhenOff()
    {
        TestScene.Fresh();
        var main = TestScene.MainCamera(new Vector3(0, 10, -10));
        var battle = new GameObject("BattleCamera", typeof(Camera)).AddComponent<BattleCamera>();
        PlayerLoop.Frame(Frame);                                            // a frame before Initialize: no main camera yet
        Assert.Empty(PlayerLoop.Exceptions);
        battle.Initialize(main.GetComponent<Camera>());
        battle.SetTargetPosition(new Vector3(5, 0, 0));
        PlayerLoop.Frame(Frame);
        // After Initialize, the camera stays 3 above and 4 behind the target (5, 0, 0).
        Assert.True((battle.transform.position - new Vector3(5, 3, -4)).magnitude < 1e-4f);
        battle.StartRotation();
        var heights = new System.Collections.Generic.HashSet<float>();
        for (int i = 0; i < 30 * 40; i++)
        {
            PlayerLoop.Frame(Frame);
            var p = battle.transform.position;
            // While rotating, it circles at one of two heights: near 7 with radius 6 around x 5, z
            // 2.2, or near 2 with radius 4 around x 5, z 0.7. The rounded heights must be just 2
            // and 7.
            float r = new Vector2(p.x - 5, p.z - (p.y > 5 ? 2.2f : 0.7f)).magnitude;
            Assert.Equal(p.y > 5 ? 6f : 4f, r, 3);
            heights.Add(Mathf.Round(p.y));
        }
        Assert.Equal(new[] { 2f, 7f }, heights.OrderBy(h => h).ToArray());
        battle.CameraEnabled = false;
        PlayerLoop.Frame(Frame);
        // Switched off, it takes the main camera's place at (0, 10, -10), one unit lower.
        Assert.True((battle.transform.position - new Vector3(0, 9, -10)).magnitude < 1e-4f);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void SnapshotCameraRendersToATextureThenGoes()
    {
        TestScene.Fresh();
        var creator = new GameObject("Snap").AddComponent<RenderTextureCreator>();
        var tex = creator.Texture;
        // The texture is 256 by 256 and is the camera's target.
        Assert.Equal(256, tex.width); Assert.Equal(256, tex.height);
        Assert.Same(tex, creator.GetComponent<Camera>().targetTexture);
        var go = creator.gameObject;
        PlayerLoop.Frame(Frame);
        // After one frame the object has destroyed itself; a destroyed object compares equal to
        // null.
        Assert.True(go == null);
    }

    [Fact]
    public void VisibilityFlagFollowsTheCamera()
    {
        TestScene.Fresh();
        TestScene.MainCamera(Vector3.zero);
        var thing = new GameObject("Thing", typeof(MeshRenderer));
        thing.transform.position = new Vector3(0, 0, 5);
        var listener = thing.AddComponent<VisibleInCameraListener>();
        PlayerLoop.Frame(Frame);
        // At z 5, in front of the main camera, the flag is set; at z -5, behind it, the flag
        // clears.
        Assert.True(listener.IsVisible);
        thing.transform.position = new Vector3(0, 0, -5);
        PlayerLoop.Frame(Frame);
        Assert.False(listener.IsVisible);
    }

    [Fact]
    public void PageDotsFollowTheCentredPage()
    {
        TestScene.Fresh();
        var pages = new GameObject("Pages").AddComponent<UICenterOnChild>();
        for (int i = 1; i <= 3; i++)
        {
            var page = new GameObject(i.ToString(), typeof(UIDragScrollView));
            page.transform.parent = pages.transform;
            page.transform.localPosition = new Vector3(i * 100, 0, 0);
        }
        var dots = new GameObject("Dots");
        // The dots object stays inactive until its parts are in place, so the controller only
        // starts once CenterOnChild is set.
        dots.SetActive(false);
        dots.AddComponent<UIGrid>();
        // The single sprite child serves as the template for one dot per page.
        new GameObject("Template", typeof(UISprite)).transform.parent = dots.transform;
        dots.AddComponent<PageIconContoroller>().CenterOnChild = pages;
        dots.SetActive(true);
        string[] Dots() => dots.GetComponentsInChildren<UISprite>().Select(s => s.spriteName).ToArray();
        PlayerLoop.Frame(Frame);
        // Three pages give three dots with the first one lit; centring page 3 lights the last one
        // instead.
        Assert.Equal(new[] { "page_on", "page_off", "page_off" }, Dots());
        pages.CenterOn(pages.transform.Find("3"));
        PlayerLoop.Frame(Frame);
        Assert.Equal(new[] { "page_off", "page_off", "page_on" }, Dots());
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void AnimationEventsReachTheEventActor()
    {
        TestScene.Fresh();
        string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "k14_" + System.Guid.NewGuid().ToString("N"));
        System.IO.Directory.CreateDirectory(dir);
        // The GameSystem gets its own temporary data folder, so it writes nowhere shared.
        Application.SetPersistentDataPath(dir);
        new GameObject("GameSystem").AddComponent<GameSystem>();
        var actor = new GameObject("Actor").AddComponent<EventActor>();
        var body = new GameObject("Body", typeof(EventAnimatorListener));
        body.transform.parent = actor.transform;
        var clip = new AnimationClip { name = "Bow", length = 1f };
        // The events fire at 0.3 s and 1 s. After 0.5 s the sound has played but the action has
        // not ended; after 1.1 s in all, it has ended.
        clip.AddEvent(new AnimationEvent { functionName = "playSEEvent", stringParameter = "se_bow", time = 0.3f });
        clip.AddEvent(new AnimationEvent { functionName = "endActionEvent", stringParameter = "Bow", time = 1f });
        var anim = body.AddComponent<Animation>();
        anim.AddClip(clip, clip.name);
        anim.Play("Bow");
        PlayerLoop.Run(0.5f);
        Assert.Equal("se_bow", GameSystem.Instance.AudioManager.LastSE);
        Assert.Null(actor.EndedAction);
        PlayerLoop.Run(0.6f);
        // The end event raised on the child body reaches the parent actor.
        Assert.Equal("Bow", actor.EndedAction);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void SampleInventoryEquipsItems()
    {
        TestScene.Fresh();
        var db = new GameObject("Database").AddComponent<InvDatabase>();
        // Item 1 may roll a level from 5 to 9.
        db.items.Add(new InvBaseItem { id16 = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 5, maxItemLevel = 9 });
        db.items.Add(new InvBaseItem { id16 = 2, name = "Mail", slot = InvBaseItem.Slot.Body, minItemLevel = 1, maxItemLevel = 3 });
        var hero = new GameObject("Hero");
        hero.AddComponent<EquipItems>().itemIDs = new[] { 1, 2 };
        hero.AddComponent<MainCameraSetAspect>();
        PlayerLoop.Frame(Frame);
        var eq = hero.GetComponent<InvEquipment>();
        var sword = eq.GetItem(InvBaseItem.Slot.Weapon);
        Assert.Equal("Sword", sword.baseItem.name);
        Assert.InRange(sword.itemLevel, 5, 9);
        Assert.Equal("Mail", eq.GetItem(InvBaseItem.Slot.Body).baseItem.name);
        // Both set-up components remove themselves after their first frame.
        Assert.True(hero.GetComponent<EquipItems>() == null && hero.GetComponent<MainCameraSetAspect>() == null);

        var button = new GameObject("RandomButton").AddComponent<EquipRandomItem>();
        var other = new GameObject("Other").AddComponent<InvEquipment>();
        button.equipment = other;
        UICamera.Click(button.gameObject);
        // Clicking the random button equips at least one item into the target equipment.
        Assert.NotNull(other.equippedItems.FirstOrDefault(i => i != null));
        Assert.Empty(PlayerLoop.Exceptions);
    }
}
