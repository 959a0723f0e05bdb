/*
 * Runs the coin shop. It offers four in-app coin packs through IAPManager, each linked to a fixed
 * coin amount. Start fills in the amounts and the store's localized prices. OnEnable and OnDisable
 * add and remove the purchase handlers in pairs, so a handler is attached only while the shop is
 * active. A completed purchase adds coins to the stock of item 15000, saves, and shows a result
 * popup.
 */
using System.Collections.Generic;
using TH;
using TH.DAO;
using Multilanguage;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using Multilanguage.Components.UI;

public class UIShop : MonoBehaviour {
    [SerializeField]
    ItemDataBase m_itemDataBase;

    [SerializeField]
    TMPStringSetting m_CoinsPark1Text;
    [SerializeField]
    TMPStringSetting m_CoinsPark1PriceText;

    [SerializeField]
    TMPStringSetting m_CoinsPark2Text;
    [SerializeField]
    TMPStringSetting m_CoinsPark2PriceText;

    [SerializeField]
    TMPStringSetting m_CoinsPark3Text;
    [SerializeField]
    TMPStringSetting m_CoinsPark3PriceText;

    [SerializeField]
    TMPStringSetting m_CoinsPark4Text;
    [SerializeField]
    TMPStringSetting m_CoinsPark4PriceText;

    void Start() {
        m_CoinsPark1Text.SetAttribute(m_CoinsPark1);
        m_CoinsPark2Text.SetAttribute(m_CoinsPark2);
        m_CoinsPark3Text.SetAttribute(m_CoinsPark3);
        m_CoinsPark4Text.SetAttribute(m_CoinsPark4);

        // Each product ID must be known to IAPManager, because the price is read straight from the
        // product it returns.
        m_CoinsPark1PriceText.SetText(IAPManager.Instance.GetProduct("coinspack1").metadata.localizedPriceString);
        m_CoinsPark2PriceText.SetText(IAPManager.Instance.GetProduct("coinspack2").metadata.localizedPriceString);
        m_CoinsPark3PriceText.SetText(IAPManager.Instance.GetProduct("coinspack3").metadata.localizedPriceString);
        m_CoinsPark4PriceText.SetText(IAPManager.Instance.GetProduct("coinspack4").metadata.localizedPriceString);
    }

    void OnEnable() {
        IAPManager.Instance.OnPurchaseCompletedEvent += OnProcessPurchase;
        IAPManager.Instance.OnPurchaseFailedEvent += OnPurchaseFailed;

    }

    void OnDisable() {
        // Removing the handlers here keeps repeated enables from adding them twice.
        IAPManager.Instance.OnPurchaseCompletedEvent -= OnProcessPurchase;
        IAPManager.Instance.OnPurchaseFailedEvent -= OnPurchaseFailed;
    }

    /// <summary>
    /// The coin amounts stand next to their buy methods. The same fields set the label in Start and
    /// the amount given in OnProcessPurchase.
    /// </summary>
    float m_CoinsPark1 = 10000f;
    public void BuyCoinsPack1() {
        IAPManager.Instance.Purchase("coinspack1");
    }

    float m_CoinsPark2 = 22000f;
    public void BuyCoinsPack2() {
        IAPManager.Instance.Purchase("coinspack2");
    }

    float m_CoinsPark3 = 36000f;
    public void BuyCoinsPack3() {
        IAPManager.Instance.Purchase("coinspack3");
    }

    float m_CoinsPark4 = 55000f;
    public void BuyCoinsPack4() {
        IAPManager.Instance.Purchase("coinspack4");
    }


    public PurchaseProcessingResult OnProcessPurchase(Product item) {
        try {
            // A product ID that matches none of the four packs adds 0 coins, but still saves and
            // shows the success popup.
            float quantityCoins = 0;

            if(item.definition.id == "coinspack1") {
                quantityCoins = m_CoinsPark1;
            }
            else if(item.definition.id == "coinspack2") {
                quantityCoins = m_CoinsPark2;
            }
            else if(item.definition.id == "coinspack3") {
                quantityCoins = m_CoinsPark3;
            }
            else if(item.definition.id == "coinspack4") {
                quantityCoins = m_CoinsPark4;
            }

            Singleton<PlayerDataManager>.Instance.itemsData.AddStock(15000, quantityCoins);
            Singleton<PlayerDataManager>.Instance.Save();

            UIManager.Instance.StackUI(UIType.PopupAccept, false, new Dictionary<string, object>() { { "description_text_id", "guipurchasesuccess_title_lbl" } });

            // Complete tells Unity IAP that the purchase was delivered.
            return PurchaseProcessingResult.Complete;
        }
        catch(System.Exception) {
            // Any exception while granting or saving returns Pending, so Unity IAP keeps the
            // purchase unconfirmed and it can be processed again later.
            return PurchaseProcessingResult.Pending;
        }
    }

    public void OnPurchaseFailed(Product item) {
        UIManager.Instance.StackUI(UIType.PopupAccept, false, new Dictionary<string, object>() { { "description_text_id", "guipurchasefailed_title_lbl" } });
    }
}
