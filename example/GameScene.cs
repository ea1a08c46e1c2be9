using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's one scene, built in code from placeholder boxes and wired as the Unity scene wires it,
/// and played on the engine stand-in a line of held keys at a time
/// </summary>
public class GameScene
{
    #region Property
    public GameController game;
    public UI3DGameController hud;
    public UIGameController ui;
    public HumanController human;
    public MonsterController monster;
    #endregion

    #region Build
    private static GameObject Box(string _name, Vector3 _position, Vector3 _size, bool _trigger, string _tag = "Untagged")
    {
        var _object = new GameObject(_name) { tag = _tag };
        _object.transform.position = _position;
        var _box = _object.AddComponent<BoxCollider>();
        _box.size = _size;
        _box.isTrigger = _trigger;
        return _object;
    }

    private static Transform Child(string _name, Transform _parent, Vector3 _localPosition)
    {
        var _child = new GameObject(_name).transform;
        _child.SetParent(_parent);
        _child.localPosition = _localPosition;
        return _child;
    }

    private static T Widget<T>(string _name) where T : UIWidget, new()
    {
        return new GameObject(_name).AddComponent<T>();
    }

    private static UIGamePanel Panel(string _name)
    {
        return new UIGamePanel { name = _name, panel = new GameObject(_name).AddComponent<UIPanel>() };
    }

    private static MonsterFist Fist(string _name, Vector3 _position, Vector3 _center, Vector3 _size)
    {
        var _fist = Box(_name, _position, _size, true);
        _fist.GetComponent<Collider>().center = _center;
        return _fist.AddComponent<MonsterFist>();
    }

    public static GameScene Build()
    {
        Engine.Clear();
        var _scene = new GameScene();

        // The game, shaken as a camera, and its HUD: HP bars in their groups, beam power boxes
        var _game = new GameObject("Game");
        _scene.game = _game.AddComponent<GameController>();
        _scene.game.monsterHP = new GameObject("MonsterHP").transform;
        _scene.game.humanHP = new GameObject("HumanHP").transform;
        _scene.hud = _game.AddComponent<UI3DGameController>();
        _scene.hud.monsterHP = Child("MonsterHPBar", _scene.game.monsterHP, Vector3.zero);
        _scene.hud.humanHP = Child("HumanHPBar", _scene.game.humanHP, Vector3.zero);
        _scene.hud.beamPower = Enumerable.Range(0, 5).Select(i => Child("Beam" + i, _scene.game.monsterHP, Vector3.right * i)).ToArray();

        // The UI
        _scene.ui = new GameObject("UI").AddComponent<UIGameController>();
        _scene.ui.panels = new[] { Panel("Common"), Panel("Credit") };
        _scene.ui.blocker = Widget<UIWidget>("blocker");
        _scene.ui.menuTitle = Widget<UIWidget>("title");
        _scene.ui.spaceLabel = Widget<UILabel>("SpaceLabel");
        _scene.ui.gameOverLabel = Widget<UILabel>("ResultLabel");

        // The platform across the aim's range, narrow in z, and the respawn zone under it
        Box("Platform", new Vector3(0, -0.5f, 0), new Vector3(22, 1, 2), false);
        Box("RespawnZone", new Vector3(0, -10, 0), new Vector3(100, 2, 100), true, "Respawn");

        // The human
        var _human = new GameObject("Human") { tag = "Human" };
        var _body = _human.AddComponent<CharacterController>();
        _body.center = new Vector3(0, 0.5f, 0);
        _body.size = new Vector3(0.6f, 1, 0.6f);
        _scene.human = _human.AddComponent<HumanController>();
        _scene.human.mainMesh = Child("HumanMesh", _human.transform, Vector3.zero);
        _scene.human.shootPos = Child("ShootPos", _human.transform, new Vector3(0, 0.5f, 0.5f));

        // The monster behind the arena: its body, the head with the eyes' beams, fists, punches and aim
        Box("MonsterBody", new Vector3(0, 4, 9), new Vector3(30, 10, 2), false, "Monster");
        var _monster = new GameObject("Monster").AddComponent<MonsterController>();
        _scene.monster = _monster;
        _monster.head = new GameObject("Head").transform;
        _monster.head.position = new Vector3(0, 6, 7);
        HitBox[] _eyes = new HitBox[2];
        for(int i = 0; i < 2; i++)
        {
            var _eye = Box(i == 0 ? "EyeLeft" : "EyeRight", Vector3.zero, Vector3.one, true);
            _eye.transform.SetParent(_monster.head);
            _eye.transform.localPosition = new Vector3(i == 0 ? -0.5f : 0.5f, 0, 0);
            _eye.GetComponent<Collider>().center = new Vector3(0, 0, 0.5f);
            _eyes[i] = _eye.AddComponent<HitBox>();
        }
        _monster.leftEye = _eyes[0];
        _monster.rightEye = _eyes[1];
        _monster.eyeLeft = _eyes[0].transform;
        _monster.eyeRight = _eyes[1].transform;
        var _fistBox = new Vector3(1.5f, 1, 1.5f);
        var _punchBox = new Vector3(1, 0.8f, 1);
        _monster.leftFist = Fist("LeftFist", new Vector3(-14, 10, 4), new Vector3(0, 0.6f, 0), _fistBox);
        _monster.rightFist = Fist("RightFist", new Vector3(14, 10, 4), new Vector3(0, 0.6f, 0), _fistBox);
        _monster.leftPunch = Fist("LeftPunch", new Vector3(-14, 0.5f, 4), Vector3.zero, _punchBox);
        _monster.rightPunch = Fist("RightPunch", new Vector3(14, 0.5f, 4), Vector3.zero, _punchBox);
        _monster.aimTarget = new GameObject("AimTarget").transform;
        return _scene;
    }
    #endregion

    #region Play
    /// <summary>
    /// One input line: the keys held (KeyCode names), for one frame or, with "*N", for N frames
    /// </summary>
    public void Play(string _line)
    {
        var _words = _line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        var _count = _words.Where(w => w.StartsWith("*")).Select(w => int.Parse(w.Substring(1))).DefaultIfEmpty(1).Last();
        var _keys = _words.Where(w => !w.StartsWith("*")).Select(Enum.Parse<KeyCode>).ToArray();
        for(int i = 0; i < _count && !Engine.quit; i++) { Engine.Step(_keys); }
    }

    private static string Show(Vector3 _v)
    {
        return string.Format("{0:0.0},{1:0.0},{2:0.0}", _v.x, _v.y, _v.z);
    }

    private static string Text(UILabel _label)
    {
        return "\"" + (_label.gameObject.activeSelf ? _label.text : "") + "\"";
    }

    /// <summary>
    /// What the screen would show, as key=value fields
    /// </summary>
    public string Status()
    {
        var _shown = ui.panels.Select(p => p.panel.gameObject).Concat(new[] { ui.blocker.gameObject, ui.menuTitle.gameObject });
        return string.Format("state={0} humanHP={1:0.00} monsterHP={2:0.00} beam={3} human={4} aim={5:0.0} cam={6} bars={7:0.0},{8:0.0} ui={9} space={10} result={11}",
            game.curState, hud.humanHP.localScale.x, hud.monsterHP.localScale.x, hud.beamPower.Count(b => b.gameObject.activeSelf),
            Show(human.transform.position), monster.aimTarget.position.x, Show(game.transform.position),
            game.monsterHP.position.y, game.humanHP.position.y, string.Join("+", _shown.Where(o => o.activeSelf).Select(o => o.name)),
            Text(ui.spaceLabel), Text(ui.gameOverLabel));
    }
    #endregion
}
