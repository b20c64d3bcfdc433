using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases through the store: it offers the shop's cash rows and credits a paid one's coins or gems.
/// </summary>
public class PurchaserManager : MonoBehaviour, IStoreListener
{
    private DataManager m_DataManager;
    private IStoreController m_StoreController;

    private void Start()
    {
        m_DataManager = GameManager.instance.m_DataManager;

        // Every cash row of the shop is a consumable product.
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (DataShop data in m_DataManager.FindShops().Values)
        {
            if (data.GetPriceType == "cash")
            {
                builder.AddProduct(data.GetProductID, ProductType.Consumable);
            }
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyConsumable(string productId)
    {
        if (m_StoreController == null)
        {
            Debug.Log("BuyConsumable FAIL. Store not initialized.");
            return;
        }
        m_StoreController.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("Store initialized");
        m_StoreController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Store initialize failed : " + error);
    }

    /// <summary>
    /// Only a paid purchase arrives here. The coin packs give what BuyResources gives for them:
    /// resources row 4 gives 5000 coins and row 5 gives 50000; row 6 is the gem pack of 100.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string productId = e.purchasedProduct.definition.id;
        Debug.Log("ProcessPurchase : " + productId);

        foreach (DataShop data in m_DataManager.FindShops().Values)
        {
            if (data.GetPriceType != "cash" || data.GetProductID != productId || data.type != m_DataManager.GetResourcesType)
            {
                continue;
            }

            switch (data.index)
            {
                case 4:
                    m_DataManager.CoinPurchaseSuccess(5000);
                    break;
                case 5:
                    m_DataManager.CoinPurchaseSuccess(50000);
                    break;
                case 6:
                    m_DataManager.DiaPurchaseSuccess(100);
                    break;
            }
            // As after a coin or gem purchase, the merchant sees that something was bought.
            m_DataManager.WritePlayerSettingsData(4, MainTitleUIManager.DataKey.isNew, "true");
            MainTitleUIManager.AllDataUpdate();
            break;
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase failed : " + product.definition.id + " " + reason);
    }
}
