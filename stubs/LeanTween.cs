// Stand-in for LeanTween, the tween library: only the calls this project makes. Tweens run in the engine's
// frames (Engine.Step calls update); a tween takes the object's value when its delay ends, so moves chain.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType { notUsed, linear, easeOutQuad, easeInQuad, easeOutQuart, easeInQuint, easeOutQuint, pingPong }

public class LTDescr
{
    internal GameObject target;
    internal bool scale, started;
    internal int axis;   // 0, 1, 2: x, y, z; 3: all; -1: none (a delayed call)
    internal Vector3 from, to;
    internal float time, delay, passed;
    internal LeanTweenType ease = LeanTweenType.linear, loopType;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType _ease) { ease = _ease; return this; }
    public LTDescr setLoopType(LeanTweenType _loopType) { loopType = _loopType; return this; }
    public LTDescr setDelay(float _delay) { delay = _delay; return this; }
    public LTDescr setOnComplete(Action _onComplete) { onComplete = _onComplete; return this; }

    private Vector3 value
    {
        get { return scale ? target.transform.localScale : target.transform.position; }
        set { if(scale) { target.transform.localScale = value; } else { target.transform.position = value; } }
    }

    // Moves on by one frame; true once done
    internal bool Update()
    {
        passed += Time.deltaTime;
        if(passed < delay - 1e-4f) { return false; }
        if(!started && axis >= 0) { from = value; }
        started = true;

        float _k = time > 0 ? (passed - delay) / time : 1;
        bool _done = loopType != LeanTweenType.pingPong && _k >= 1 - 1e-4f;
        _k = loopType == LeanTweenType.pingPong ? 1 - Math.Abs(_k % 2 - 1) : Math.Min(_k, 1);
        if(axis >= 0)
        {
            var _v = value;
            for(int i = 0; i < 3; i++) { if(axis == 3 || axis == i) { _v[i] = from[i] + (to[i] - from[i]) * Ease(_done ? 1 : _k); } }
            value = _v;
        }
        return _done;
    }

    private float Ease(float _k)
    {
        switch(ease)
        {
        case LeanTweenType.easeInQuad: return _k * _k;
        case LeanTweenType.easeOutQuad: return 1 - (1 - _k) * (1 - _k);
        case LeanTweenType.easeOutQuart: return 1 - (float)Math.Pow(1 - _k, 4);
        case LeanTweenType.easeInQuint: return (float)Math.Pow(_k, 5);
        case LeanTweenType.easeOutQuint: return 1 - (float)Math.Pow(1 - _k, 5);
        default: return _k;
        }
    }
}

public static class LeanTween
{
    private static List<LTDescr> tweens = new List<LTDescr>();

    private static LTDescr Add(GameObject _target, bool _scale, int _axis, Vector3 _to, float _time)
    {
        var _tween = new LTDescr { target = _target, scale = _scale, axis = _axis, to = _to, time = _time };
        tweens.Add(_tween);
        return _tween;
    }

    public static LTDescr move(GameObject _target, Vector3 _to, float _time) { return Add(_target, false, 3, _to, _time); }
    public static LTDescr moveY(GameObject _target, float _to, float _time) { return Add(_target, false, 1, Vector3.up * _to, _time); }
    public static LTDescr moveZ(GameObject _target, float _to, float _time) { return Add(_target, false, 2, Vector3.forward * _to, _time); }
    public static LTDescr scaleX(GameObject _target, float _to, float _time) { return Add(_target, true, 0, Vector3.right * _to, _time); }
    public static LTDescr scaleY(GameObject _target, float _to, float _time) { return Add(_target, true, 1, Vector3.up * _to, _time); }

    public static LTDescr delayedCall(GameObject _target, float _delay, Action _call)
    {
        return Add(_target, false, -1, Vector3.zero, 0).setDelay(_delay).setOnComplete(_call);
    }

    public static void cancel(GameObject _target) { tweens.RemoveAll(t => t.target == _target); }

    public static void reset() { tweens.Clear(); }

    // Each frame: moves every tween on, in the order they were made, and calls onComplete of those done
    public static void update()
    {
        foreach(var _tween in tweens.ToList())
        {
            if(!tweens.Contains(_tween)) { continue; }
            if(_tween.target == null) { tweens.Remove(_tween); }
            else if(_tween.Update())
            {
                tweens.Remove(_tween);
                if(_tween.onComplete != null) { _tween.onComplete(); }
            }
        }
    }
}
