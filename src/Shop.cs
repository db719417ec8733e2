/*
 * Holds a copy of the shop's item table and tracks an earned-points balance reported through the
 * TapjoyAndroid plugin. The constructor subscribes to the plugin manager's static events and
 * requests the current balance. Each balance report is added to a total stored in PlayerPrefs and
 * then spent on the plugin side, and each earned-points event requests a fresh balance, which
 * repeats that cycle. The Checkout overloads look up an item by name or id and pass it to
 * Checkout(ShopItem).
 */
using UnityEngine;
using System.Collections.Generic;

public class Shop {
    public const string TAPJOY_POINTS = "tapjoy_points";

    private Dictionary<string, ShopItem> m_items;
    /// <summary>
    /// Last balance the plugin reported, which is the amount spent back to it.
    /// </summary>
    private int m_sessionTapjoyPoints;

    public Shop(Dictionary<string, ShopItem> p_items) {
        // The dictionary is copied, but the ShopItem objects inside it are shared with the
        // caller's table.
        m_items = new Dictionary<string, ShopItem> (p_items);
        AttachListeners();
        TapjoyAndroid.getTapPoints();
        m_sessionTapjoyPoints = 0;
    }

    private bool IsGoogleCheckoutSupported { get; set; }

    public Dictionary<string, ShopItem> items {
        get {
            return m_items;
        }
    }

    public int TapjoyPoints {
        get {
            // PlayerPrefs keeps the total across sessions; it reads 0 before anything is stored.
            return PlayerPrefs.GetInt(TAPJOY_POINTS, 0);
        }
        private set {
            PlayerPrefs.SetInt(TAPJOY_POINTS, value);
        }
    }

    private void BillingSupported(bool p_isSupported) {
        // Raises an event only when billing is reported as unsupported.
        if (!p_isSupported) {
            Game.GetInstance().AddEvent ("checkout_unsupported", new object[] {p_isSupported});
        }
    }

    private void PurchaseSucceeded(string p_productId) {
        Game.GetInstance().AddEvent ("checkout_success", new object[] {p_productId});
    }

    private void PurchaseCancelled(string p_productId){
        // Cancelled and failed purchases raise the same event name.
        Game.GetInstance().AddEvent("checkout_failed",new object[] {p_productId});
    }

    private void PurchaseFailed(string p_productId) {
        Game.GetInstance().AddEvent("checkout_failed",new object[] {p_productId});
    }

    private void PurchaseRefunded(string p_productId) {
        Game.GetInstance().AddEvent("checkout_refunded",new object[] {p_productId});
    }

    /// <summary>
    /// Moves the reported balance into the local total, then spends it through the plugin. For
    /// example, a report of 30 with a stored 100 saves 130 and spends 30.
    /// </summary>
    private void GetUpdatePointsEvent(int p_points) {
        m_sessionTapjoyPoints = p_points;
        TapjoyPoints += p_points;
        TapjoyAndroid.spendTapPoints(m_sessionTapjoyPoints);
    }

    private void GetUpdatePointsFailedEvent(string p_error) {
    }

    private void GetSpendPointsResponseEvent(string p_param) {
    }

    private void GetSpendPointsResponseFailedEvent(string p_error) {
    }

    private void EarnedTapPointsEvent(string p_param) {
        // Asks for the balance again, which arrives through GetUpdatePointsEvent.
        TapjoyAndroid.getTapPoints();
    }

    private void AttachListeners() {
        //TapjoyAndroid
        TapjoyAndroidManager.getUpdatePointsEvent += GetUpdatePointsEvent;
        TapjoyAndroidManager.getUpdatePointsFailedEvent += GetUpdatePointsFailedEvent;
        TapjoyAndroidManager.getSpendPointsResponseEvent += GetSpendPointsResponseEvent;
        TapjoyAndroidManager.getSpendPointsResponseFailedEvent += GetSpendPointsResponseFailedEvent;
        TapjoyAndroidManager.earnedTapPointsEvent += EarnedTapPointsEvent;
    }

    /// <summary>
    /// Must run before this object is discarded, because the static events otherwise keep calling
    /// it.
    /// </summary>
    public void DetachListeners() {
        //TapjoyAndroid
        TapjoyAndroidManager.getUpdatePointsEvent -= GetUpdatePointsEvent;
        TapjoyAndroidManager.getUpdatePointsFailedEvent -= GetUpdatePointsFailedEvent;
        TapjoyAndroidManager.getSpendPointsResponseEvent -= GetSpendPointsResponseEvent;
        TapjoyAndroidManager.getSpendPointsResponseFailedEvent -= GetSpendPointsResponseFailedEvent;
        TapjoyAndroidManager.earnedTapPointsEvent -= EarnedTapPointsEvent;
    }

    public void Checkout(ShopItem p_item) {
        switch (p_item.checkoutSource) {
            case ShopItem.CHECKOUTSRC_INGAME:
                break;

            case ShopItem.CHECKOUTSRC_GOOGLE:
                break;
            default:
                break;
        }
    }

    public void Checkout(string p_itemName) {
        // An unknown name throws KeyNotFoundException.
        Checkout(m_items[p_itemName]);
    }

    public void Checkout(int p_itemId) {
        ShopItem item = null;
        // Linear search that takes the first item with the id; if none matches, nothing happens.
        foreach (ShopItem currItem in m_items.Values) {
            if (currItem.id == p_itemId) {
                item = currItem;
                break;
            }
        }
        if (item != null) {
            Checkout(item);
        }
    }

    public override string ToString() {
        return string.Format ("[Shop: items={0}, TapjoyPoints={1}]", items, TapjoyPoints);
    }
}
