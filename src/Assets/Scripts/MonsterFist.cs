using UnityEngine;

public class MonsterFist : HitBox
{
    #region Main Methods
    private bool deployed;

    public float impactValue = 1;

    public void DeployFist(Vector3 _aim, float _height, Vector3 _end)
    {
        // A second deploy is ignored until NotDeployed runs.
        if(deployed) { return; }
        deployed = true;

        // Kill any other tween first
        LeanTween.cancel(cachedGameObject);

        // Change aim 's y to _height
        Vector3 _aimTop = _aim;
        _aimTop.y = _height;

        // Match the time with mech_Servo audio
        float _fistHoldTime = 0.5f;

        // The timeline is 0.2 approach (if needed), 0.1 strike, 0.5 hold, 0.5 rise and 0.2 return.
        // A full fist takes 1.5 s and re-arms at 0.8 s.
        float _totalTime = 0;

        // Move straight to _aimTop only if current position is different
        if(cachedTransform.position != _aimTop)
        {
            PlayAudio_Mech_Servo();
            LeanTween.move(cachedGameObject, _aimTop, 0.2f);
            _totalTime += 0.2f;
        }

        // Strike down to target position
        LeanTween.move(cachedGameObject, _aim, 0.1f)
            .setDelay(_totalTime)
            .setEase(LeanTweenType.easeInQuint);
        LeanTween.delayedCall(cachedGameObject, _totalTime, PlayAudio_Mech_Servo);
        _totalTime += 0.1f;

        // Impact the game and hit detect
        LeanTween.delayedCall(cachedGameObject, _totalTime, Impact);
        // The shake and hit sound fire the moment the strike lands.
        LeanTween.delayedCall(cachedGameObject, _totalTime, PlayAudio_Mech_Hit);

        // Fist hold
        _totalTime += _fistHoldTime;

        // Return to _aimTop
        LeanTween.move(cachedGameObject, _aimTop, 0.5f)
            .setDelay(_totalTime)
            .setEase(LeanTweenType.easeOutQuint);
        // Re-arms deploying and hit detection as the fist starts rising, so it can be sent again
        // before it reaches _end.
        LeanTween.delayedCall(cachedGameObject, _totalTime, NotDeployed);
        LeanTween.delayedCall(cachedGameObject, _totalTime, PlayAudio_Mech_Servo);
        _totalTime += 0.5f;

        // Return to _end
        LeanTween.move(cachedGameObject, _end, 0.2f)
            .setDelay(_totalTime);
        LeanTween.delayedCall(cachedGameObject, _totalTime, PlayAudio_Mech_Servo);
    }

    public void DeployPunch(Vector3 _aim, Vector3 _end)
    {
        if(deployed) { return; }
        deployed = true;

        // Kill any other tween first
        LeanTween.cancel(cachedGameObject);

        // Match the pos with cannon
        Vector3 _aimCannon = _aim;
        // The approach keeps the rest depth; the strike then uses the aim's depth at rest height.
        _aimCannon.z = _end.z;

        // Match the time with mech_Charge audio
        float _punchHoldTime = 0.5f;

        float _totalTime = 0;

        // Move to _aimCannon only if current position is different
        if(cachedTransform.position != _aimCannon)
        {
            PlayAudio_Mech_Servo();
            LeanTween.move(cachedGameObject, _aimCannon, 0.2f);
            _totalTime += 0.2f;
        }

        // Match the y position
        _aim.y = _end.y;

        // Strike to target position
        LeanTween.move(cachedGameObject, _aim, 0.1f)
            .setDelay(_totalTime)
            .setEase(LeanTweenType.easeInQuint);
        LeanTween.delayedCall(cachedGameObject, _totalTime, PlayAudio_Mech_Servo);
        _totalTime += 0.1f;

        LeanTween.delayedCall(cachedGameObject, _totalTime, PlayAudio_Mech_Punch);

        // Punch hold
        _totalTime += _punchHoldTime;

        // Return to _aimCannon
        LeanTween.move(cachedGameObject, _aimCannon, 0.5f)
            .setDelay(_totalTime)
            .setEase(LeanTweenType.easeOutQuint);
        LeanTween.delayedCall(cachedGameObject, _totalTime, NotDeployed);
        LeanTween.delayedCall(cachedGameObject, _totalTime, PlayAudio_Mech_Servo);
        _totalTime += 0.5f;

        // Return to _end
        LeanTween.move(cachedGameObject, _end, 0.2f)
            .setDelay(_totalTime);
        LeanTween.delayedCall(cachedGameObject, _totalTime, PlayAudio_Mech_Servo);
    }

    private void PlayAudio_Mech_Servo()
    {
        AudioController.Play("Mech_Servo");
    }

    private void PlayAudio_Mech_Hit()
    {
        AudioController.Play("Mech_Hit");
    }

    private void PlayAudio_Mech_Punch()
    {
        AudioController.Play("Mech_Punch");
    }

    private void NotDeployed()
    {
        canDetect = true;
        deployed = false;
    }

    private void Impact()
    {
        // Every landed fist shakes the game for 0.5 s.
        Singleton<GameController>.Instance.Impact(impactValue, 0.5f);
    }
    #endregion
}
