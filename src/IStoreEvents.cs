/*
 * Connects Soomla store events to the game's ad, analytics and notification code, and starts the
 * store with the IStoreCredits catalogue. A scene object attaches the purchase handlers in Start
 * and detaches them in OnDestroy. The restore handlers are attached only on request and guarded by
 * a static flag. The handlers for finished, cancelled or failed operations hide the progress bar
 * and then show a localized success or error pop-up. Purchases are told apart by comparing the
 * item ID with IStoreIDS constants.
 */
using com.ralvetro.services.Analytics;
using System.Collections;
using Soomla.Store;
using System.Linq.Expressions;
using UnityEngine;

public class IStoreEvents : MonoBehaviour
{
    /// <summary>
    /// Static, so it spans every instance and scene load. It is never cleared, and OnDestroy does
    /// not detach the restore handlers, so they stay attached to the instance that first asked for
    /// a restore.
    /// </summary>
    private static bool isRestoreTransactionInitialized;

    /// <summary>
    /// Handlers must be attached before Initialize so that OnSoomlaStoreInitialized is not missed.
    /// They are removed in OnDestroy, so the instance of a reloaded scene doesn't add duplicates.
    /// </summary>
    void Start()
    {
        StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
        StoreEvents.OnItemPurchaseStarted += OnItemPurchaseStarted;
        StoreEvents.OnItemPurchased += OnItemPurchased;
        StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
        StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;
        StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;

        // Later instances, such as one created after a scene reload, only reattach handlers; the
        // catalogue is passed to the store once per run.
        if (!SoomlaStore.Initialized)
        {
            SoomlaStore.Initialize(new IStoreCredits());
        }
    }

    void OnDestroy()
    {
        StoreEvents.OnSoomlaStoreInitialized -= OnSoomlaStoreInitialized;
        StoreEvents.OnItemPurchaseStarted -= OnItemPurchaseStarted;
        StoreEvents.OnItemPurchased -= OnItemPurchased;
        StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
        StoreEvents.OnUnexpectedStoreError -= OnUnexpectedStoreError;
        StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
    }

    private System.Collections.IEnumerator InitStuffs()
    {
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Restore handlers are attached only on request, and the static flag keeps them from being
    /// attached twice across instances. Every request then starts the restore.
    /// </summary>
    public void InitializeRestoreTransactionEvents()
    {
        if (!isRestoreTransactionInitialized)
        {   // To prevent multiple calls
            isRestoreTransactionInitialized = true;
            StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
            StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
        }
        SoomlaStore.RestoreTransactions();
    }

    private void OnSoomlaStoreInitialized()
    {
        // Both ad calls are skipped when no AdScheme instance exists at that moment. The
        // player-purchase check below does not depend on it.
        if (AdScheme.Instance)
        {
            AdScheme.Instance.Init();
            AdScheme.CheckToRemoveAd();
        }

        if (PlayerPurchaseManager.Instance != null)
        {
            PlayerPurchaseManager.Instance.CheckToShowPlayer();
        }
    }

    private void OnItemPurchaseStarted(PurchasableVirtualItem pv)
    {
        // Only the no-ads purchase shows a progress bar when it starts. The hide calls in the end
        // handlers run for every item, including items that never showed a bar.
        if (pv.ID == IStoreIDS.REMOVE_AD)
        {
            Notification.Notify.ShowProgressBar(isShowing => { });
        }
    }

    private void OnItemPurchased(PurchasableVirtualItem pv, string s)
    {
        Notification.Notify.HideProgressBar();
        // Checked before the other IDs: a no-ads purchase refreshes ad state at once instead of
        // waiting for the next store start, and it gets its own message.
        if (pv.ID == IStoreIDS.REMOVE_AD)
        {
            AdScheme.CheckToRemoveAd();
            AnalyticsService.Report("Ad_Remove_Purchased");
            Notification.Notify.OpenPopUp(
                Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)),
                Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.removed_all_ad)),
                Notification.TYPE.SUCCESS
                );
        }
        else
        {
            if (pv.ID == IStoreIDS.BUY_1000_STAR)
            {
                AnalyticsService.Report("Ruby_Purchased");
            }
            else
            {
                // Every item other than the no-ads unlock and the currency pack reports its
                // display name, so all hammers report "Hammer" and all platforms report
                // "Platform".
                AnalyticsService.ReportCharacterPurchase(pv.Name);
            }
            Notification.Notify.OpenPopUp(
                Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)),
                Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.successfully_purchased)),
                Notification.TYPE.SUCCESS
            );
        }
    }

    private void OnRestoreTransactionsStarted()
    {
        Notification.Notify.ShowProgressBar(isShowing => { });
    }

    private void OnMarketPurchaseCancelled(PurchasableVirtualItem pv)
    {
        // A cancelled market purchase shows the same message as an unexpected store error.
        Notification.Notify.HideProgressBar();
        Notification.Notify.OpenPopUp(
            Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)),
            Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_during_purchase)),
            Notification.TYPE.ERROR
        );
    }

    private void OnRestoreTransactionsFinished(bool success)
    {
        Notification.Notify.HideProgressBar();

        // The flag chooses between the restored-items message and the restore-problem message. In
        // both cases the bar from OnRestoreTransactionsStarted is hidden first.
        if (success)
        {
            Notification.Notify.OpenPopUp(
                Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)),
                Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.restored_all_items)),
                Notification.TYPE.SUCCESS
            );
        }
        else
        {
            Notification.Notify.OpenPopUp(
                Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)),
                Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_during_restore_purchase)),
                Notification.TYPE.ERROR
            );
        }
    }

    private void OnUnexpectedStoreError(int error)
    {
        Notification.Notify.HideProgressBar();
        Notification.Notify.OpenPopUp(
            Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)),
            Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_during_purchase)),
            Notification.TYPE.ERROR
        );
    }

    private void OnCurrencyBalanceChanged(VirtualCurrency vc, int balance, int amountAdded)
    {
    }
}
