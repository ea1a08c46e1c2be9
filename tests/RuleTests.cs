using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the play rests on
/// </summary>
public class RuleTests
{
    [Fact]
    public void Human_OnlyInGame_JumpsFromGroundOnly_ShootsOnceEach02s()
    {
        var _scene = GameScene.Build();
        _scene.Play("");
        _scene.Play("RightArrow DownArrow *10");
        Assert.Contains("human=0.0,0.0,0.0", _scene.Status());
        Assert.Null(Object.FindObjectOfType<BulletController>());
        foreach(var _line in new[] { "Space", "", "Space", "", "UpArrow *20", "*7", "UpArrow", "*10" }) { _scene.Play(_line); }
        Assert.Equal(0, _scene.human.transform.position.y, 2);

        _scene.Play("DownArrow");
        _scene.Play("*4");
        _scene.Play("DownArrow");
        _scene.Play("*20");
        Assert.Contains("monsterHP=0.97", _scene.Status());
    }

    [Fact]
    public void Human_InvincibleWhileBlinking_ThenHurtAgain()
    {
        var _scene = PlayTests.InGame();
        _scene.Play("S");
        _scene.Play("*60");
        _scene.Play("W");
        _scene.Play("*15");
        Assert.Equal(4, _scene.human.HP);
        _scene.Play("*150");
        _scene.Play("W");
        _scene.Play("*15");
        Assert.Equal(3, _scene.human.HP);
    }

    [Fact]
    public void Over_OneSecondAfterDeath_SpaceAndRBothReset()
    {
        var _scene = PlayTests.InGame();
        foreach(var _line in new[] { "RightArrow *10", "DownArrow", "*15" }) { _scene.Play(_line); }
        _scene.human.HP = 0;
        _scene.Play("*45");
        Assert.Contains("state=Game", _scene.Status());
        _scene.Play("*10");
        Assert.Contains("result=\"Monster Wins!\"", _scene.Status());
        Assert.True(AudioController.IsPlaying("GameIsMonster"));

        _scene.Play("R");
        Assert.Contains("state=Game humanHP=1.00 monsterHP=1.00 beam=0 human=0.0,0.0,0.0", _scene.Status());
        Assert.Contains("result=\"\"", _scene.Status());
        foreach(var _line in new[] { "RightArrow *10", "DownArrow", "*15" }) { _scene.Play(_line); }
        _scene.human.HP = 0;
        _scene.Play("*55");
        _scene.Play("Space");
        Assert.Contains("state=Menu humanHP=1.00 monsterHP=1.00 beam=0 human=0.0,0.0,0.0", _scene.Status());
        Assert.Contains("result=\"\"", _scene.Status());
        Assert.False(AudioController.IsPlaying("GameIsMonster"));
    }

    [Fact]
    public void Over_DrawWhenBothDie()
    {
        var _scene = PlayTests.InGame();
        PlayTests.Shoot(_scene, 29);
        _scene.Play("DownArrow");
        _scene.human.HP = 0;
        _scene.Play("*40");
        Assert.Contains("result=\"Draw!\"", _scene.Status());
        Assert.True(AudioController.IsPlaying("GameDraw"));
    }

    [Fact]
    public void Aim_HiddenOutsideGame_Clamped_BeamRefusedBelowFull_SlowerAndHarmlessAway()
    {
        var _scene = GameScene.Build();
        _scene.Play("");
        Assert.False(_scene.monster.aimTarget.gameObject.activeSelf);
        foreach(var _line in new[] { "Space", "", "Space", "", "D *100", "Space" }) { _scene.Play(_line); }
        Assert.Contains("beam=2 human=0.0,0.0,0.0 aim=10.0", _scene.Status());
        Assert.False(AudioController.IsPlaying("Mech_Beam"));

        _scene.Play("*160");
        _scene.Play("Space");
        _scene.Play("A *10");
        Assert.True(AudioController.IsPlaying("Mech_Beam"));
        Assert.Contains("aim=9.0", _scene.Status());
        _scene.Play("*100");
        Assert.Equal(5, _scene.human.HP);
    }

    [Fact]
    public void Fist_OfTheAimsSide()
    {
        var _scene = PlayTests.InGame();
        var _rightRest = _scene.monster.rightFist.transform.position;
        _scene.Play("A *20");
        _scene.Play("W");
        _scene.Play("*10");
        Assert.Equal(-4, _scene.monster.leftFist.transform.position.x, 2);
        Assert.Equal(_rightRest, _scene.monster.rightFist.transform.position);
    }

    [Fact]
    public void Animanager_UnknownId()
    {
        GameScene.Build();
        var _object = new GameObject("Animated");
        _object.AddComponent<Animation>().AddClip(new AnimationClip { name = "idle", length = 1 }, "idle");
        var _manager = _object.AddComponent<Animanager>();
        _manager.anims = new[] { new Anim { name = "walk", speed = 1 }, new Anim { name = "idle", speed = 2 } };
        Engine.Step();
        Assert.Equal(2, _object.GetComponent<Animation>()["idle"].speed);
        Assert.Null(_manager.Get("jump"));
        Assert.Null(_manager.GetReal("jump"));
        Assert.Equal(0, _manager.Play("jump"));
    }

    [Fact]
    public void InstantHash_Branches()
    {
        Assert.Equal(LeanTweenType.pingPong, Instant.Hash(LeanTweenType.pingPong)["loopType"]);
        Assert.False(Instant.Hash(LeanTweenType.pingPong).ContainsKey("ease"));
        Assert.Empty(Instant.Hash(0f));
        Assert.Equal(new[] { "delay" }, Instant.Hash(0.5f, "", null).Keys.Cast<string>());
    }

    [Fact]
    public void Helper_Computations()
    {
        Assert.True(Vector3.zero.PosInRange(Vector3.right, 1.5f));
        Assert.False(Vector3.zero.PosInRange(Vector3.right, 1));
        Assert.True("Egg".IsVowel());
        Assert.False("tree".IsVowel());
        Assert.Equal(12, 1.234f.ToInt(10));
        Assert.Equal(123, 1.234f.ToInt());
    }
}
