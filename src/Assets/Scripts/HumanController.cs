/*
 * Drives the human fighter. In the Game state, Update moves it with a character controller from
 * the arrow keys, jumps with a tween and fires bullets on a short cooldown. Every HP change goes
 * through the HP setter, which ignores changes while invincible, updates the 3D bar and switches
 * to Dead at zero. PushOut slides it back until a Respawn-tagged trigger costs one HP, returns it
 * to the start and starts a blinking invincibility coroutine. Dead waits one second and then ends
 * the round through GameController.
 */
using UnityEngine;
using System.Collections;

public class HumanController : Singleton<HumanController>
{
    #region SubClass
    public enum State
    {
        Idle,
        PushOut,
        Dead
    }
    #endregion

    #region Property
    private bool	_isInvi;
    private int     _HP;
    private State   _curState;

    private bool	isInvi
    {
        get { return _isInvi; }
        set
        {
            if(_isInvi != value)
            {
                _isInvi = value;
                // The coroutine is started and stopped by its string name, so clearing
                // invincibility early, as Init does, halts a running blink.
                if(_isInvi) { StartCoroutine("Invi_c"); }
                else { StopCoroutine("Invi_c"); }
            }
        }
    }

    public Transform mainMesh;
    private float shootTimer;
    private bool isJumping;
    #endregion

    #region Editor
    public float moveSpeed = 10;
    public float jumpHeight = 2;
    public float gravity = 20;

    public Transform shootPos;

    public KeyCode
        upKey = KeyCode.UpArrow,
        downKey = KeyCode.DownArrow,
        leftKey = KeyCode.LeftArrow,
        rightKey = KeyCode.RightArrow;

    public float
        inviTime = 3,
        inviBlinkRate = 0.5f;
    #endregion

    #region Main Methods
    private GameController mainGame { get { return Singleton<GameController>.Instance; } }
    private UI3DGameController ui3dgame { get { return Singleton<UI3DGameController>.Instance; } }

    private int initHP { get { return mainGame.initHumanHP; } }

    public int HP
    {
        get { return _HP; }
        // While invincible, every HP change is dropped, heals included. This is why Init clears
        // invincibility before resetting HP.
        set
        {
            // Skip all if isInvi
            if(isInvi) { return; }

            // Set HP only between 0 ~ ...
            value = Mathf.Max(value, 0);

            // If value not changed, skip
            if(_HP == value) { return; }

            _HP = value;
            // Bar width is the remaining fraction: 3 of 5 HP gives 0.6.
            ui3dgame.UpdateHumanHP(_HP / (float)initHP);

            if(_HP <= 0) { curState = State.Dead; }
        }
    }

    public bool isDead { get { return curState == State.Dead; } }

    private State curState
    {
        get { return _curState; }
        set
        {
            if(_curState != value)
            {
                _curState = value;

                switch(_curState)
                {
                case State.Idle:
                    shootTimer = 0;
                    break;

                case State.PushOut:
                    // Only Z is tweened, to -3. Gravity keeps acting in Update, and the state
                    // stays PushOut until Respawn.
                    LeanTween.moveZ(cachedGameObject, -3, 0.2f);
                    break;

                case State.Dead:
                    StartCoroutine("State_" + _curState);
                    break;
                }
            }
        }
    }

    public void Init()
    {
        // Order matters here. Invincibility is cleared before HP is reset, and SetActive(true)
        // undoes any hidden blink frame.
        isInvi = false;
        mainMesh.gameObject.SetActive(true);
        HP = initHP;
        curState = State.Idle;
        cachedTransform.position = Vector3.zero;
        shootTimer = 0;
    }

    public void PushOut()
    {
        if(curState == State.Dead || isInvi) { return; }
        curState = State.PushOut;
    }

    private void Jump()
    {
        isJumping = true;
        // While isJumping is set, State_Idle applies no gravity, so nothing fights the tween to Y
        // jumpHeight. StopJump lets the human fall again.
        LeanTween.moveY(cachedGameObject, jumpHeight, 0.5f)
            .setEase(LeanTweenType.easeOutQuart)
            .setOnComplete(StopJump);
    }

    private void StopJump()
    {
        isJumping = false;
    }

    private void Shoot()
    {
        BulletController.Spawn(shootPos.position, 0);
        AudioController.Play("Gun_Shoot");
        shootTimer = 0.2f;
    }

    private void Respawn()
    {
        // HP drops before invincibility starts, so each respawn costs a life. When this reaches 0,
        // the setter has already chosen Dead, so Idle is set only for a living human.
        HP--;
        cachedTransform.position = new Vector3(0, 0.1f, 0);
        if(HP > 0) { curState = State.Idle; }
        AudioController.Play("Respawn");

        isInvi = true;
    }

    private IEnumerator Invi_c()
    {
        // With inviTime 3 and inviBlinkRate 0.5 this gives 6 steps. The mesh shows on even counts
        // (6, 4, 2) and hides on odd ones, half a second each, and then stays shown.
        int _blinkCount = Mathf.RoundToInt(inviTime / inviBlinkRate);
        while(_blinkCount > 0)
        {
            mainMesh.gameObject.SetActive(_blinkCount % 2 == 0);
            yield return new WaitForSeconds(inviBlinkRate);
            _blinkCount--;
        }
        mainMesh.gameObject.SetActive(true);
        isInvi = false;
    }
    #endregion

    #region MonoBehaviour
    protected void Awake()
    {
        Init();
    }

    protected void OnTriggerEnter(Collider _collider)
    {
        if(_collider.CompareTag("Respawn"))
        {
            Respawn();
        }
    }

    protected void Update()
    {
        // Nothing moves outside the Game state, but the human's own state is kept.
        if(mainGame.curState != GameController.State.Game) { return; }

        switch(curState)
        {
        case State.Idle:
            State_Idle();
            break;

        case State.PushOut:
        case State.Dead:
            charControl.Move(new Vector3(0, -gravity, 0) * Time.deltaTime);
            break;
        }
    }

    private void State_Idle()
    {
        Vector3 _velocity = Vector3.zero;
        shootTimer -= Time.deltaTime;
        // GetKeyDown allows one shot per press, and only once the 0.2 second cooldown has run out.
        if(shootTimer <= 0 && Input.GetKeyDown(downKey))
        {
            Shoot();
        }

        if(charControl.isGrounded && Input.GetKeyDown(upKey))
        {
            Jump();
        }

        if(!isJumping) { _velocity = new Vector3(0, -gravity, 0); }

        // Holding both keys cancels out to no sideways speed.
        if(Input.GetKey(leftKey)) { _velocity += -Vector3.right * moveSpeed; }
        if(Input.GetKey(rightKey)) { _velocity += Vector3.right * moveSpeed; }

        if(_velocity != Vector3.zero)
        {
            charControl.Move(_velocity * Time.deltaTime);
        }

        // Pins Z to 0 every frame, keeping the human on the fighting line.
        Helper.reposZ(cachedTransform, 0);
    }

    private IEnumerator State_Dead()
    {
        yield return new WaitForSeconds(1);
        mainGame.curState = GameController.State.Over;
        Debug.Log("Human Is Dead");
    }
    #endregion
}
