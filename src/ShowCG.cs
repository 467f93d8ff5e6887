/*
 * Shows the current coin and gem totals and wires up navigation buttons. Awake registers the
 * component as Instance, makes sure a loaded PublicDataControl exists, writes its amounts into
 * txtCoin and txtGem, and attaches listeners that ask SceneAndWindowController to open Coin or Gem
 * or go back; Refresh redraws the totals.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShowCG : MonoBehaviour
{
    #region varibles

    public static ShowCG Instance;
    public Scale CurrentScale;

    public Text txtCoin;
    public Text txtGem;

    public OurScenes CoinScene;
    public OurScenes GemScene;

    public UnityEngine.UI.Button[] btnGotoCoin;
    public UnityEngine.UI.Button[] btnGotoGem;

    public UnityEngine.UI.Button[] btnGotoCoinWithBack;
    public UnityEngine.UI.Button[] btnGotoGemWithBack;

    public UnityEngine.UI.Button[] btnBack;

    public TapsellControl Tapsell;


    public static Stack<string> BackScene = new Stack<string>();

    #endregion varibles


    private void Awake()
    {
        Instance = this;

        // Resets Time.timeScale to 1 so that frame-time driven code, such as the fades that skip
        // frames with zero deltaTime, runs in this scene.
        Time.timeScale = 1;

        if (PublicDataControl.PDC == null)
        {
            PublicDataControl pdc = new PublicDataControl();
            // CurrentScale is set before Reload and before the totals below are formatted, since
            // the conversion factor stays 0 until then.
            pdc.CurrentScale = CurrentScale;
            pdc.Reload();
        }

        // The format groups thousands and always prints at least one digit, so 12345 shows as
        // 12,345 and 0 as 0, with the separator taken from the current culture.
        txtCoin.text = PublicDataControl.PDC.GetCoinReal().ToString("###,##0");
        txtGem.text = PublicDataControl.PDC.GetGemReal().ToString("###,##0");

        foreach (var item in btnGotoCoin)
        {
            item.onClick.AddListener(() => { GotoScene("Coin"); });
        }

        foreach (var item in btnGotoGem)
        {
            item.onClick.AddListener(() => { GotoScene("Gem"); });
        }

        foreach (var item in btnGotoCoinWithBack)
        {
            item.onClick.AddListener(() => { GotoSceneWithBack("Coin"); });
        }

        foreach (var item in btnGotoGemWithBack)
        {
            item.onClick.AddListener(() => { GotoSceneWithBack("Gem"); });
        }

        foreach (var item in btnBack)
        {
            item.onClick.AddListener(() => { SceneAndWindowController.Instance.Back(); });
        }

        if (Tapsell != null)
            Tapsell.OnFinishADPlay += Tapsell_OnFinishADPlay;
    }

    void Tapsell_OnFinishADPlay(string Source, bool complete, int Award, SellPrice Coin)
    {

    }

    public void GotoScene(string Target)
    {
        if (SceneAndWindowController.Instance != null)
            SceneAndWindowController.Instance.Show(Target);
    }

    public void GotoSceneWithBack(string Target)
    {
        if (SceneAndWindowController.Instance != null)
        {
            // Back is called before Show, so the current window is left before the target opens.
            SceneAndWindowController.Instance.Back();
            SceneAndWindowController.Instance.Show(Target);
        }
    }

    public void OnDestroy()
    {
        Instance = null;
    }

    public void Refresh()
    {
        txtCoin.text = PublicDataControl.PDC.GetCoinReal().ToString("###,##0");
        txtGem.text = PublicDataControl.PDC.GetGemReal().ToString("###,##0");
    }
}
