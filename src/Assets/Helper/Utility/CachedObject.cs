using UnityEngine;

public class CachedObject : MonoBehaviour
{
    #region Property
    private GameObject _cachedGameObject;
    private Transform _cachedTransform;
    private CharacterController _charControl;

    public GameObject cachedGameObject
    {
        get
        {
            if(_cachedGameObject == null) { _cachedGameObject = gameObject; }
            return _cachedGameObject;
        }
    }

    public Transform cachedTransform
    {
        get
        {
            if(_cachedTransform == null) { _cachedTransform = transform; }
            return _cachedTransform;
        }
    }

    public CharacterController charControl
    {
        get
        {
            if(_charControl == null) { _charControl = GetComponent<CharacterController>(); }
            return _charControl;
        }
    }
    #endregion
}
