/*
 * Runs the top-level flow through Credit, Menu, Game and Over. Update reads Space, R and Escape
 * and assigns curState, and the curState setter does the work on entering each state: it switches
 * UI panels, labels, music and the HP bars. Init resets both fighter singletons and the 3D bars,
 * and it runs again before any replay from Over. The monster and human controllers end a round by
 * setting curState to Over themselves, and the setter then reads their isDead flags to pick the
 * result.
 */
using UnityEngine;

public class GameController : Singleton<GameController>
{
    #region SubClass
    public enum State
    {
        Credit,
        Menu,
        Menu2,
        Game,
        Over
    }
    #endregion

    #region Property
    private State _curState;

    public int initMonsterHP = 30;
    public int initHumanHP = 5;
    public Transform monsterHP, humanHP;
    private float monsterHpY, humanHpY;
    #endregion

    #region Main Methods
    private UI3DGameController ui3dGame { get { return Singleton<UI3DGameController>.Instance; } }
    private UIGameController uiGame { get { return Singleton<UIGameController>.Instance; } }

    public State curState
    {
        get { return _curState; }
        set
        {
            // Entry actions run only on a real change, so assigning the current state again does
            // nothing.
            if (_curState != value)
            {
                _curState = value;

                switch(_curState)
                {
                case State.Credit:
                    // Credit snaps the bars off screen without a tween, while Over slides them
                    // away.
                    HideHP(false);

                    uiGame.BlockerOnOff(true);
                    uiGame.ShowMenuTitle(false, false);
                    uiGame.SetPanelActive("Common", true);
                    uiGame.SetPanelActive("Credit", true);
                    uiGame.Label_PressSpaceTo("continue");
                    break;

                case State.Menu:
                    AudioController.StopMusic();

                    uiGame.BlockerOnOff(true);
                    uiGame.ShowMenuTitle(true, true);
                    uiGame.SetPanelActive("Credit", false);
                    uiGame.Label_PressSpaceTo("confirm");
                    break;

                case State.Game:
                    ShowHP();

                    uiGame.ShowMenuTitle(false, true);
                    uiGame.BlockerOnOff(false);
                    uiGame.Label_PressSpaceTo(null);

                    AudioController.PlayMusic("GameOn");
                    break;

                case State.Over:
                    HideHP(true);

                    uiGame.BlockerOnOff(true);
                    uiGame.SpaceLabel_GameOver();

                    // Read while Over is being assigned, which happens inside a fighter's death
                    // coroutine. So a dead monster still reports isDead here, before its own
                    // Update sets it back to Idle.
                    var _monsterDead = Singleton<MonsterController>.Instance.isDead;
                    var _humanDead = Singleton<HumanController>.Instance.isDead;
                    uiGame.SetGameOverLabel(_monsterDead, _humanDead);

                    // When both fighters are dead, the draw theme plays. When neither is dead, no
                    // music is started.
                    if(_monsterDead && _humanDead) { AudioController.PlayMusic("GameDraw"); }
                    else if(_monsterDead && !_humanDead) { AudioController.PlayMusic("GameIsHuman"); }
                    else if(!_monsterDead && _humanDead) { AudioController.PlayMusic("GameIsMonster"); }
                    break;
                }
            }
        }
    }

    public void Impact(float _value, float _time = 0.2f)
    {
        // Shakes this object by _value on each axis for _time seconds.
        iTween.ShakePosition(this.cachedGameObject, Vector3.one * _value, _time);
    }

    private void Init()
    {
        Singleton<MonsterController>.Instance.Init();
        Singleton<HumanController>.Instance.Init();

        ui3dGame.UpdateMonsterHP(1);
        ui3dGame.UpdateHumanHP(1);
        // Bars start full (ratio 1) and the beam gauge starts empty.
        ui3dGame.UpdateBeamPower(0);
    }

    private void ShowHP()
    {
        // Slides both bars to Y 0 over half a second.
        LeanTween.moveY(monsterHP.gameObject, 0, 0.5f)
            .setEase(LeanTweenType.easeOutQuad);
        LeanTween.moveY(humanHP.gameObject, 0, 0.5f)
            .setEase(LeanTweenType.easeOutQuad);
    }

    private void HideHP(bool _tween)
    {
        if(_tween)
        {
            LeanTween.moveY(monsterHP.gameObject, 5, 0.5f)
                .setEase(LeanTweenType.easeInQuad);
            LeanTween.moveY(humanHP.gameObject, -5, 0.5f)
                .setEase(LeanTweenType.easeInQuad);
        }
        else
        {
            Helper.reposY(monsterHP, 5);
            Helper.reposY(humanHP, -5);
        }
    }
    #endregion

    #region MonoBehaviour
    protected void Awake()
    {
        Init();

        monsterHpY = monsterHP.position.y;
        humanHpY = humanHP.position.y;
    }

    protected void Start()
    {
        // _curState defaults to Credit, so it is first set to Over. That makes the Credit
        // assignment count as a change and run its entry actions.
        _curState = State.Over;
        curState = State.Credit;
    }

    protected void Update()
    {
        switch(curState)
        {
        case State.Credit:
            if(Input.GetKeyDown(KeyCode.Space))
            {
                curState = State.Menu;
            }
            break;

        case State.Menu:
            if(Input.GetKeyDown(KeyCode.Space))
            {
                curState = State.Game;
            }
            break;

        case State.Over:
            if(Input.GetKeyDown(KeyCode.Space))
            {
                // Space from Over resets both fighters and returns to the menu. R resets them and
                // starts a new round at once.
                Init();
                curState = State.Menu;
                uiGame.HideGameOverLabel();
            }

            if(Input.GetKeyDown(KeyCode.R))
            {
                Init();
                curState = State.Game;
                uiGame.HideGameOverLabel();
            }
            break;
        }

        // Escape quits from any state.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
    #endregion
}
