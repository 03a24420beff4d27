// Stand-in for the ad service's Unity face: its flags and callbacks. Its Show requests are printed;
// the service's own calls (rest reminder, mini game, home buttons, icon) are delivered by the player.
using Stubs;
using UnityEngine;

public class ADControl
{
    public delegate void panelRestShow();
    public delegate void miniGame(string str);
    public delegate void iconShow(Sprite sprite);
    public delegate void homeButton(string buttonName, object[] obs);

    static ADControl instance = new ADControl();

    public event panelRestShow PanelRestShowCallBack;
    public event miniGame MiniGameCallBack;
    public event iconShow IconShowCallBack;
    public event homeButton HomeButtonCallBack;

    public bool IsCanShowRest { get; set; }
    public bool IsShow { get; set; }

    public static ADControl getInstance()
    {
        return instance;
    }

    internal static void reset()
    {
        instance = new ADControl();
    }

    public void ShowTableScreenEnum(string screen)
    {
        Engine.Print("ad: ShowTableScreenEnum " + screen);
    }

    public void ShowGameCenter()
    {
        Engine.Print("ad: ShowGameCenter");
    }

    public void ShowGameRecommend()
    {
        Engine.Print("ad: ShowGameRecommend");
    }

    public void ShowIconAD()
    {
        Engine.Print("ad: ShowIconAD");
    }

    public void ShowParentsCenter()
    {
        Engine.Print("ad: ShowParentsCenter");
    }

    /// <summary>The service's rest reminder, only while the game allows it.</summary>
    public void PanelRestShow()
    {
        if (IsCanShowRest)
        {
            PanelRestShowCallBack?.Invoke();
        }
    }

    public void MiniGame(string str)
    {
        MiniGameCallBack?.Invoke(str);
    }

    public void IconShow(Sprite sprite)
    {
        IconShowCallBack?.Invoke(sprite);
    }

    public void HomeButton(string buttonName, object[] obs)
    {
        HomeButtonCallBack?.Invoke(buttonName, obs);
    }
}
