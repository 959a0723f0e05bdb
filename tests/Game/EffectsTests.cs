/*
 * Checks small scene components and helpers on their own frames: effect setup and playback through
 * the gun and player, camera noise and shake, look-at, fades, timed destruction, trigger
 * callbacks, the shop indicator, the pool, transform and coroutine extensions, and the graphics
 * samples. Make builds each component with serialized fields set before it wakes, as a scene load
 * would, and Host.Frame or Host.Run then advance it. Private members are reached with
 * Host.SetField or reflection, so tests depend on exact field names.
 */
using System.Linq;
using System.Reflection;
using Cinemachine;
using RootMotion.FinalIK;
using StandIn;
using TH.Inventory.Weapon;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EffectsTests : GameTest
{
    // An effect that notes each Init and Play it gets.
    class Probe : AEffect
    {
        /// <summary>
        /// The log is static and shared by every Probe, so one string records all of them in call
        /// order.
        /// </summary>
        public static string log = "";
        public override void Init(GameObject go) { base.Init(go); log += "i" + name; }
        public override void Play() { log += "p" + name; }
    }

    // A new object with the component, its serialized fields set before it wakes (as a scene load does).
    static T Make<T>(params object[] fields) where T : Component
    {
        T c = null;
        // Host.Build holds back the wake-up until the lambda returns, so the name and value pairs
        // in fields are set first; fields must come in pairs.
        Host.Build(() =>
        {
            c = new GameObject(typeof(T).Name).AddComponent<T>();
            for (int i = 0; i < fields.Length; i += 2) Host.SetField(c, (string)fields[i], fields[i + 1]);
        });
        return c;
    }

    static bool Near(Vector3 a, Vector3 b)
    {
        // Compares within a thousandth to absorb floating-point error.
        return Vector3.Distance(a, b) < 1e-3f;
    }

    [Fact]
    public void EffectsInitOnceAndPlayThroughTheGunAndThePlayer()
    {
        BootToMenu();
        Host.Frame();
        var player = GameObject.FindWithTag("Player");
        var gun = player.GetComponentInChildren<GunWeapon>();
        // Each effect is found by its clone name in the scene, so the gun must have spawned all
        // three.
        var fx = new[] { "Fire", "Reload", "Empty" }.Select(n => GameObject.Find(n + "Effect(Clone)")).ToArray();
        System.Func<int, bool> playing = i => fx[i].GetComponent<AudioSource>().isPlaying && fx[i].GetComponentInChildren<ParticleSystem>().isPlaying;
        gun.Attack();
        gun.Reload();
        // Attack plays the fire effect and Reload the reload effect; the empty effect only plays
        // when asked.
        Assert.True(playing(0) && playing(1) && !playing(2));
        gun.GetComponent<GunEffect>().PlayEmptyEffect();
        Assert.True(playing(2));
        // Each effect is initialised once, giving three ActionEffect objects, not one per play.
        Assert.Equal(3, Object.FindObjectsOfType<ActionEffect>().Length);

        Messenger.Broadcast("re");
        // After the broadcast a "Resurrection(Clone)" sits under the player, 0.01 above its
        // position.
        Assert.True(Near(player.transform.position + Vector3.up * 0.01f, player.transform.Find("Resurrection(Clone)").position));

        var owner = new GameObject("Owner");
        new GameObject("Hand").transform.SetParent(owner.transform);
        // The "Hand" path parent makes Init move this effect under the owner's Hand child.
        var a = Make<Probe>("m_pathParent", "Hand");
        a.name = "A";
        var action = Make<ActionEffect>("m_effects", new AEffect[] { a, Make<Probe>() });
        action.Init(owner);
        action.Play();
        // The expected log fixes which Init and Play calls happen and in what order; entries for A
        // carry the name given after it was made.
        Assert.Equal("iProbeiApProbepA", Probe.log);
        Assert.Same(owner.transform.Find("Hand"), a.transform.parent);
    }

    [Fact]
    public void CameraAndScreenHelpersDoTheirJobOnTheirFrames()
    {
        // Only the first two survive a scene load; a plain object is destroyed, and Unity's ==
        // null then reports true.
        var kept = new[] { Make<PreserveMessenger>().gameObject, Make<DestroyOnLoad>().gameObject, new GameObject("Plain") };
        Host.Frame();
        BootToMenu();
        SceneManagerLoad(Content.Maps[0]);
        Host.Frame();
        Assert.True(kept[0] && kept[1] && kept[2] == null);
        var vcam = Object.FindObjectOfType<CinemachineVirtualCamera>();
        Assert.Same(GameObject.FindWithTag("Player").transform, vcam.Follow);
        var noise = vcam.GetComponent<CinemachineBasicMultiChannelPerlin>();
        // After the broadcast the noise amplitude is between 0.3 and 0.8 with frequency 1 at 0.1
        // s, and both are back to 0 by 0.6 s.
        Messenger.Broadcast("exEf");
        Host.Run(0.1f, 0.02f);
        Assert.True(noise.m_AmplitudeGain > 0.3f && noise.m_AmplitudeGain < 0.8f && noise.m_FrequencyGain == 1f);
        Host.Run(0.5f, 0.02f);
        Assert.True(noise.m_AmplitudeGain == 0f && noise.m_FrequencyGain == 0f);

        var shake = Make<CameraShake>();
        shake.CamerShakeAnimator = shake.gameObject.AddComponent<Animator>();
        shake.ShakeCamera();
        Assert.Equal("CameraShakeTrigger", shake.CamerShakeAnimator.triggers.Single());

        var target = new GameObject("Target") { tag = "Finish" };
        // Same height, 5 along +x, so after one frame the looker's forward is Vector3.right.
        target.transform.position = new Vector3(5f, 50f, 0f);
        var look = Make<LookAtTarget>("m_tag", "Finish");
        look.transform.position = new Vector3(0f, 50f, 0f);
        Host.Frame();
        Assert.True(Near(Vector3.right, look.transform.forward));

        var fade = Make<FeadeoutInTime>("m_fadeoutStart", 0.3f);
        var group = fade.GetComponent<CanvasGroup>();
        Host.SetField(fade, "m_canvasGroup", group);
        Host.Frame();
        // After a frame alpha starts at the serialized 0.3; calling fade-out twice then gives an
        // alpha between 0.4 and 0.6 after one second.
        Assert.Equal(0.3f, group.alpha);
        fade.ApplyFadeout();
        fade.ApplyFadeout();
        Host.Run(1f, 0.1f);
        Assert.InRange(group.alpha, 0.4f, 0.6f);
        fade.Show();
        Host.Run(1f, 0.1f);
        // Show brings alpha to 1 within a second; one fade-out from there reaches 0 within 2.2 s.
        Assert.Equal(1f, group.alpha);
        fade.ApplyFadeout();
        Host.Run(2.2f, 0.1f);
        Assert.Equal(0f, group.alpha);

        var timed = Make<DestroyInTime>("m_timeToDestroy", 1f);
        var me = Make<destroyMe>();
        me.deathtimer = 1f;
        Host.Run(0.5f, 0.1f);
        // With a 1 s timer both still exist at 0.5 s and are gone by 1.2 s.
        Assert.True(timed && me);
        Host.Run(0.7f, 0.1f);
        Assert.True(timed == null && me == null);

        var zone = Make<DelegateCollision>();
        // The zone sits high above the map so no scene collider enters it.
        zone.transform.position = new Vector3(0f, 80f, 0f);
        zone.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        Collider entered = null;
        zone.delegateTriggerEnter = c => entered = c;
        var body = new GameObject("Body").AddComponent<BoxCollider>();
        body.transform.position = new Vector3(9f, 80f, 0f);
        Host.Frame();
        Assert.Null(entered);
        // Far apart nothing fires; moving the body into the zone calls the delegate with its
        // collider on the next frame.
        body.transform.position = zone.transform.position;
        Host.Frame();
        Assert.Same(body, entered);

        var indicator = Make<IndicatorShop>();
        var particles = indicator.gameObject.AddComponent<ParticleSystem>();
        var agent = indicator.gameObject.AddComponent<NavMeshAgent>();
        Host.SetField(indicator, "m_particleSystem", particles);
        Host.SetField(indicator, "m_navMeshAgent", agent);
        var player = new GameObject("Walker").transform;
        var shop = new GameObject("Shop").transform;
        shop.position = new Vector3(0f, 0f, 10f);
        indicator.SetTarget(player, shop);
        // SetTarget starts with the particles off and the agent stopped.
        Assert.True(!particles.isPlaying && agent.isStopped);
        RunUntil(() => particles.isPlaying);
        // Once playing, the indicator starts from the player's position and walks toward the shop.
        Assert.True(!agent.isStopped && agent.destination == shop.position && Near(player.position, indicator.transform.position));
        RunUntil(() => !particles.isPlaying);
        // It stops after moving more than 1 toward the shop, then restarts from wherever the
        // player now stands.
        Assert.True(agent.isStopped && indicator.transform.position.z > 1f);
        player.position = new Vector3(4f, 0f, 0f);
        RunUntil(() => particles.isPlaying);
        Assert.True(Near(player.position, indicator.transform.position));
    }

    [Fact]
    public void PoolHandsOutTheLowestFreeInstanceOrANewOne()
    {
        var prefab = Host.Prefab("Shot").AddComponent<APool>();
        var pool = new PoolManager(null);
        pool.SetPool(prefab);
        // Two requests with no free instance create two clones of the prefab.
        APool a = pool.GetPool(), b = pool.GetPool();
        Assert.True(a != b && a.name == "Shot(Clone)");
        b.Reuse();
        a.Reuse();
        // With both reused the lowest one, a, comes back first; once a is in use, b is handed out.
        Assert.Same(a, pool.GetPool());
        a.Use();
        Assert.Same(b, pool.GetPool<APool>());
        pool.SetPool(Host.Prefab("Grenade").AddComponent<APool>());
        Host.Frame();
        // A new prefab destroys the old instances a frame later, and further requests clone the
        // new one.
        Assert.True(a == null && b == null && pool.GetPool().name == "Grenade(Clone)");
    }

    [Fact]
    public void ExtensionMethodsFindLayerDirectAndWait()
    {
        var root = new GameObject("Root").transform;
        var deep = new GameObject("Deep").transform;
        deep.SetParent(new GameObject("Mid") { layer = 3 }.transform);
        deep.parent.SetParent(root);
        deep.position = new Vector3(3f, 4f, 0f);
        // Directions are normalized: (3, 4, 0) from the origin gives (0.6, 0.8, 0); (1, 4, 0) from
        // (3, 4, 0) gives left.
        Assert.True(Near(new Vector3(0.6f, 0.8f, 0f), root.GetDirection(deep)) && Near(Vector3.left, deep.GetDirection(new Vector3(1f, 4f, 0f))));
        Assert.Same(deep, root.FindDeepChild("Deep"));
        Assert.Null(root.FindDeepChild("None"));
        // The argument is a mask, 1 << 8, and every object down the tree, including Mid on layer
        // 3, ends on layer 8.
        root.gameObject.SetLayerRecursively(1 << 8);
        Assert.All(root.GetComponentsInChildren<Transform>(), t => Assert.Equal(8, t.gameObject.layer));
        // A mask gives the layer of its highest set bit: 12 has bits 2 and 3, giving 3; an empty
        // mask gives -1.
        Assert.Equal(new[] { 8, 3, -1 }, new LayerMask[] { 1 << 8, 12, 0 }.Select(m => m.LayermaskToLayer()));

        var mono = Make<DestroyOnLoad>();
        int scaled = 0, real = 0, played = 0;
        mono.WaitSecondsCoroutine(1f, () => scaled++);
        mono.WaitSecondsRealTimeCoroutine(1f, () => real++);
        Time.timeScale = 0f;
        // At time scale 0 only the real-time wait finishes; the scaled one finishes after time
        // resumes.
        Host.Run(1.2f, 0.1f);
        Assert.True(scaled == 0 && real == 1);
        Time.timeScale = 1f;
        Host.Run(1.2f, 0.1f);
        Assert.Equal(1, scaled);

        var source = mono.gameObject.AddComponent<AudioSource>();
        // 44100 samples at 44100 Hz is a one-second clip; after 1.2 s the callback has run once
        // and the clip is cleared.
        var clip = AudioClip.Create("shot", 44100, 1, 44100, false);
        mono.StartCoroutine(source.PlayOneShot(clip, () => played++));
        Assert.True(source.clip == clip && source.isPlaying);
        Host.Run(1.2f, 0.1f);
        Assert.True(played == 1 && source.clip == null);
    }

    [Fact]
    public void GraphicsSamplesInstanceMoveBlitMaskAndAim()
    {
        var cube = Host.Prefab("Cube");
        cube.AddComponent<MeshRenderer>();
        var material = new Material(Shader.Find("Standard"));
        // The sample fills a 10 by 10 by 10 grid, from -5 to 4 on x and z and 0 to 9 on y, with
        // 1000 instances and random colours, so nearly all colours differ.
        Make<SimpleGPUInstancingExample>("Prefab", cube.transform, "InstancedMaterial", material);
        var cubes = Object.FindObjectsOfType<MeshRenderer>();
        var block = new MaterialPropertyBlock();
        var colours = cubes.Select(r => { r.GetPropertyBlock(block); return block.GetColor("_Color"); }).Distinct().Count();
        Assert.True(material.enableInstancing && cubes.Length == 1000 && colours > 990);
        Assert.All(cubes.Select(r => r.transform.position), p => Assert.True(p.x >= -5f && p.x <= 4f && p.z >= -5f && p.z <= 4f && p.y >= 0f && p.y <= 9f));

        // Each target it picks lies in the box around its start, and it reaches one after another.
        var mover = Make<SimpleMoveExample>();
        // The private target is read before and after each of 300 frames to count how many new
        // targets are picked.
        var field = typeof(SimpleMoveExample).GetField("m_target", BindingFlags.Instance | BindingFlags.NonPublic);
        int picked = 0;
        for (int i = 0; i < 300; i++)
        {
            var last = (Vector3)field.GetValue(mover);
            Host.Frame();
            var target = (Vector3)field.GetValue(mover);
            if (target != last) picked++;
            // Targets stay within 3 of the start on x and z and within 1 on y.
            Assert.True(Mathf.Abs(target.x) <= 3f && Mathf.Abs(target.y) <= 1f && Mathf.Abs(target.z) <= 3f);
        }
        Assert.True(picked > 2);

        var post = Make<PostProcessExample>("PostProcessMat", material);
        RenderTexture src = new RenderTexture(8, 8, 0), dest = new RenderTexture(8, 8, 0);
        // OnRenderImage is private, so it is called by reflection; it sets the material's texture
        // to the source and blits into dest.
        typeof(PostProcessExample).GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(post, new object[] { src, dest });
        Assert.True(post.enabled && dest.blitSource == src && material.mainTexture == src);
        // Without a material the component disables itself.
        Assert.False(Make<PostProcessExample>().enabled);

        var mask = Make<SpriteRenderer>();
        mask.sprite = Sprite.Create(new Texture2D(100, 50), new Rect(10f, 10f, 40f, 20f), Vector2.zero, 100f, 0, SpriteMeshType.Tight, new Vector4(2f, 3f, 4f, 5f));
        mask.sharedMaterial = material;
        mask.gameObject.AddComponent<SpriteMaskController>();
        // The rect (10, 10, 40, 20) with border (2, 3, 4, 5) in a 100 by 50 texture gives
        // (10+2)/100 = 0.12, (10+3)/50 = 0.26, (10+40-4)/100 = 0.46 and (10+20-5)/50 = 0.5.
        Assert.Equal(new Vector4(0.12f, 0.26f, 0.46f, 0.5f), material.GetVector("_CustomUVS"));

        var aim = ScriptableObject.CreateInstance<AimBipedModifier>();
        Host.SetField(aim, "m_recoilWeight", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f)));
        var animator = Make<Animator>();
        var ik = animator.gameObject.AddComponent<BipedIK>();
        aim.OnStateEnter(animator, new AnimatorStateInfo(), 0);
        // Only the fraction of normalizedTime counts: 2.25 gives 0.25, halfway up the curve, so
        // weight 0.5; 1.5 gives 0.5, the peak, so weight 1.
        aim.OnStateUpdate(animator, new AnimatorStateInfo { normalizedTime = 2.25f }, 0);
        Assert.Equal(0.5f, ik.solvers.aim.IKPositionWeight, 3);
        aim.OnStateUpdate(animator, new AnimatorStateInfo { normalizedTime = 1.5f }, 0);
        Assert.Equal(1f, ik.solvers.aim.IKPositionWeight, 3);
    }
}
