using UnityEngine;

public class HitBox : CachedObject
{
    #region Property
    public delegate void OnHit(Collider _collider);
    public event OnHit onHit, onHitStay;

    protected bool canDetect = true;
    #endregion

    #region MonoBehaviour
    protected void OnTriggerEnter(Collider _collider)
    {
        // If can't detect, skip all method below
        if(!canDetect) { return; }
        // Only the first enter is reported; detection stays off until a subclass turns canDetect
        // back on.
        canDetect = false;

        // Invoke unless the event is null
        if(onHit != null) { onHit(_collider); }
    }

    /// <summary>
    /// Stay events fire every physics step and ignore canDetect.
    /// </summary>
    protected void OnTriggerStay(Collider _collider)
    {
        // Invoke unless the event is null
        if(onHitStay != null) { onHitStay(_collider); }
    }
    #endregion
}
