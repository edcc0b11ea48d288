/*
 * Shows the coin store and turns button presses into in-app purchases. OnButtonPressed_Buy maps
 * slots 0 to 4 to the five SKUs and asks SmartIAP to buy. Awake registers the static OnPurchase as
 * the success callback, which maps the SKU back to the same index in coins and price, logs the
 * spend and credits the coins. Show fills the first SlotCount slots, so coins, discounts and both
 * text arrays need at least SlotCount entries, and coins and price need at least five. Leaving
 * through DelayedExit can reopen the power-up dialog.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CoinShop : MonoBehaviour
{
    public RectTransform OpenPanel;
    public RectTransform OpenButton;

    /// <summary>
    /// Set by MorePowerupUI before it opens the shop; DelayedExit reopens that dialog and clears
    /// the flag.
    /// </summary>
    public static bool CameFromMorePowerUpUI = false;

    public static string SKU_Coin_XS = "puzzlemayor.coins.xs";
    public static string SKU_Coin_S = "puzzlemayor.coins.s";
    public static string SKU_Coin_M = "puzzlemayor.coins.m";
    public static string SKU_Coin_L = "puzzlemayor.coins.l";
    public static string SKU_Coin_XL = "puzzlemayor.coins.xl";

    public GameObject Root;
    public Text MoneyText;

    public int SlotCount;

    public Text[] textCoins;
    public Text[] textDiscounts;

    public int[] coins;
    public int[] discounts;

    public int[] price;

    [HideInInspector]
    public static CoinShop Instance;

    public bool IsVisible()
    {
        return Root.activeSelf;
    }

    public void OnOpenButtonPressed()
    {
        PopUps.HideWarnings();
        SoundManager.Play(SoundManager.Instance.ClipButtonClick);
        Show();
    }

    public void OnCloseButtonPressed()
    {
        SoundManager.Play(SoundManager.Instance.ClipButtonClick);
        Hide();
    }

    /// <summary>
    /// Indices outside 0 to 4 start no purchase.
    /// </summary>
    public void OnButtonPressed_Buy(int index)
    {
        string Sku = string.Empty;

        if (index == 0)
            SmartIAP.Instance().Purchase(Sku = SKU_Coin_XS);

        if (index == 1)
            SmartIAP.Instance().Purchase(Sku = SKU_Coin_S);

        if (index == 2)
            SmartIAP.Instance().Purchase(Sku = SKU_Coin_M);

        if (index == 3)
            SmartIAP.Instance().Purchase(Sku = SKU_Coin_L);

        if (index == 4)
            SmartIAP.Instance().Purchase(Sku = SKU_Coin_XL);
    }

    /// <summary>
    /// Credits nothing when no shop instance exists or the SKU matches none of the five, since amt
    /// stays 0; a coins entry of 0 likewise skips all tracking and crediting.
    /// </summary>
    public static void OnPurchase(string sku)
    {
        int amt = 0;

        if (Instance != null)
        {
            if (sku.Equals(SKU_Coin_XS))
            {
                amt = Instance.coins[0];
                PostInstallEvent.LogIAPSpent(Instance.price[0]);
            }


            if (sku.Equals(SKU_Coin_S))
            {
                amt = Instance.coins[1];
                PostInstallEvent.LogIAPSpent(Instance.price[1]);
            }


            if (sku.Equals(SKU_Coin_M))
            {
                amt = Instance.coins[2];
                PostInstallEvent.LogIAPSpent(Instance.price[2]);
            }


            if (sku.Equals(SKU_Coin_L))
            {
                amt = Instance.coins[3];
                PostInstallEvent.LogIAPSpent(Instance.price[3]);
            }

            if (sku.Equals(SKU_Coin_XL))
            {
                amt = Instance.coins[4];
                PostInstallEvent.LogIAPSpent(Instance.price[4]);
            }
        }

        if (amt > 0)
        {
            AppsFlyerHelper.TrackPurchase(sku);
            MixPanelHelper.GetDollarSpent(SmartIAP.Instance().GetItemPrice(sku));
            GameStat.AddMoney(amt, true);
            // In the GameSimple scene, stored previous game states are cleared after crediting.
            if (Application.loadedLevelName.Equals("GameSimple"))
                GameStateManager.ClearPreviousStates();

            if (Instance != null)
            {
                SoundManager.Play(SoundManager.Instance.ClipCombine);
                TextPopupManager.Instance.SpawnMoneyCollect(Instance.MoneyText.gameObject, "+" + amt, Color.yellow, 0.8f);
            }
        }
    }

    public void OnButtonPressed_Show()
    {
        PopUps.HideWarnings();
        // During the tutorial the button does nothing, not even the click sound.
        if (MatchCitySettings.IsTutorial == false)
        {
            SoundManager.Play(SoundManager.Instance.ClipButtonClick);
            Show();

            MixPanelHelper.TrackVisitStore();
        }
    }

    public void OnButtonPressed_Exit()
    {
        SoundManager.Play(SoundManager.Instance.ClipButtonClick);
        StartCoroutine(DelayedExit());
    }

    /// <summary>
    /// Waits for two end-of-frame points before hiding, then reopens MorePowerupUI if the purchase
    /// flow started there.
    /// </summary>
    IEnumerator DelayedExit()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Hide();

        if (CameFromMorePowerUpUI)
        {
            MorePowerupUI.Instance.Show();
            CameFromMorePowerUpUI = false;
        }
    }

    public void Show()
    {
        Root.gameObject.SetActive(true);

        for (int i = 0; i < SlotCount; i++)
        {
            textCoins[i].text = string.Empty + coins[i];
            textDiscounts[i].text = "save " + discounts[i] + "%";
        }
    }

    public void Update()
    {
        // Refreshed every frame whether open or not, so credited coins show at once.
        MoneyText.text = string.Empty + GameStat.Money;
        if (IsVisible() && Input.GetKeyDown(KeyCode.Escape))
        {
            OnButtonPressed_Exit();
        }
    }

    public void Hide()
    {
        Root.gameObject.SetActive(false);
    }

    void Awake()
    {
        Instance = this;
        // The assignment replaces any handler set earlier.
        SmartIAP.Instance().OnPurchaseSuccess = OnPurchase;
        Hide();
    }
}
