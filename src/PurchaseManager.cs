/*
 * Sells and grants in-app products through Unity IAP. Start registers four product ids with this
 * object as the store's listener, and OnInitialized keeps the controller and extensions that the
 * price, buy and restore calls depend on. Buy only starts a purchase; the store answers later
 * through ProcessPurchase, which grants by product id into SaveManager and passes the StoreUI the
 * new energy counter text. When the StoreUI raises its show event, this fills in the same counter
 * text.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The store listener: initializes the store's products, buys and restores them and grants what
/// was paid.
/// </summary>
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    public static PurchaseManager Instance;

    public StoreUI storeUI;

    // In the order of the store's buttons: no ads first, infinite energy last.
    private const string NO_ADS = "noads";
    private const string ENERGY_10 = "energy10";
    private const string ENERGY_30 = "energy30";
    private const string INFINITY = "infinity";

    private IStoreController storeController;
    private IExtensionProvider storeExtensions;

    void Awake()
    {
        //Check if instance already exists
        if (Instance == null)
            //if not, set instance to this
            Instance = this;
        //If instance already exists and it's not this:
        else if (Instance != this)
            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a PurchaseManager.
            Destroy(gameObject);

        //Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        // Subscribed before initialization starts, so the counter can be filled in even while the
        // store is still initializing, because the handler reads only SaveManager.
        storeUI.ShowStoreEvent += OnShowStore;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Non-consumables (no ads, infinity) are owned once and can be restored; consumables (the
        // energy packs) can be bought repeatedly, each purchase adding energy in ProcessPurchase.
        builder.AddProduct(NO_ADS, ProductType.NonConsumable);
        builder.AddProduct(ENERGY_10, ProductType.Consumable);
        builder.AddProduct(ENERGY_30, ProductType.Consumable);
        builder.AddProduct(INFINITY, ProductType.NonConsumable);

        // Initialization finishes later: until OnInitialized runs, IsInitialized is false, so Buy
        // only logs and a restore reports nothing to restore. If it fails, OnInitializeFailed only
        // logs and the controller stays null.
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        return storeController != null && storeExtensions != null;
    }

    /// <summary>
    /// Precondition: IsInitialized() must be true and the id must be registered, since the
    /// controller is null before OnInitialized and WithID gives null for an unknown id.
    /// </summary>
    public string GetPriceForItem(string productId)
    {
        return storeController.products.WithID(productId).metadata.localizedPriceString;
    }

    public string GetCurrencyForItem(string productId)
    {
        return storeController.products.WithID(productId).metadata.isoCurrencyCode;
    }

    public void Buy(string productId)
    {
        if (!IsInitialized())
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            return;
        }

        Product product = storeController.products.WithID(productId);

        // WithID gives null for an id that was not registered in Start; availableToPurchase is
        // false when the store does not offer the product.
        if (product != null && product.availableToPurchase)
        {
            // The result comes later, through ProcessPurchase on success or OnPurchaseFailed
            // otherwise.
            storeController.InitiatePurchase(product);
        }
        else
        {
            Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
        }
    }

    public void TryToRestorePurchases()
    {
        if (!IsInitialized())
        {
            // Without an initialized store there is nothing to restore from, so the UI shows the
            // same message as an empty restore.
            storeUI.SayNothingToRestore();
            return;
        }

        // Restored products come back through ProcessPurchase.
        storeExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(restored =>
        {
            if (restored)
            {
                storeUI.SayRestored();
            }
            else
            {
                storeUI.SayNothingToRestore();
            }
        });
    }

    void OnShowStore(Text counter)
    {
        counter.text = GetCounterText();
    }

    string GetCounterText()
    {
        // Infinite energy takes precedence over the count: with InfinityCount true, 40 energy
        // still shows as ∞.
        return SaveManager.Instance.InfinityCount ? "∞" : SaveManager.Instance.EnergyCount.ToString();
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // An id that matches none of the four constants grants nothing but still refreshes the UI
        // and is completed.
        switch (args.purchasedProduct.definition.id)
        {
            case NO_ADS:
                SaveManager.Instance.NoAds = true;
                AdManager.Instance.OnPurchaseFinished();
                break;
            case ENERGY_10:
                // Consumables add to the balance: with 5 energy, buying energy10 leaves 15.
                SaveManager.Instance.EnergyCount += 10;
                break;
            case ENERGY_30:
                SaveManager.Instance.EnergyCount += 30;
                break;
            case INFINITY:
                SaveManager.Instance.InfinityCount = true;
                break;
        }

        storeUI.OnPurchaseFinished(GetCounterText());

        // Complete tells the store the purchase has been granted, so it is not delivered again;
        // SaveManager already holds the grant by this point.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.id, failureReason));
    }
}
