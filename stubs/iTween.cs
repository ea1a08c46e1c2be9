// Stand-in for iTween: ShakePosition only. The object's position shakes within the amount for the time,
// then goes back where it was before the shake began.
using UnityEngine;

public class iTween : MonoBehaviour
{
    private static System.Random random = new System.Random(1);
    private Vector3 origin, amount;
    private float time;

    public static void ShakePosition(GameObject _target, Vector3 _amount, float _time)
    {
        var _shake = _target.GetComponent<iTween>() ?? _target.AddComponent<iTween>();
        if(_shake.time <= 0) { _shake.origin = _target.transform.position; }
        _shake.amount = _amount;
        _shake.time = _time;
    }

    protected void Update()
    {
        if(time <= 0) { return; }
        time -= Time.deltaTime;
        var _offset = new Vector3(Random(), Random(), Random());
        transform.position = time > 0 ? origin + Vector3.Scale(amount, _offset) : origin;
    }

    private static float Random() { return (float)random.NextDouble() * 2 - 1; }
}
