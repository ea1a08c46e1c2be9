// Stand-in for Unity's engine (UnityEngine): only the members this project calls, and in Engine the part of
// the Unity player that runs a scene (wakes components, steps frames, resumes coroutines, sends triggers).
// Nothing is drawn; the only physics are box triggers and a CharacterController that stands on solid boxes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    #region Values
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public float this[int _i]
        {
            get { return _i == 0 ? x : _i == 1 ? y : z; }
            set { if(_i == 0) { x = value; } else if(_i == 1) { y = value; } else { z = value; } }
        }

        public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
        public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }

        public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
        public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
        public static Vector3 operator -(Vector3 _a) { return new Vector3(-_a.x, -_a.y, -_a.z); }
        public static Vector3 operator *(Vector3 _a, float _d) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
        public static Vector3 operator *(float _d, Vector3 _a) { return _a * _d; }
        public static Vector3 operator /(Vector3 _a, float _d) { return _a * (1 / _d); }
        public static bool operator ==(Vector3 _a, Vector3 _b) { return (_a - _b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 _a, Vector3 _b) { return !(_a == _b); }
        public override bool Equals(object _other) { return _other is Vector3 && this == (Vector3)_other; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

        public static float Dot(Vector3 _a, Vector3 _b) { return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z; }
        public static float Distance(Vector3 _a, Vector3 _b) { return (_a - _b).magnitude; }
        public static Vector3 Scale(Vector3 _a, Vector3 _b) { return new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z); }
        public static Vector3 Cross(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float _x, float _y, float _z, float _w) { x = _x; y = _y; z = _z; w = _w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion operator *(Quaternion _a, Quaternion _b)
        {
            return new Quaternion(
                _a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
                _a.w * _b.y + _a.y * _b.w + _a.z * _b.x - _a.x * _b.z,
                _a.w * _b.z + _a.z * _b.w + _a.x * _b.y - _a.y * _b.x,
                _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
        }

        public static Vector3 operator *(Quaternion _q, Vector3 _v)
        {
            var _u = new Vector3(_q.x, _q.y, _q.z);
            var _t = Vector3.Cross(_u, _v) * 2;
            return _v + _t * _q.w + Vector3.Cross(_u, _t);
        }

        public static Quaternion Inverse(Quaternion _q) { return new Quaternion(-_q.x, -_q.y, -_q.z, _q.w); }

        public static Quaternion AngleAxis(float _angle, Vector3 _axis)
        {
            float _half = _angle * Mathf.Deg2Rad / 2;
            var _a = _axis.normalized * (float)Math.Sin(_half);
            return new Quaternion(_a.x, _a.y, _a.z, (float)Math.Cos(_half));
        }

        // Turns +z to _forward with no roll: a turn around y after a tilt around x
        public static Quaternion LookRotation(Vector3 _forward)
        {
            var _f = _forward.normalized;
            return AngleAxis((float)Math.Atan2(_f.x, _f.z) * Mathf.Rad2Deg, Vector3.up)
                * AngleAxis(-(float)Math.Asin(_f.y) * Mathf.Rad2Deg, Vector3.right);
        }

        // Normalized lerp along the shorter way: close enough to a slerp for small steps
        public static Quaternion Slerp(Quaternion _a, Quaternion _b, float _t)
        {
            _t = Mathf.Clamp(_t, 0, 1);
            float _s = _a.x * _b.x + _a.y * _b.y + _a.z * _b.z + _a.w * _b.w < 0 ? -_t : _t;
            var _q = new Quaternion(_a.x * (1 - _t) + _b.x * _s, _a.y * (1 - _t) + _b.y * _s,
                _a.z * (1 - _t) + _b.z * _s, _a.w * (1 - _t) + _b.w * _s);
            float _m = (float)Math.Sqrt(_q.x * _q.x + _q.y * _q.y + _q.z * _q.z + _q.w * _q.w);
            return new Quaternion(_q.x / _m, _q.y / _m, _q.z / _m, _q.w / _m);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);

        public static int Max(int _a, int _b) { return Math.Max(_a, _b); }
        public static float Clamp(float _value, float _min, float _max) { return Math.Min(Math.Max(_value, _min), _max); }
        public static int RoundToInt(float _value) { return (int)Math.Round(_value); }
    }

    public enum Space { World, Self }
    public enum KeyCode { None, Space, Escape, A, D, R, S, W, UpArrow, DownArrow, RightArrow, LeftArrow }
    public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }
    public enum AnimationBlendMode { Blend, Additive }
    #endregion

    #region Static
    public static class Time
    {
        public static float deltaTime { get { return Engine.frameTime; } }
        public static float time { get; internal set; }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode _key) { return held.Contains(_key); }
        public static bool GetKeyDown(KeyCode _key) { return held.Contains(_key) && !last.Contains(_key); }
    }

    public static class Debug
    {
        public static void Log(object _message) { Console.WriteLine(_message); }
    }

    public static class Application
    {
        public static void Quit() { Engine.quit = true; }
    }
    #endregion

    #region Objects
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object equals null, as in Unity
        public static bool operator ==(Object _a, Object _b) { return IsNull(_a) ? IsNull(_b) : !IsNull(_b) && ReferenceEquals(_a, _b); }
        public static bool operator !=(Object _a, Object _b) { return !(_a == _b); }
        public override bool Equals(object _other) { return base.Equals(_other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        private static bool IsNull(Object _o) { return ReferenceEquals(_o, null) || _o.destroyed; }

        public static void Destroy(Object _object)
        {
            _object.destroyed = true;
            var _go = _object as GameObject;
            if(!ReferenceEquals(_go, null))
            {
                _go.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(_go);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        private bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string _name)
        {
            name = _name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public bool CompareTag(string _tag) { return tag == _tag; }

        public void SetActive(bool _value)
        {
            if(active == _value) { return; }
            active = _value;
            foreach(var _b in components.OfType<MonoBehaviour>().Where(b => b.awake).ToList()) { _b.Send(_value ? "OnEnable" : "OnDisable"); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var _component = new T { gameObject = this };
            components.Add(_component);
            return _component;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public bool CompareTag(string _tag) { return gameObject.CompareTag(_tag); }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        // Keeps the local position, rotation and scale under the new parent
        public void SetParent(Transform _parent) { parent = _parent; }

        public void Translate(Vector3 _move, Space _space) { position += _space == Space.World ? _move : rotation * _move; }

        public Vector3 TransformPoint(Vector3 _point)
        {
            var _p = localPosition + localRotation * Vector3.Scale(localScale, _point);
            return parent == null ? _p : parent.TransformPoint(_p);
        }

        public Vector3 InverseTransformPoint(Vector3 _point)
        {
            var _p = Quaternion.Inverse(localRotation) * ((parent == null ? _point : parent.InverseTransformPoint(_point)) - localPosition);
            return new Vector3(_p.x / localScale.x, _p.y / localScale.y, _p.z / localScale.z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        public Coroutine StartCoroutine(string _methodName)
        {
            var _routine = new Coroutine { owner = this, name = _methodName, routine = (IEnumerator)Send(_methodName) };
            Engine.coroutines.Add(_routine);
            _routine.Step();
            return _routine;
        }

        public void StopCoroutine(string _methodName) { Engine.coroutines.RemoveAll(c => c.owner == this && c.name == _methodName); }

        // Calls a message by its name, private or public, as Unity does; null when the class has none
        internal object Send(string _message, params object[] _args)
        {
            for(var _type = GetType(); _type != typeof(MonoBehaviour); _type = _type.BaseType)
            {
                var _method = _type.GetMethod(_message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if(_method != null) { return _method.Invoke(this, _method.GetParameters().Length == 0 ? null : _args); }
            }
            return null;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal float resumeAt;

        internal void Step()
        {
            if(!routine.MoveNext()) { Engine.coroutines.Remove(this); return; }
            var _wait = routine.Current as WaitForSeconds;
            resumeAt = Time.time + (_wait == null ? Engine.frameTime / 2 : _wait.seconds);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float _seconds) { seconds = _seconds; }
    }

    public class Material : Object
    {
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color GetColor(string _name) { Color _color; colors.TryGetValue(_name, out _color); return _color; }
        public void SetColor(string _name, Color _color) { colors[_name] = _color; }
    }
    #endregion

    #region Physics
    public class Collider : Component
    {
        public Vector3 center, size = Vector3.one;
        public bool isTrigger;

        // The box in the world: its center, its axes and its half sizes (no box here is sheared)
        private void Box(out Vector3 _center, out Vector3[] _axes, out Vector3 _half)
        {
            var _rotation = transform.rotation;
            _center = transform.TransformPoint(center);
            _axes = new[] { _rotation * Vector3.right, _rotation * Vector3.up, _rotation * Vector3.forward };
            _half = size / 2;
            for(var _t = transform; _t != null; _t = _t.parent) { _half = Vector3.Scale(_half, _t.localScale); }
        }

        private static float Extent(Vector3 _axis, Vector3[] _axes, Vector3 _half)
        {
            return Enumerable.Range(0, 3).Sum(i => Math.Abs(Vector3.Dot(_axes[i], _axis) * _half[i]));
        }

        internal void Bounds(out Vector3 _min, out Vector3 _max)
        {
            Vector3 _center, _half;
            Vector3[] _axes;
            Box(out _center, out _axes, out _half);
            var _extent = new Vector3(Extent(Vector3.right, _axes, _half), Extent(Vector3.up, _axes, _half), Extent(Vector3.forward, _axes, _half));
            _min = _center - _extent;
            _max = _center + _extent;
        }

        // Separating axes of two turned boxes; boxes that only share a face do not touch
        internal bool Touches(Collider _other)
        {
            Vector3 _c1, _h1, _c2, _h2;
            Vector3[] _a1, _a2;
            Box(out _c1, out _a1, out _h1);
            _other.Box(out _c2, out _a2, out _h2);
            var _axes = _a1.Concat(_a2).Concat(from u in _a1 from v in _a2 select Vector3.Cross(u, v));
            foreach(var _axis in _axes.Where(a => a.magnitude > 1e-4f).Select(a => a.normalized))
            {
                if(Math.Abs(Vector3.Dot(_c2 - _c1, _axis)) >= Extent(_axis, _a1, _h1) + Extent(_axis, _a2, _h2) - 1e-4f) { return false; }
            }
            return true;
        }
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        // Moves by _motion; going down, it stops on the top of the highest solid box under it
        public void Move(Vector3 _motion)
        {
            Vector3 _min, _max, _boxMin, _boxMax;
            Bounds(out _min, out _max);
            float _bottom = _min.y + _motion.y;
            isGrounded = false;
            foreach(var _box in Engine.Colliders().Where(c => _motion.y < 0 && !c.isTrigger && c.gameObject != gameObject))
            {
                _box.Bounds(out _boxMin, out _boxMax);
                if(_min.x + _motion.x < _boxMax.x && _boxMin.x < _max.x + _motion.x && _min.z + _motion.z < _boxMax.z
                    && _boxMin.z < _max.z + _motion.z && _boxMax.y <= _min.y + 1e-4f && _boxMax.y >= _bottom)
                {
                    _bottom = _boxMax.y;
                    isGrounded = true;
                }
            }
            transform.position += new Vector3(_motion.x, _bottom - _min.y, _motion.z);
        }
    }
    #endregion

    #region Animation
    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public float speed = 1;
        public WrapMode wrapMode;
    }

    public class Animation : Component
    {
        private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        private string playing;

        public AnimationState this[string _name] { get { AnimationState _state = null; if(_name != null) { states.TryGetValue(_name, out _state); } return _state; } }

        public void AddClip(AnimationClip _clip, string _name) { states[_name] = new AnimationState { clip = _clip }; }
        public AnimationClip GetClip(string _name) { var _state = this[_name]; return _state == null ? null : _state.clip; }
        public bool IsPlaying(string _name) { return playing != null && playing == _name; }

        public bool Play(string _name)
        {
            if(this[_name] == null) { return false; }
            playing = _name;
            return true;
        }

        public void CrossFade(string _name) { Play(_name); }
        public void CrossFade(string _name, float _fadeLength) { Play(_name); }
    }
    #endregion

    #region Player
    // What the Unity player does with a scene: a frame step, in Unity's order, and a way to clear the scene
    public static class Engine
    {
        public const float frameTime = 0.02f;
        public static bool quit;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        private static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        public static void Clear()
        {
            objects.ToList().ForEach(Object.Destroy);
            coroutines.Clear();
            touching.Clear();
            Input.held.Clear();
            Time.time = 0;
            quit = false;
            LeanTween.reset();
            AudioController.StopAll();
        }

        internal static List<Collider> Colliders()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider>().ToList();
        }

        // One frame with _keys held: Awake and OnEnable, Start, Update, coroutines, tweens, then triggers
        public static void Step(params KeyCode[] _keys)
        {
            Input.last = Input.held;
            Input.held = new HashSet<KeyCode>(_keys);
            Time.time += frameTime;

            var _behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            Func<MonoBehaviour, bool> _running = b => !b.destroyed && b.gameObject.activeInHierarchy;
            foreach(var _b in _behaviours.Where(b => !b.awake))
            {
                _b.awake = true;
                _b.Send("Awake");
                if(_running(_b)) { _b.Send("OnEnable"); }
            }
            foreach(var _b in _behaviours.Where(b => !b.started).Where(_running)) { _b.started = true; _b.Send("Start"); }
            foreach(var _b in _behaviours.Where(_running)) { _b.Send("Update"); }
            foreach(var _c in coroutines.ToList())
            {
                if(coroutines.Contains(_c) && _c.owner.destroyed) { coroutines.Remove(_c); }
                else if(coroutines.Contains(_c) && Time.time >= _c.resumeAt - 1e-4f) { _c.Step(); }
            }
            LeanTween.update();
            Triggers();
        }

        // OnTriggerEnter on the first frame two boxes touch, OnTriggerStay after, to both sides
        private static void Triggers()
        {
            var _colliders = Colliders();
            var _now = new HashSet<Tuple<Collider, Collider>>();
            for(int i = 0; i < _colliders.Count; i++)
            {
                for(int j = i + 1; j < _colliders.Count; j++)
                {
                    Collider _a = _colliders[i], _b = _colliders[j];
                    if(!(_a.isTrigger || _b.isTrigger) || _a.gameObject == _b.gameObject || _a.destroyed || _b.destroyed || !_a.Touches(_b)) { continue; }

                    var _pair = Tuple.Create(_a, _b);
                    _now.Add(_pair);
                    string _message = touching.Contains(_pair) ? "OnTriggerStay" : "OnTriggerEnter";
                    foreach(var _m in _a.gameObject.components.OfType<MonoBehaviour>().ToList()) { _m.Send(_message, _b); }
                    foreach(var _m in _b.gameObject.components.OfType<MonoBehaviour>().ToList()) { _m.Send(_message, _a); }
                }
            }
            touching = _now;
        }
    }
    #endregion
}
