/*
 * Shows fighter health as the X scale of two bars, and the beam gauge as a row of boxes switched
 * on or off.
 */
using UnityEngine;

public class UI3DGameController : Singleton<UI3DGameController>
{
    #region Property
    public Transform
        monsterHP,
        humanHP;

    public Transform[] beamPower;
    #endregion

    #region Main Methods
    public void UpdateMonsterHP(float _value)
    {
        Helper.rescaleX(monsterHP, _value);
    }

    public void UpdateHumanHP(float _value)
    {
        Helper.rescaleX(humanHP, _value);
    }

    public void UpdateBeamPower(int _value)
    {
        // Update each beam power box
        for(int i=0; i<beamPower.Length; i++)
        {
            // If the box 's index is lower than _value, active
            if(i < _value)
            {
                // Boxes below the value are shown: a value of 3 with 5 boxes shows indices 0 to 2,
                // and 0 hides them all.
                beamPower[i].gameObject.SetActive(true);
            }
            else
            {
                beamPower[i].gameObject.SetActive(false);
            }
        }
    }
    #endregion
}
