/*
 * Checks the shop scene through its buttons. OpenShop starts the game, grants currency and items
 * directly through IStore, then loads Purchase as the shop button does and waits until
 * PurchasePage has as many hammers as GamePlayScene.HammerCount, so every item exists before a
 * test touches it. Items are found by object name, such as hammer3, platform2 or ball0, and read
 * through their PlayerInfo; prices are paid from the vc balance and choices are saved as indexes
 * under PlayerPurchaseManager's keys. Popup returns the shared notification's description, the
 * text by which the tests tell purchase, failure, ad removal and restore apart.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop ("Purchase"), reached from the home screen as the shop button does.</summary>
public class ShopTests
{
    /// <summary>A first start, the given currency as a gift would pay it, then the shop.</summary>
    private static void OpenShop(int vc = 0, params string[] owned)
    {
        Harness.Start();
        // Granted before the scene loads, so the shop opens already showing it.
        Give(vc, owned);
        EnterShop();
    }

    private static void Give(int vc, params string[] owned)
    {
        IStore.Give("vc", vc);
        foreach (string id in owned)
        {
            // Each listed id is given once, which is how an item counts as owned.
            IStore.Give(id, 1);
        }
    }

    private static void EnterShop()
    {
        Harness.Command("click Navigation LoadLevel Purchase");
        // Waiting on the hammer count as well as the scene name means every hammer is registered
        // before items are looked up.
        Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "Purchase" && PurchasePage.hammers.Count == GamePlayScene.HammerCount));
    }

    private static PlayerInfo Item(string id)
    {
        return Harness.Obj(id).GetComponent<PlayerInfo>();
    }

    private static string Popup()
    {
        return Notification.Notify.UIPopUpDescription.text;
    }

    [Fact]
    public void OpeningShowsOwnedArtPricesLocksTheSavedChoiceAndTheBalance()
    {
        Harness.Start();
        Give(30, "hammer3");
        // The saved current hammer must come up selected when the shop opens.
        PlayerPrefs.SetInt(PlayerPurchaseManager.CURRENT_HAMMER, 3);
        EnterShop();

        PlayerInfo owned = Item("hammer3"), locked = Item("hammer5");
        Assert.False(owned.price.activeSelf || owned.lockedItemImage.activeSelf);
        Assert.Equal(Color.white, owned.itemImage.GetComponent<Image>().color);
        Assert.True(locked.price.activeSelf && locked.lockedItemImage.activeSelf);
        // The price text carries a trailing space: hammer5 shows "50 ".
        Assert.Equal("50 ", locked.price.GetComponent<Text>().text);
        Assert.Same(owned.selectedSprite, owned.bg.sprite);
        Assert.Same(Item("hammer0").deslectedSprite, Item("hammer0").bg.sprite);
        Assert.Equal("30", PurchasePage.Instance.UIStarBalance.text);

        // The balance label follows the store after a frame: 30 plus 20 shows 50.
        IStore.Give("vc", 20);
        Host.Frame();
        Assert.Equal("50", PurchasePage.Instance.UIStarBalance.text);
    }

    [Fact]
    public void TabsShowOneHolderAtATime()
    {
        OpenShop();
        PurchasePage page = PurchasePage.Instance;

        Harness.Command("click PurchasePage SelectBar PlatformTab");
        Assert.True(page.purchasePlatformHolder.activeSelf);
        Assert.False(page.purchaseHammerHolder.activeSelf || page.purchaseBallHolder.activeSelf);
        // The scroll view's content switches to the holder of the active tab.
        Assert.Same(page.purchasePlatformHolder.transform, page.scroll.content);
        // The face bar takes selectBarColor on the platform tab and deselectBarColor on the ball
        // tab.
        Assert.Equal(page.selectBarColor, page.faceBar.GetComponent<Image>().color);

        Harness.Command("click PurchasePage SelectBar BallTab");
        Assert.True(page.purchaseBallHolder.activeSelf && !page.purchasePlatformHolder.activeSelf);
        Assert.Equal(page.deselectBarColor, page.faceBar.GetComponent<Image>().color);
        // The balls get their status and the saved ball (0 when none is saved) is selected.
        Assert.Equal(new Color(0.4f, 0.4f, 0.4f, 1), Item("ball1").itemImage.GetComponent<Image>().color);
        Assert.Same(Item("ball0").selectedSprite, Item("ball0").bg.sprite);
    }

    [Fact]
    public void BuyingWithEnoughCurrencyPaysTheCatalogPriceAndMakesItCurrent()
    {
        // 60 against a price of 50 leaves 10 after the purchase.
        OpenShop(60);

        Harness.Command("click hammer3 Select");

        Assert.True(IStore.IsPurchased("hammer3"));
        Assert.Equal(10, IStore.GetBalance("vc"));
        // The bought item becomes current at once, saved as its index 3.
        Assert.Equal(3, PlayerPrefs.GetInt(PlayerPurchaseManager.CURRENT_HAMMER));
        Assert.Equal("Your item was purchased successfully.", Popup());
        Assert.True(Harness.Until(() => PurchasePage.Instance.UIStarBalance.gameObject.activeInHierarchy));
        Assert.Equal("10", PurchasePage.Instance.UIStarBalance.text);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TooLittleCurrencyShakesGivesNothingThenAVideoUnlocksIt()
    {
        // 10 is short of the price, so Select must charge nothing.
        OpenShop(10);

        Harness.Command("click hammer4 Select");

        Assert.False(IStore.IsPurchased("hammer4"));
        Assert.Equal(10, IStore.GetBalance("vc"));
        // The balance shakes and the not-enough sound plays, and the item offers an ad unlock.
        Assert.True(Harness.Obj("Balance").GetComponent<Animation>().isPlaying);
        Assert.True(SoundManager.Instance.notEnoughCurrency.isPlaying);
        Assert.True(Item("hammer4").adUnlock.activeSelf);

        // The ad unlock owns the item and makes it current without touching vc.
        Harness.Command("click hammer4 UnlockForAds");

        Assert.True(IStore.IsPurchased("hammer4"));
        Assert.Equal(10, IStore.GetBalance("vc"));
        Assert.Equal(4, PlayerPrefs.GetInt(PlayerPurchaseManager.CURRENT_HAMMER));
        Assert.False(Item("hammer4").adUnlock.activeSelf || Item("hammer4").lockedItemImage.activeSelf);
        Assert.Equal("Your item was purchased successfully.", Popup());
    }

    [Fact]
    public void SelectingAnOwnedItemMakesItCurrentWithoutCharge()
    {
        OpenShop(60, "platform2");

        Harness.Command("click PurchasePage SelectBar PlatformTab");
        // An owned item is selected without charge: the balance stays 60 and index 2 is saved.
        Harness.Command("click platform2 Select");

        Assert.Equal(60, IStore.GetBalance("vc"));
        Assert.Equal(2, PlayerPrefs.GetInt(PlayerPurchaseManager.CURRENT_PLATFORM));
        Assert.Same(Item("platform2").selectedSprite, Item("platform2").bg.sprite);
        Assert.Same(Item("platform0").deslectedSprite, Item("platform0").bg.sprite);
    }

    [Fact]
    public void PlayFromTheShopStartsPlayWithTheChosenHammerAndPlatform()
    {
        // Both items are owned, so the selections below cost nothing with a balance of 0.
        OpenShop(0, "hammer3", "platform2");
        Harness.Command("click hammer3 Select");
        Harness.Command("click PurchasePage SelectBar PlatformTab");
        Harness.Command("click platform2 Select");

        Harness.Command("click PurchasePage StartPlay");

        Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "GamePlay" && GlobalData.isInGamePlay));
        Transform models = Hammer.Instance.transform.GetChild(0), platforms = PinManager.Instance.platform.transform;
        // Each item's index is its child index: hammer3 is model child 3 and platform2 is platform
        // child 2.
        Assert.True(models.GetChild(3).gameObject.activeInHierarchy);
        Assert.False(models.GetChild(0).gameObject.activeSelf);
        Assert.True(platforms.GetChild(2).gameObject.activeInHierarchy);
        Assert.False(platforms.GetChild(0).gameObject.activeSelf);
        // Play started straight from the shop, so the home screen's play button stays hidden.
        Assert.False(HomeItems.Instance.play.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DefaultsAreOwnedAndFiftyUnlocksOneRandomItem()
    {
        Harness.Start();
        Assert.True(IStore.IsPurchased("hammer0") && IStore.IsPurchased("platform0"));
        GameObject button = BonusCurrency.Instance.unlockCharacterButton;
        // Hidden until vc reaches 50.
        Assert.False(button.activeSelf);

        IStore.Give("vc", 50);
        Assert.True(button.activeSelf);
        // The unlock spends the whole 50 and makes exactly one item other than the defaults owned
        // and current.
        Harness.Command("click PlayerPurchaseManager UnlockRandomCharacter");

        PlayerInfo[] unlocked = PlayerPurchaseManager.Instance.purchasableItems
            .Where(i => i.name != "hammer0" && i.name != "platform0" && IStore.IsPurchased(i.name))
            .Select(i => i.GetComponent<PlayerInfo>()).ToArray();
        Assert.Single(unlocked);
        // The saved key depends on whether the unlocked item is a hammer or a platform.
        string key = unlocked[0].myType == PType.HAMMER ? PlayerPurchaseManager.CURRENT_HAMMER : PlayerPurchaseManager.CURRENT_PLATFORM;
        Assert.Equal(unlocked[0].index, PlayerPrefs.GetInt(key));
        Assert.Equal(0, IStore.GetBalance("vc"));
        Assert.True(BonusCurrency.Instance.characterUnlockSuccess.activeSelf && !button.activeSelf);
    }

    [Fact]
    public void RemoveAdsUnpaidFailsAndPaidStopsTheInterstitials()
    {
        OpenShop();

        // Billing does not pay by default, so the purchase fails with the problem message after
        // showing the progress bar.
        Harness.Command("click PurchasePage RemoveAdPressed");
        Assert.True(Notification.Notify.UIParentProgressBar.activeSelf);
        Assert.Equal("There was a problem during the purchase.", Popup());
        Assert.False(IStore.IsPurchased(IStoreIDS.REMOVE_AD));

        // With billing paying, the same press removes the ads.
        Soomla.Store.SoomlaStore.BillingPays = true;
        string paid = Harness.Command("click PurchasePage RemoveAdPressed");
        Assert.Equal("All ads have been removed.", Popup());
        // Only this scene's IStoreEvents answers; the home screen's was destroyed with its scene.
        Assert.Single(paid.Split('\n'), line => line.Contains("Ad_Remove_Purchased"));

        Harness.Command("click Navigation LoadLevel GamePlay");
        Assert.True(Harness.Until(() => SceneManager.GetActiveScene().name == "GamePlay" && Manager.Instance != null));
        Harness.Command("click Manager PlayIsPressed");
        // The run's output shows the interstitial skipped because ads were removed.
        string round = Harness.Command("wait 10");
        Assert.Contains("Ad: interstitial skipped, ads removed", round);
        Assert.DoesNotContain("Ad: interstitial shown", round);
    }

    [Fact]
    public void RestoreShowsTheRestoredPopup()
    {
        OpenShop();

        // Restoring through IStoreEvents shows the restored message in the shared popup.
        Harness.Command("click IStoreEvents InitializeRestoreTransactionEvents");

        Assert.Equal("All your purchases have been restored.", Popup());
    }
}
