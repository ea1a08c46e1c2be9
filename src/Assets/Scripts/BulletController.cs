using UnityEngine;

public class BulletController : CachedObject
{
    #region Property
    public float speed = 30;
    public float maxDistance = 50;

    private Vector3 direction, startPos;
    #endregion

    #region Main Methods
    /// <summary>
    /// No prefab: make the bullet, a small trigger box, at _position, flying _angle around y from straight ahead (+z)
    /// </summary>
    public static BulletController Spawn(Vector3 _position, float _angle)
    {
        var _object = new GameObject("Bullet");
        _object.transform.position = _position;

        var _collider = _object.AddComponent<BoxCollider>();
        _collider.size = Vector3.one * 0.2f;
        _collider.isTrigger = true;

        var _bullet = _object.AddComponent<BulletController>();
        _bullet.direction = Quaternion.AngleAxis(_angle, Vector3.up) * Vector3.forward;
        _bullet.startPos = _position;
        return _bullet;
    }
    #endregion

    #region MonoBehaviour
    protected void Update()
    {
        cachedTransform.Translate(direction * speed * Time.deltaTime, Space.World);

        // Gone once well past the arena
        if(Vector3.Distance(startPos, cachedTransform.position) > maxDistance) { Destroy(cachedGameObject); }
    }

    protected void OnTriggerEnter(Collider _collider)
    {
        if(_collider.CompareTag("Monster"))
        {
            Singleton<MonsterController>.Instance.DecrementHP();
            Destroy(cachedGameObject);
        }
    }
    #endregion
}
