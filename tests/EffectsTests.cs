/*
 * Tests gameplay effects and small helper behaviours: block hits, object pools, coin and splash
 * effects, the HSL colour type, singletons, flashes and timed destruction, and the start show
 * timeline. Tests that need the game world use Load; the rest build bare GameObjects with Add and
 * drive them through Scene.Frames, SendMessage or direct calls. Several tests step time in two
 * chunks and check the state both while an effect runs and after it ends.
 */
using System.Linq;
using TapticPlugin;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using VELLETO;
using Xunit;

public class EffectsTests : GameTest
{
    /// <summary>
    /// The null-conditional passes null to SetParent when no parent is given, which leaves the new
    /// object at the root.
    /// </summary>
    static T Add<T>(GameObject parent = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.SetParent(parent?.transform);
        return go.AddComponent<T>();
    }

    [Fact]
    public void BlockHitScoresDespawnsPunchesVibratesAndBoosts()
    {
        Scene scene = Load();
        FloatValue boost = scene.Asset<FloatValue>("playerAddSpeedValue");
        boost.prop.Value = 1f;
        scene.Asset<FloatValue>("playerSpeedValue").prop.Value = 30f;
        scene.Asset<BoolValue>("blockShowBool").prop.Value = true;
        scene.Asset<ColorValue>("mainColorValue").prop.Value = new Color(0, 1, 0);
        Scene.Frames(0.1f);
        Assert.Equal(0, scene.Int("scoreValue").prop.Value);
        // Before any hit, the block is shown with its tint alpha at 0.1.
        Assert.Equal(0.1f, scene.block.blockMat.GetColor(Shader.PropertyToID("_TintColor")).a);

        // Moving the block onto the ball causes a hit within the next frames: 10 points, one hit
        // counted, and the block hidden and inactive.
        scene.block.transform.position = scene.ball.transform.position;
        Scene.Frames(0.1f);
        Assert.Equal((10, 1, false, false), (scene.Int("scoreValue").prop.Value, scene.Int("blockHitNumValue").prop.Value,
            scene.Asset<BoolValue>("blockShowBool").prop.Value, scene.block.gameObject.activeSelf));
        // The hit produces exactly one medium haptic impact and punches the ball's scale.
        Assert.Equal(ImpactFeedback.Midium, TapticManager.Impacts.Single());
        Assert.NotEqual(Vector3.one, scene.ball.transform.localScale);
        // The boost rises from the 1 set above to 2 while active; after the further half second it
        // is back to 1 and the ball scale is back to one.
        Scene.Frames(0.2f);
        Assert.Equal(2f, boost.prop.Value);
        Scene.Frames(0.5f);
        Assert.Equal((1f, Vector3.one), (boost.prop.Value, scene.ball.transform.localScale));
    }

    [Fact]
    public void PoolsReuseFreeObjectsGrowToTheirMaxAndPlayEffects()
    {
        var prefab = new GameObject("Prefab");
        prefab.SetActive(false);
        // The test shows this pool hands out two distinct objects and then null, so the third
        // argument caps it at 2.
        var pool = new VELLETO.ObjectPool(prefab, 1, 2);
        GameObject first = pool.GetObject(), second = pool.GetObject();
        Assert.Null(pool.GetObject());
        // Despawning returns the object, and the next GetObject reuses that same instance instead
        // of making a new one.
        first.Despawn();
        Assert.Same(first, pool.GetObject());
        Assert.NotSame(first, second);

        var pooling = new GameObject("Pooling");
        pooling.SetActive(false);
        var effect = Add<ParticleSystem>().gameObject;
        var sound = Add<AudioSource>().gameObject;
        pooling.AddComponent<ObjectPooling>().objectsToPool = new[]
        {
            new ObjectPoolClass { prefab = effect, numberToPreSpawnAtStart = 1 },
            new ObjectPoolClass { prefab = sound, numberToPreSpawnAtStart = 0 },
        };
        // Activating the pooling object builds its pools, so PlayEffect and PlaySound can find
        // pooled copies of both prefabs.
        pooling.SetActive(true);
        effect.PlayEffect(5);
        sound.PlaySound();
        // The predicates exclude the prefabs themselves, proving that a pooled copy emitted the 5
        // particles and is playing the sound.
        Assert.Contains(Object.FindObjectsOfType(typeof(ParticleSystem)).Cast<ParticleSystem>(), p => p.gameObject != effect && p.emitted == 5);
        Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>(), a => a.gameObject != sound && a.isPlaying);
    }

    [Fact]
    public void CoinsJumpAwayAndSplashWhereTheyLand()
    {
        var holder = new GameObject("Effects");
        FlyEffect coin = Add<FlyEffect>();
        AnimEffect splash = Add<AnimEffect>();
        coin.gameObject.SetActive(false);
        splash.gameObject.SetActive(false);
        var coins = new ObjectPooler<FlyEffect>(coin, holder.transform);
        var splashes = new ObjectPooler<AnimEffect>(splash, holder.transform);

        // The same flight runs unrotated and turned half way about Y, which moves the landing to
        // the opposite side.
        foreach (Quaternion rotation in new[] { Quaternion.identity, Quaternion.Euler(0, 180, 0) })
        {
            FlyEffect flying = coins.Rent();
            flying.Init(coins, Vector3.zero, rotation, splashes);
            // 1.1 s of frames lets the coin finish its flight; it is then inactive and a splash
            // exists where it landed.
            Scene.Frames(1.1f);
            Assert.False(flying.gameObject.activeSelf);
            AnimEffect landed = (AnimEffect)Object.FindObjectOfType(typeof(AnimEffect));
            float x = landed.transform.position.x;
            // The unrotated coin lands between x -15 and -5, the turned one between 5 and 15; the
            // splash sits at the coin's x at height 0.5.
            Assert.True(rotation == Quaternion.identity ? x <= -5 && x >= -15 : x >= 5 && x <= 15);
            Assert.Equal((x, 0.5f), (flying.transform.position.x, landed.transform.position.y));
            // OnEnd is sent twice. The final pair of Rent calls still returns two different
            // splashes, so the double return did not let one splash be handed out twice.
            landed.SendMessage("OnEnd");
            landed.SendMessage("OnEnd");
        }
        Assert.NotSame(splashes.Rent(), splashes.Rent());
    }

    [Fact]
    public void ColoursConvertToHueSaturationLightnessAndBack()
    {
        // Pure red gives hue 0, saturation 1 and lightness 0.5; hue runs from 0 to 1, so 1/3 below
        // is green.
        TUNNELColor red = new Color(1, 0, 0);
        Assert.Equal((0f, 1f, 0.5f, 1f), (red.h, red.s, red.l, red.a));
        Color green = new TUNNELColor(1 / 3f, 1, 0.5f);
        Assert.Equal((0f, 1f, 0f), (green.r, green.g, green.b));
        // Gray has zero saturation and keeps its channels and alpha 0.2 through the conversion.
        Color gray = new TUNNELColor(new Color(0.5f, 0.5f, 0.5f, 0.2f));
        Assert.Equal((0.5f, 0.5f, 0.2f), (gray.r, gray.b, gray.a));
        // A round trip of a saturated colour matches to four decimals, which Round allows for
        // float error.
        Color back = new TUNNELColor(new Color(0.2f, 0.4f, 0.9f));
        Assert.Equal((0.2f, 0.4f, 0.9f), (Round(back.r), Round(back.g), Round(back.b)));
    }

    static float Round(float f) => (float)System.Math.Round(f, 4);

    class Probe : Singleton<Probe>
    {
    }

    [Fact]
    public void SmallBehaviours()
    {
        // Instance returns the same object each time, and null once its GameObject is destroyed.
        Probe probe = Probe.Instance;
        Assert.Same(probe, Probe.Instance);
        Object.Destroy(probe.gameObject);
        Assert.Null(Probe.Instance);

        var text = Add<Text>();
        text.gameObject.AddComponent<UIHelper>().ActivateText(false);
        Assert.False(text.gameObject.activeSelf);

        var sprite = Add<SpriteRenderer>();
        var flash = sprite.gameObject.AddComponent<EnemyFlash>();
        var block = new MaterialPropertyBlock();
        // HitFlash sets _FlashAmount to 1 on the renderer's property block; 0.06 s later it is
        // back to 0.
        flash.HitFlash();
        sprite.GetPropertyBlock(block);
        Assert.Equal(1f, block.GetFloat(Shader.PropertyToID("_FlashAmount")));
        Scene.Frames(0.06f);
        sprite.GetPropertyBlock(block);
        Assert.Equal(0f, block.GetFloat(Shader.PropertyToID("_FlashAmount")));

        var timed = Add<DestroyAfterTime>();
        timed.waitTime = 0.5f;
        // faded sits under the text's GameObject, so the FadeCompleted broadcast from the text
        // reaches it and destroys it.
        var faded = Add<DestroyOnFadeCompletion>(text.gameObject);
        var target = new GameObject("Target");
        // A trigger entry on the Destroyer destroys the other collider's GameObject, which is
        // checked below as target == null.
        Add<Destroyer>().SendMessage("OnTriggerEnter", Add<Collider>(target));
        text.BroadcastMessage("FadeCompleted");
        var hider = Add<DesactivateIf>();
        hider.activate = true;
        var upright = Add<DontRotate>();
        upright.transform.rotation = Quaternion.Euler(0, 0, 90);
        var closer = Add<AnimEndClose>();
        closer.OnEnd();
        Scene.Frames(0.3f);
        // At 0.3 s the hider and closer are inactive but the 0.5 s timer has not fired; the next
        // 0.3 s passes that mark and the timed object is gone.
        Assert.Equal((false, true, false), (hider.gameObject.activeSelf, timed != null, closer.gameObject.activeSelf));
        Assert.Equal((true, true), (faded == null, target == null));
        Assert.True(upright.transform.rotation == Quaternion.identity);
        Scene.Frames(0.3f);
        Assert.True(timed == null);
    }

    [Fact]
    public void StartShowPlaysEachShowItIsGiven()
    {
        Scene scene = Load();
        var show = scene.Make<StartShow>("Show");
        show.gameObject.SetActive(true);
        Scene.Frames(0.1f);
        var asset = ScriptableObject.CreateInstance<PlayableAsset>();
        // isShow is set before the asset arrives; when it does, the director plays it and isShow
        // is cleared to false.
        show.showStream.isShow.Value = true;
        show.showStream.prop.Value = asset;
        Assert.Equal((asset, PlayState.Playing, false), (show.director.playableAsset, show.director.state, show.showStream.isShow.Value));
    }
}
