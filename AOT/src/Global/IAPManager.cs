/*
 * Registers the coin packs as consumable products with Unity Purchasing on Awake and survives
 * scene loads. The store answers through IStoreListener: OnInitialized hands over the controller
 * that GetProduct and Purchase go through, and purchase results are forwarded to whichever
 * delegates the shop has assigned.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Coin packs sold through Unity Purchasing; the shop listens to the two events.
/// </summary>
public class IAPManager : Singleton<IAPManager>, IStoreListener
{
    /// <summary>
    /// Each id is added as a Consumable product, so a pack can be bought again and again.
    /// </summary>
    [SerializeField] private string[] m_productIds = { "coinspack1", "coinspack2", "coinspack3", "coinspack4" };

    /// <summary>
    /// Set only by OnInitialized; GetProduct and Purchase both go through it.
    /// </summary>
    private IStoreController m_storeController;

    public Func<Product, PurchaseProcessingResult> OnPurchaseCompletedEvent;
    public Action<Product> OnPurchaseFailedEvent;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string productId in m_productIds)
        {
            builder.AddProduct(productId, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public Product GetProduct(string productId)
    {
        return m_storeController.products.WithID(productId);
    }

    public void Purchase(string productId)
    {
        m_storeController.InitiatePurchase(productId);
    }

    #region IStoreListener
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP initialization failed: " + error);
    }

    /// <summary>
    /// With no listener the purchase stays pending, so the store hands it over again later.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (OnPurchaseCompletedEvent == null)
        {
            return PurchaseProcessingResult.Pending;
        }
        // The listener's result is returned as is: Complete tells the store the pack is granted,
        // and Pending keeps it open.
        return OnPurchaseCompletedEvent(e.purchasedProduct);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (OnPurchaseFailedEvent != null)
        {
            OnPurchaseFailedEvent(product);
        }
    }
    #endregion
}
