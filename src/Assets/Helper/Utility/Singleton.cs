using UnityEngine;

public class Singleton<T> : CachedObject where T : CachedObject
{
    #region Property
    private static T _instance;

    /// <summary>
    /// The scene's T, found on first use and found again once that one is destroyed
    /// </summary>
    public static T Instance
    {
        get
        {
            if(_instance == null) { _instance = FindObjectOfType<T>(); }
            return _instance;
        }
    }
    #endregion
}
