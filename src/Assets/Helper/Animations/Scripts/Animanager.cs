/*
 * Drives a legacy Animation component through named entries. Awake finds each entry's
 * AnimationState, fills in a missing clip from the state that carries the entry's name, applies
 * the entry's speed and wrap mode, and cross-fades to the entry at index play. Play and CrossFade
 * then turn an entry name into its clip name through GetReal before calling the component.
 */
using UnityEngine;

/// <summary>
/// One inspector entry, where name is the key that Get and GetReal look up.
/// </summary>
[System.Serializable]
public class Anim
{
    public string name;
    public AnimationClip clip;
    public WrapMode wrapMode;
    public AnimationBlendMode blend;
    public float speed;
}

public class Animanager : MonoBehaviour
{
    public int play;
    public Anim[] anims;
    new private Animation animation;

    #region Main Methods
    /// <summary>
    /// Returns the clip name of the first entry whose name matches and that has a clip. An entry
    /// with a matching name but no clip is skipped and the search goes on. Null comes back when
    /// nothing fits or anims is null.
    /// </summary>
    public string GetReal(string _animID)
    {
        if(anims != null)
        {
            foreach (Anim _anim in anims)
            {
                if (_anim.name.Equals(_animID))
                {
                    if (_anim.clip != null) { return _anim.clip.name; }
                }
            }
        }
        return null;
    }

    public Anim Get(string _animID)
    {
        if(anims != null)
        {
            foreach(Anim _anim in anims)
            {
                if(_anim.name.Equals(_animID))
                {
                    return _anim;
                }
            }
        }
        return null;
    }

    public float Play(string _animID)
    {
        string _animName = GetReal(_animID);
        animation.Play(_animName);
        return Helper.ClipLength(animation, _animName);
    }

    public float CrossFade(string _animID, float _fade)
    {
        string _animName = GetReal(_animID);
        animation.CrossFade(_animName, _fade);
        return Helper.ClipLength(animation, _animName);
    }
    
    public float CrossFade(string _animID)
    {
        return CrossFade(_animID, 0);
    }
    #endregion

    protected void Awake()
    {
        animation = GetComponent<Animation>();

        if (animation != null)
        {
            if (anims != null)
            {
                for (int i = 0; i < anims.Length; i++)
                {
                    Anim _anim = anims[i];
                    AnimationState _state = null;
                    // A set clip is looked up by its own name. Otherwise the entry name is tried,
                    // and the clip found is stored so that GetReal can resolve this entry later.
                    if (_anim.clip != null) { _state = animation[_anim.clip.name]; }
                    else
                    {
                        _state = animation[_anim.name];
                        if (_state != null) { _anim.clip = _state.clip; }
                    }

                    if (_state != null)
                    {
                        _state.speed = _anim.speed;
                        _state.wrapMode = _anim.wrapMode;
                    }
                }
                // Starts on the entry at index play, but only when that entry ends up with a clip.
                if (anims[play].clip != null) { animation.CrossFade(anims[play].clip.name); }
            }
        }
    }
}
