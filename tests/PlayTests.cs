using System.Collections;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a part of the game, played through the start's scene with keys held, as a player would
/// </summary>
public class PlayTests
{
    #region Helper
    internal static GameScene InGame()
    {
        var _scene = GameScene.Build();
        foreach(var _line in new[] { "", "Space", "", "Space", "" }) { _scene.Play(_line); }
        return _scene;
    }

    internal static void Shoot(GameScene _scene, int _times)
    {
        for(int i = 0; i < _times; i++) { _scene.Play("DownArrow"); _scene.Play("*10"); }
    }
    #endregion

    [Fact]
    public void ScreensFlow()
    {
        var _scene = GameScene.Build();
        _scene.Play("");
        Assert.Contains("state=Credit", _scene.Status());
        Assert.Contains("ui=Common+Credit+blocker space=\"Press SPACE to continue\"", _scene.Status());
        _scene.Play("Space");
        Assert.Contains("ui=Common+blocker+title space=\"Press SPACE to confirm\"", _scene.Status());
        _scene.Play("");
        _scene.Play("Space");
        Assert.Contains("ui=Common+title space=\"\"", _scene.Status());
        _scene.Play("*25");
        Assert.Contains("state=Game", _scene.Status());
        Assert.Contains("ui=Common space=\"\" result=\"\"", _scene.Status());
        Assert.True(AudioController.IsPlaying("GameOn"));

        Shoot(_scene, 30);
        _scene.Play("*30");
        Assert.Contains("state=Over", _scene.Status());
        Assert.Contains("ui=Common+blocker space=\"Press SPACE for the menu, R to play again\" result=\"Human Wins!\"", _scene.Status());
        Assert.True(AudioController.IsPlaying("GameIsHuman"));
        _scene.Play("Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void HumanRunsJumpsShoots()
    {
        var _scene = InGame();
        _scene.Play("RightArrow *10");
        Assert.Equal(2, _scene.human.transform.position.x, 2);
        _scene.Play("UpArrow *10");
        Assert.True(_scene.human.transform.position.y > 1);
        _scene.Play("*50");
        Assert.Equal(0, _scene.human.transform.position.y, 2);
        _scene.Play("DownArrow");
        Assert.True(AudioController.IsPlaying("Gun_Shoot"));
        _scene.Play("*20");
        Assert.Contains("monsterHP=0.97", _scene.Status());
    }

    [Fact]
    public void HumanPushedOutFallsAndRespawnsBlinking()
    {
        var _scene = InGame();
        _scene.Play("S");
        _scene.Play("*30");
        Assert.True(_scene.human.transform.position.y < -1);
        _scene.Play("*30");
        Assert.Equal(4, _scene.human.HP);
        Assert.Contains("human=0.0,0.0,0.0", _scene.Status());
        _scene.Play("*20");
        Assert.False(_scene.human.mainMesh.gameObject.activeSelf);
        _scene.Play("*150");
        Assert.True(_scene.human.mainMesh.gameObject.activeSelf);
    }

    [Fact]
    public void MonsterAimsAndHeadTurns()
    {
        var _scene = InGame();
        _scene.Play("D *20");
        Assert.Contains("aim=4.0", _scene.Status());
        Assert.True((_scene.monster.head.rotation * Vector3.forward).x > 0.3f);
        _scene.Play("A *10");
        Assert.Contains("aim=2.0", _scene.Status());
    }

    [Fact]
    public void FistSlamsAndPunchPushes()
    {
        var _scene = InGame();
        var _rest = _scene.monster.rightFist.transform.position;
        _scene.Play("W");
        _scene.Play("*15");
        Assert.Contains("humanHP=0.80", _scene.Status());
        Assert.Contains("beam=1", _scene.Status());
        Assert.NotEqual(Vector3.zero, _scene.game.transform.position);
        _scene.Play("*60");
        Assert.Equal(_rest, _scene.monster.rightFist.transform.position);
        Assert.Equal(Vector3.zero, _scene.game.transform.position);

        _scene.Play("S");
        _scene.Play("*30");
        Assert.True(_scene.human.transform.position.z < -2);
    }

    [Fact]
    public void FullBeamHurtsTheHuman()
    {
        var _scene = InGame();
        _scene.Play("*260");
        Assert.Contains("beam=5", _scene.Status());
        _scene.Play("Space");
        Assert.Contains("beam=0", _scene.Status());
        Assert.True(AudioController.IsPlaying("Mech_Beam"));
        _scene.Play("*10");
        Assert.True(_scene.human.HP < 5);
        Assert.True(_scene.monster.eyeLeft.localScale.x > 1.5f);
        _scene.Play("*150");
        Assert.False(AudioController.IsPlaying("Mech_Beam"));
        Assert.Contains("result=\"Monster Wins!\"", _scene.Status());
    }

    [Fact]
    public void BulletsKillTheMonster()
    {
        var _scene = InGame();
        Shoot(_scene, 29);
        _scene.Play("*10");
        Assert.Contains("monsterHP=0.03", _scene.Status());
        Assert.Null(Object.FindObjectOfType<BulletController>());
        Shoot(_scene, 1);
        _scene.Play("*5");
        Assert.True(_scene.monster.isDead);
        Assert.Contains("state=Game", _scene.Status());
        _scene.Play("*25");
        Assert.Contains("state=Over", _scene.Status());
    }

    [Fact]
    public void HudBarsSlideAndShowHPAndBeam()
    {
        var _scene = GameScene.Build();
        _scene.Play("");
        Assert.Contains("bars=5.0,-5.0", _scene.Status());
        foreach(var _line in new[] { "Space", "", "Space", "*25", "W", "*100" }) { _scene.Play(_line); }
        Assert.Contains("humanHP=0.80 monsterHP=1.00 beam=3", _scene.Status());
        Assert.Contains("bars=0.0,0.0", _scene.Status());
        _scene.human.HP = 0;
        _scene.Play("*80");
        Assert.Contains("bars=5.0,-5.0", _scene.Status());
    }

    [Fact]
    public void AnimationsByName()
    {
        GameScene.Build();
        var _object = new GameObject("Animated");
        var _animation = _object.AddComponent<Animation>();
        _animation.AddClip(new AnimationClip { name = "idle_clip", length = 2 }, "idle_clip");
        _animation.AddClip(new AnimationClip { name = "run", length = 1 }, "run");
        var _manager = _object.AddComponent<Animanager>();
        _manager.anims = new[]
        {
            new Anim { name = "idle", clip = _animation.GetClip("idle_clip"), speed = 2, wrapMode = WrapMode.Loop },
            new Anim { name = "run", speed = 0.5f }
        };
        Engine.Step();
        Assert.True(_animation.IsPlaying("idle_clip"));
        Assert.Equal(WrapMode.Loop, _animation["idle_clip"].wrapMode);
        Assert.Equal(2, _manager.Play("run"));
        Assert.True(_animation.IsPlaying("run"));
        Assert.Equal(1, _manager.CrossFade("idle"));
        Assert.Equal("idle_clip", _manager.GetReal("idle"));
        Assert.Equal(0.5f, _manager.Get("run").speed);
    }

    [Fact]
    public void Helpers()
    {
        GameScene.Build();
        var _t = new GameObject("T").transform;
        _t.reposX(1); _t.reposY(2); _t.reposZ(3);
        _t.rescaleX(4); _t.rescaleY(5); _t.rescaleZ(6);
        Assert.Equal(new Vector3(1, 2, 3), _t.position);
        Assert.Equal(new Vector3(4, 5, 6), _t.localScale);
        var _widget = _t.gameObject.AddComponent<UIWidget>();
        _widget.setColorR(0.1f); _widget.setColorA(0.4f);
        Assert.Equal(0.1f, _widget.color.r);
        Assert.Equal(0.4f, _widget.alpha);
        var _material = new Material();
        _material.setColorG(0.2f); _material.setTintColorB(0.3f);
        Assert.Equal(0.2f, _material.GetColor("_Color").g);
        Assert.Equal(0.3f, _material.GetColor("_TintColor").b);
        Assert.Equal(new Vector3(1, 0, 3), new Vector3(1, 2, 3).yZeroed());
        Assert.Equal(157, 1.567f.Int100());
        Assert.True("apple".IsVowel());
        Hashtable _hash = Instant.Hash(LeanTweenType.easeInQuad, 1, "Done", _t.gameObject);
        Assert.Equal(LeanTweenType.easeInQuad, _hash["ease"]);
        Assert.Equal(1f, _hash["delay"]);
        Assert.Equal("Done", _hash["onComplete"]);
        Assert.Same(_t.gameObject, _hash["onCompleteTarget"]);
    }
}
