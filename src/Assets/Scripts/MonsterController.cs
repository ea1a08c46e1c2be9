/*
 * Controls the monster: an aim target moved by the left and right keys, a head that turns toward
 * it, two fists and two punches that strike at it, and an eye beam. In Idle, beam power fills by
 * one per second up to beamPowerMax. At full power the beam key enters Beam, which stretches both
 * eyes to the target for beamTime seconds and drains the human through the eyes' stay callbacks.
 * Hits arrive as HitBox events subscribed in OnEnable. Fist hits cost the human one HP and add
 * beam power, and punches push the human out. Whenever GameController is not in Game, everything
 * pauses and resets to Idle.
 */
using UnityEngine;
using System.Collections;

public class MonsterController : Singleton<MonsterController>
{
    #region SubClass
    public enum State
    {
        Idle,
        Beam,
        Dead
    }
    #endregion

    #region Property
    public Transform
        head, eyeLeft, eyeRight;

    public HitBox leftEye, rightEye;

    public MonsterFist
        leftFist, leftPunch, rightFist, rightPunch;

    public Transform aimTarget;

    /// <summary>
    /// Starting positions of the fists and punches, captured in Awake and passed to each deploy as
    /// its return point.
    /// </summary>
    private Vector3
        leftFistOri, leftPunchOri,
        rightFistOri, rightPunchOri;

    private float timer, beamAttackTimer;

    private int
        _beamPower,
        _HP;

    private State _curState;

    private State curState
    {
        get { return _curState; }
        set
        {
            if(_curState != value)
            {
                _curState = value;

                // Every state change stops the beam sound, whether the beam ends on time or is cut
                // short.
                AudioController.Stop("Mech_Beam");

                switch(_curState)
                {
                case State.Idle:
                    LeanTween.cancel(eyeLeft.gameObject);
                    LeanTween.cancel(eyeRight.gameObject);
                    eyeLeft.localScale = new Vector3(1, 1, 0.5f);
                    eyeRight.localScale = new Vector3(1, 1, 0.5f);
                    timer = 0;
                    break;

                case State.Beam:
                    // Entering Beam spends the whole gauge.
                    beamPower = 0;

                    Helper.rescaleX(eyeLeft, 1.5f);
                    Helper.rescaleY(eyeLeft, 1.5f);
                    Helper.rescaleX(eyeRight, 1.5f);
                    Helper.rescaleY(eyeRight, 1.5f);
                    // The eyes start at scale 1.5 and pulse between that and 3 every 0.1 seconds,
                    // until Idle cancels the tweens.
                    LeanTween.scaleX(eyeLeft.gameObject, 3, 0.1f)
                        .setLoopType(LeanTweenType.pingPong);
                    LeanTween.scaleY(eyeLeft.gameObject, 3, 0.1f)
                        .setLoopType(LeanTweenType.pingPong);
                    LeanTween.scaleX(eyeRight.gameObject, 3, 0.1f)
                        .setLoopType(LeanTweenType.pingPong);
                    LeanTween.scaleY(eyeRight.gameObject, 3, 0.1f)
                        .setLoopType(LeanTweenType.pingPong);
                    // timer is reused. In Idle it counts up toward the next beam point, and here
                    // it counts down to the end of the beam.
                    timer = beamTime;

                    beamAttackTimer = 0;

                    mainGame.Impact(1, beamTime + 0.2f);
                    AudioController.Play("Mech_Beam");
                    break;

                case State.Dead:
                    StartCoroutine("State_" + _curState);
                    break;
                }
            }
        }
    }
    #endregion

    #region Editor
    public KeyCode
        upKey = KeyCode.W,
        downKey = KeyCode.S,
        leftKey = KeyCode.A,
        rightKey = KeyCode.D,
        beamKey = KeyCode.Space;

    public float
        headSpeed = 10,
        targetSpeed = 10, targetBeamSpeed = 5,
        fistHeight = 10,
        beamTime = 3, beamAttackRate = 0.2f;

    public int beamPowerMax = 5;
    #endregion

    #region Main Methods
    private GameController mainGame { get { return Singleton<GameController>.Instance; } }
    private UI3DGameController ui3dgame { get { return Singleton<UI3DGameController>.Instance; } }

    private int initHP { get { return mainGame.initMonsterHP; } }

    private int beamPower
    {
        get { return _beamPower; }
        set
        {
            if(_beamPower == value) { return; }
            _beamPower = value;

            // The gauge shows one box per point. The equality check above skips UI updates on
            // repeated values.
            ui3dgame.UpdateBeamPower(_beamPower);
        }
    }

    private int HP
    {
        get { return _HP; }
        set
        {
            value = Mathf.Max(value, 0);
            if(_HP == value) { return; }
            _HP = value;

            // With initHP 30, 15 HP left shows a half-width bar.
            ui3dgame.UpdateMonsterHP(_HP / (float)initHP);

            if(_HP <= 0) { curState = State.Dead; }
        }
    }

    public bool isDead { get { return curState == State.Dead; } }

    public void DecrementHP()
    {
        HP--;
    }

    public void Init()
    {
        HP = initHP;
        // _curState is forced to Dead without the setter, so the Idle assignment counts as a
        // change. The Idle reset then runs even when the monster was already Idle.
        _curState = State.Dead;
        curState = State.Idle;
        aimTarget.position = Vector3.zero;
        // The same trick applies to the gauge: starting from -1 makes the assignment of 0 a
        // change, so the UI refreshes.
        _beamPower = -1;
        beamPower = 0;
    }

    #region Hit Detection
    private void OnHit(Collider _collider)
    {
        if(_collider.CompareTag("Human"))
        {
            // Fist and punch HitBoxes raise onHit only on the first trigger enter of a deployment.
            // MonsterFist re-enables detection as each strike starts returning.
            Singleton<HumanController>.Instance.HP--;
            // Landing a fist also charges the beam by one point.
            beamPower++;
        }
    }

    private void OnPunch(Collider _collider)
    {
        if(_collider.CompareTag("Human"))
        {
            Singleton<HumanController>.Instance.PushOut();
        }
    }

    private void OnRayHit(Collider _collider)
    {
        if(_collider.CompareTag("Human"))
        {
            // Eye stay callbacks add time while the human is inside the beam, and each
            // beamAttackRate of contact costs one HP. With a rate of 0.2, a 5 HP human that is not
            // invincible lasts about one second.
            beamAttackTimer += Time.deltaTime;
            if(beamAttackTimer >= beamAttackRate)
            {
                Singleton<HumanController>.Instance.HP--;
                beamAttackTimer = 0;
            }
        }
    }
    #endregion
    #endregion

    #region MonoBehaviour
    protected void Awake()
    {
        // Set initial position
        leftFistOri = leftFist.cachedTransform.position;
        leftPunchOri = leftPunch.cachedTransform.position;
        rightFistOri = rightFist.cachedTransform.position;
        rightPunchOri = rightPunch.cachedTransform.position;

        Init();
    }

    /// <summary>
    /// Handlers are detached on disable and attached again on enable, so a disabled monster
    /// receives no hits and re-enabling adds no second subscription.
    /// </summary>
    protected void OnDisable()
    {
        leftEye.onHitStay -= OnRayHit;
        rightEye.onHitStay -= OnRayHit;
        leftFist.onHit -= OnHit;
        leftPunch.onHit -= OnPunch;
        rightFist.onHit -= OnHit;
        rightPunch.onHit -= OnPunch;
    }
    
    protected void OnEnable()
    {
        leftEye.onHitStay += OnRayHit;
        rightEye.onHitStay += OnRayHit;
        leftFist.onHit += OnHit;
        leftPunch.onHit += OnPunch;
        rightFist.onHit += OnHit;
        rightPunch.onHit += OnPunch;
    }

    protected void Update()
    {
        // No working if not in game
        if(mainGame.curState != GameController.State.Game)
        {
            aimTarget.gameObject.SetActive(false);
            // Forcing Idle every frame is cheap because the setter ignores repeats. It also clears
            // Dead after the round ends, once GameController has already read isDead.
            curState = State.Idle;
            return;
        }
        aimTarget.gameObject.SetActive(true);

        switch(curState)
        {
        case State.Idle:
            State_Idle();
            break;

        case State.Beam:
            State_Beam();
            break;
        }
    }

    /// <summary>
    /// 1. Head tracking to target
    /// 2. Increase beam power
    /// 3. Check fist or punch input
    /// </summary>
    private void State_Idle()
    {
        MoveAimTarget(targetSpeed);
        MoveHead();

        // Increase beam power
        if(beamPower < beamPowerMax)
        {
            // One point per second of Idle: timer counts up to 1, adds a point and restarts.
            timer += Time.deltaTime;
            if(timer >= 1)
            {
                beamPower++;
                timer = 0;
            }
        }

        // Check fist or punch input
        FistOrPunch();
    }

    private void MoveHead()
    {
        // Head oriented to target
        Vector3 _target = aimTarget.position;
        // During the beam, the head aims one unit below the target.
        if(curState == State.Beam) { _target -= Vector3.up; }
        Vector3 _targetDir = (_target - head.position).normalized;
        Quaternion _targetRot = Quaternion.LookRotation(_targetDir);
        // Slerp by headSpeed * deltaTime eases the head toward the target rotation rather than
        // snapping to it.
        head.rotation = Quaternion.Slerp(head.rotation, _targetRot, headSpeed * Time.deltaTime);
    }

    /// <summary>
    /// 1. Get input
    /// 2. Translate to _speed
    /// 3. Clamp position
    /// </summary>
    /// <param name="_speed"></param>
    private void MoveAimTarget(float _speed)
    {
        Vector3 _direction = Vector3.zero;

        // Get input
        if(Input.GetKey(leftKey))
        {
            _direction.x = -1;
        }
        // Right is checked last, so holding both keys moves right.
        if(Input.GetKey(rightKey))
        {
            _direction.x = 1;
        }

        // Translate to _speed
        aimTarget.Translate(_direction * _speed * Time.deltaTime, Space.World);

        // Clamp position
        float _newPos = aimTarget.position.x;
        _newPos = Mathf.Clamp(_newPos, -10, 10);
        Helper.reposX(aimTarget, _newPos);
    }

    /// <summary>
    /// 1. If target is on left side and 'UpKey' pressed, deploy leftFist
    /// 2. If target is on left side and 'DownKey' pressed, deploy leftPunch
    /// 3. Repeat step 1 and 2 for right side
    /// 4. If 'BeamKey' pressed and beamPower is full
    /// </summary>
    private void FistOrPunch()
    {
        // The side is chosen by the target's X, and exactly 0 counts as the right side.
        if(aimTarget.position.x < 0)
        {
            if(Input.GetKeyDown(upKey))
            {
                leftFist.DeployFist(aimTarget.position, fistHeight, leftFistOri);
            }

            if(Input.GetKeyDown(downKey))
            {
                leftPunch.DeployPunch(aimTarget.position, leftPunchOri);
            }
        }
        else
        {
            if(Input.GetKeyDown(upKey))
            {
                rightFist.DeployFist(aimTarget.position, fistHeight, rightFistOri);
            }

            if(Input.GetKeyDown(downKey))
            {
                rightPunch.DeployPunch(aimTarget.position, rightPunchOri);
            }
        }

        // The beam needs a full gauge. Pressing the beam key earlier does nothing.
        if(Input.GetKeyDown(beamKey) && beamPower >= beamPowerMax)
        {
            curState = State.Beam;
        }
    }

    private void State_Beam()
    {
        timer -= Time.deltaTime;
        // When beamTime runs out, the monster returns to Idle and skips this frame's aiming.
        if(timer <= 0)
        {
            curState = State.Idle;
            return;
        }

        MoveAimTarget(targetBeamSpeed);
        MoveHead();

        // Eye Z scale is 1.1 times the eye-to-target distance, so the beam reaches just past the
        // target: 8 units gives 8.8.
        float _newScale = Vector3.Distance(aimTarget.position, eyeLeft.position) * 1.1f;
        Helper.rescaleZ(eyeLeft, _newScale);
        Helper.rescaleZ(eyeRight, _newScale);
    }

    private IEnumerator State_Dead()
    {
        // After half a second the round ends through GameController, which reads isDead during
        // that assignment.
        yield return new WaitForSeconds(0.5f);
        mainGame.curState = GameController.State.Over;
        Debug.Log("Monster Is Dead");
    }
    #endregion
}
