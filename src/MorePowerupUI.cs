/*
 * Offers more of one power-up. Show(type) stores the type, draws its title, sprite, description
 * and cost, and disables all game input until Hide re-enables it. Buying with coins deducts the
 * price and adds five uses. If the player is short, it sets CoinShop.CameFromMorePowerUpUI, hides
 * itself and opens the coin shop, whose exit brings this dialog back. Both the coin path and
 * EarnPowerUp call GameStateManager.OverrideCurrentPowerup after changing a slot's count.
 */
using UnityEngine;
using UnityEngine.UI;

public class MorePowerupUI : MonoBehaviour
{
    public GameObject Root;
    public Button ButtonCoins;
    public Button ButtonVideo;

    public Image image;
    public Text titleText;
    public Text titleBody;

    public Sprite spriteCrane;
    public Sprite spriteShuffle;
    public Sprite spriteHammer;
    public Sprite spriteBulldozer;

    public Text coinText;
    public Text costText;

    // make it private, not really usefull to player...
    private POWER_UP_TYPE powerUpType;

    [HideInInspector]
    public static MorePowerupUI Instance;

    public bool IsVisible()
    {
        return Root.activeSelf;
    }

    /// <summary>
    /// The price is read from the stored powerUpType: 100 for star, crane and bulldozer, 200 for
    /// shuffle, 999 for anything else.
    /// </summary>
    public int GetPowerupPrice(POWER_UP_TYPE PowerUpPrice)
    {
        if (powerUpType == POWER_UP_TYPE.POWER_UP_STAR)
            return 100;

        if (powerUpType == POWER_UP_TYPE.POWER_UP_CRANE)
            return 100;

        if (powerUpType == POWER_UP_TYPE.POWER_UP_BULLDOZER)
            return 100;

        if (powerUpType == POWER_UP_TYPE.POWER_UP_SHUFFLE)
            return 200;

        return 999;
    }

    public void OnButtonPressed(string type)
    {
        if (type.Equals("Coins"))
        {
            int price = GetPowerupPrice(powerUpType);
            // For example, with 150 coins a crane (100) is bought, leaving 50 and adding 5 uses,
            // while a shuffle (200) sends the player to the coin shop.
            if (GameStat.Money >= price)
            {
                GameStat.AddMoney(-price, false);
                PowerUpSlot.GetSlot(powerUpType).RemainingPowerUps += 5;
                SoundManager.Play(SoundManager.Instance.ClipButtonClick);

                UpdateRenderer();
                GameStateManager.OverrideCurrentPowerup();
                GameStat.BuyPowerupUsingCoinCounter++;
                // Previous game states are cleared after a coin purchase.
                GameStateManager.ClearPreviousStates();

                Hide();
            }
            else
            {
                CoinShop.CameFromMorePowerUpUI = true;
                Hide();

                CoinShop.Instance.OnButtonPressed_Show();
            }
        }
        if (type.Equals("Video"))
            ADS.Instance.PlayRewardVideoAd();
        if (type.Equals("Exit"))
        {
            Hide();
            SoundManager.Play(SoundManager.Instance.ClipButtonClick);
        }
        // Runs for every button, Exit included, so the labels match the current type even while
        // hidden.
        UpdateRenderer();
    }

    void UpdateRenderer()
    {
        if (powerUpType == POWER_UP_TYPE.POWER_UP_CRANE)
        {
            titleText.text = "CRANE POWERUP";
            image.sprite = spriteCrane;
            titleBody.text = "Pick up a tile.\n\n";
        }

        // POWER_UP_STAR is presented with the hammer title and sprite.
        if (powerUpType == POWER_UP_TYPE.POWER_UP_STAR)
        {
            titleText.text = "HAMMER POWERUP";
            image.sprite = spriteHammer;
            titleBody.text = "Wild card tile.\nUse it to match any\n2 exact tiles.";
        }
        if (powerUpType == POWER_UP_TYPE.POWER_UP_SHUFFLE)
        {
            titleText.text = "SHUFFLE POWERUP";
            image.sprite = spriteShuffle;
            titleBody.text = "Shuffle the board around.\n\n";
        }
        if (powerUpType == POWER_UP_TYPE.POWER_UP_BULLDOZER)
        {
            titleText.text = "BULLDOZER POWERUP";
            image.sprite = spriteBulldozer;
            titleBody.text = "Clear a tile.\n\n";
        }

        costText.text = string.Empty + GetPowerupPrice(powerUpType);
    }

    public void Update()
    {
        if (IsVisible())
        {
            coinText.text = string.Empty + GameStat.Money;
        }

        if (IsVisible() && Input.GetKeyDown(KeyCode.Escape))
            OnButtonPressed("Exit");
    }

    public void Show()
    {
        PopUps.HideWarnings();
        Root.gameObject.SetActive(true);

        UpdateRenderer();
        // Called directly so the coin text is filled in the same frame, since Update writes it
        // only while Root is active.
        Update();

        InputManager.SetEnabledAllInput(false, false);
    }

    public void Show(POWER_UP_TYPE _type)
    {
        powerUpType = _type;
        Show();
    }

    public void Hide()
    {
        Root.gameObject.SetActive(false);
        InputManager.SetEnabledAllInput(true, true);
    }

    /// <summary>
    /// Adds one use of the stored type, instead of the five a coin purchase gives, then closes the
    /// dialog.
    /// </summary>
    public void EarnPowerUp()
    {
        PowerUpSlot.GetSlot(powerUpType).RemainingPowerUps++;
        SoundManager.Play(SoundManager.Instance.ClipButtonClick);
        GameStateManager.OverrideCurrentPowerup();
        Hide();
    }

    void Awake()
    {
        Instance = this;
        Hide();
    }
}
