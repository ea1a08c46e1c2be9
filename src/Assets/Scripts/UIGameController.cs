using UnityEngine;

public class UIGameController : Singleton<UIGameController>
{
    #region Property
    public UIGamePanel[] panels;

    public UIWidget blocker, menuTitle;

    public UILabel spaceLabel, gameOverLabel;

    public float titleTweenTime = 0.5f;
    #endregion

    #region Main Methods
    public void BlockerOnOff(bool _on)
    {
        blocker.gameObject.SetActive(_on);
    }

    public void SetPanelActive(string _name, bool _active)
    {
        foreach(UIGamePanel _panel in panels)
        {
            if(_panel.name.Equals(_name)) { _panel.panel.gameObject.SetActive(_active); }
        }
    }

    /// <summary>
    /// Show or hide the menu title, at once or unfolding it in y
    /// </summary>
    public void ShowMenuTitle(bool _show, bool _tween)
    {
        GameObject _title = menuTitle.gameObject;
        LeanTween.cancel(_title);

        if(!_tween)
        {
            Helper.rescaleY(_title.transform, 1);
            _title.SetActive(_show);
        }
        else if(_show)
        {
            _title.SetActive(true);
            Helper.rescaleY(_title.transform, 0);
            LeanTween.scaleY(_title, 1, titleTweenTime)
                .setEase(LeanTweenType.easeOutQuad);
        }
        else
        {
            LeanTween.scaleY(_title, 0, titleTweenTime)
                .setEase(LeanTweenType.easeInQuad)
                .setOnComplete(() => _title.SetActive(false));
        }
    }

    /// <summary>
    /// "Press SPACE to ..." label, hidden when _to is null
    /// </summary>
    public void Label_PressSpaceTo(string _to)
    {
        spaceLabel.gameObject.SetActive(_to != null);
        if(_to != null) { spaceLabel.text = "Press SPACE to " + _to; }
    }

    public void SpaceLabel_GameOver()
    {
        spaceLabel.gameObject.SetActive(true);
        spaceLabel.text = "Press SPACE for the menu, R to play again";
    }

    public void SetGameOverLabel(bool _monsterDead, bool _humanDead)
    {
        gameOverLabel.gameObject.SetActive(true);
        if(_monsterDead && _humanDead) { gameOverLabel.text = "Draw!"; }
        else if(_monsterDead) { gameOverLabel.text = "Human Wins!"; }
        else { gameOverLabel.text = "Monster Wins!"; }
    }

    public void HideGameOverLabel()
    {
        gameOverLabel.gameObject.SetActive(false);
    }
    #endregion
}
