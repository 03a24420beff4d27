/*
 * Runs the level-select map screen: on Start it takes over key input, lays out 23 level hooks
 * along a horizontal strip, and restores the strip's scroll offset from PlayerPrefs. Picking a
 * hook stores its number as the level, saves the scroll offset under the same key, then loads the
 * "game" scene once a loading panel reports "close". Back (button, A or Escape) loads "home". Both
 * exits drop the rest-panel handler that Start subscribed.
 */
using DG.Tweening;
using UnityEngine;

/**
 * 地图界面
 * 2015年12月25日 
*/
public class PanelMap : MonoBehaviour {

    public GameObject panelLoadingInstantiate;         //加载界面
    public GameObject panelExitInstantiate;            //退出界面
    private GameObject caller;

    public GameObject bg;
    public GameObject buttonBack;             //返回按钮
    public GameObject panelScroll;            //整个panelScroll
    public GameObject content; //整个content

    private GameObject currentAnimal;
    private float contentX;
    private static PanelLoading.panelClose amo;

    void Start()
    {
         ADControl.getInstance().ShowTableScreenEnum(TableScreenEnum.MAP.ToString());
        setCurrentGO();
        init();

        AudioManagerScript.getInstance().playEffect(2);
        AudioManagerScript.getInstance().setBGmusic(Exchange.isBGSound, "home");
        ADControl.getInstance().IsCanShowRest = true;
        ADControl.getInstance().PanelRestShowCallBack += onPanelRestShow;
    }

    private void onPanelRestShow()
    {
        // Blocks further rest prompts while this exit panel is open; the "quit" branch restores
        // both flags.
        ADControl.getInstance().IsCanShowRest = false;
        ADControl.getInstance().IsShow = true;
        GameObject panelExit = Instantiate(panelExitInstantiate);
        panelExit.GetComponent<PanelExit>().initDelegate("xiuxi", (string paras) =>
        {
            if (paras.Equals("quit"))
            {
                Destroy(panelExit);
                ADControl.getInstance().IsCanShowRest = true;
                ADControl.getInstance().IsShow = false;
            }
        });
    }

    private void setCurrentGO()
    {
        // Keeps the previous key receiver in caller before routing keys to this object.
        caller = keyMonitor.getInstance().CurrentReceiver;
        keyMonitor.getInstance().CurrentReceiver = gameObject;
    }

    private void onKeyCode(KeyCode kc)
    {
        if (kc == KeyCode.A || kc == KeyCode.Escape)
        {
            onButtonBack();
        }
    }

    private void init()
    {
        for (int i = 1; i <= 23; i++)
        {
            // Hooks sit 3.3 units apart from -3.47, so hook1 is at -3.47 and hook2 at -0.17; hooks
            // 11 and 22 are then moved off that line.
            content.transform.Find("hook" + i).gameObject.transform.localPosition = new Vector3((-3.47f + 3.3f * (i - 1)), 0, 0);
            if (i == 22)
            {
               // Hook22: -3.47 + 3.3*21 - 0.2 = 65.63, raised to y 0.74.
               content.transform.Find("hook" + i).gameObject.transform.localPosition = new Vector3((-3.47f + 3.3f * (i - 1) - 0.2f), 0.74f, 0);
            } 
            else if (i == 11)
            {
                // Hook11: -3.47 + 3.3*10 + 0.2 = 29.73, at y 0.18.
                content.transform.Find("hook" + i).gameObject.transform.localPosition = new Vector3((-3.47f + 3.3f * (i - 1) + 0.2f), 0.18f, 0);
            }

        }

        if (UIadaptation.IsScreenAbove16_9)
        {
            bg.transform.localScale = new Vector3(UIadaptation.ScreenScale_Base16_9, 1, 1);
        }

        Exchange.contentX = PlayerPrefs.GetFloat("KNApanelScorll", 0.0f);
        panelScroll.GetComponent<tk2dUIScrollableArea>().contentContainer.transform.localPosition = new Vector3(Exchange.contentX, 0, 0);
    }

    private void onScrollCallBack(tk2dUIScrollableArea source)
    {
    }

    private void onClickAn(tk2dUIItem button)
    {
        ADControl.getInstance().PanelRestShowCallBack -= onPanelRestShow;
        AudioManagerScript.getInstance().playOMAMapButton();
        // Drops the four-character prefix, so "hook12" gives 12; int.Parse throws if the rest is
        // not digits.
        int num = int.Parse(button.name.Substring(4, button.name.Length - 4));
        AudioManagerScript.getInstance().playAnimal(num);
        Exchange.levelNum = num;
        //保存该界面滚动的位置
        Exchange.contentX = panelScroll.GetComponent<tk2dUIScrollableArea>().contentContainer.transform.localPosition.x;
        PlayerPrefs.SetFloat("KNApanelScorll", Exchange.contentX);

        currentAnimal = null;
        ADControl.getInstance().IsCanShowRest = false;

        GameObject panLoading = Instantiate(panelLoadingInstantiate);
        panLoading.GetComponent<PanelLoading>().initDelegate((paras) =>{
            if (paras.Equals("close"))
            {
                // The scene changes only after the loading panel reports "close".
                Application.LoadLevel("game");
            }
        });
    }

    /**
    *返回按钮 
    */
    private void onButtonBack()
    {
        ADControl.getInstance().PanelRestShowCallBack -= onPanelRestShow;
        AudioManagerScript.getInstance().playOMAButton();
        Exchange.contentX = contentX;
        Application.LoadLevel("home");
    }
}
