/*
 * Registers every coin item and package id as a consumable product, starts Unity IAP, and keeps
 * the controller and extensions that OnInitialized hands back. Callers set a success action and
 * then call Purchase. The store answers later through ProcessPurchase, which runs and clears that
 * action, or through OnPurchaseFailed, which only clears it. A Purchase made before initialization
 * has finished only logs a warning.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases of the coin items and packages. The action set before a purchase runs only
/// when the store reports it paid.
/// </summary>
public class IAPManager : Singleton<IAPManager>, IStoreListener
{
    private IStoreController mStoreController;
    private IExtensionProvider mStoreExtension;

    private System.Action mPurchaseSuccessAction;

    #region UnityBaseFunctions

    protected override void OnInit()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        List<string> pids = IAPData.GetPIDs();
        pids.AddRange(PackageData.GetPIDs());
        for (int i = 0; i < pids.Count; ++i)
        {
            builder.AddProduct(pids[i], ProductType.Consumable);
        }

        // Initialization answers asynchronously through OnInitialized or OnInitializeFailed, so
        // mStoreController stays null until then.
        UnityPurchasing.Initialize(this, builder);
    }

    #endregion

    #region Purchase

    public void SetPurchaseSuccessAction(System.Action _action)
    {
        // Only one action can be pending, so setting another before the store answers replaces the
        // first.
        mPurchaseSuccessAction = _action;
    }

    public void Purchase(string _pid)
    {
        if (mStoreController == null)
        {
            Debug.LogWarning("IAPManager: store not initialized, " + _pid + " not bought");
            return;
        }

        Product product = mStoreController.products.WithID(_pid);
        if (product == null || product.availableToPurchase == false)
        {
            Debug.LogWarning("IAPManager: no product " + _pid);
            return;
        }

        mStoreController.InitiatePurchase(product);
    }

    public void restorePurchases()
    {
        if (mStoreExtension == null)
        {
            return;
        }

        // The restore result is only logged, and no success action runs from here.
        mStoreExtension.GetExtension<IGooglePlayStoreExtensions>().RestoreTransactions(_bResult =>
        {
            Debug.Log("IAPManager: restore " + (_bResult ? "done" : "failed"));
        });
    }

    #endregion

    #region IStoreListener

    public void OnInitialized(IStoreController _controller, IExtensionProvider _extensions)
    {
        mStoreController = _controller;
        mStoreExtension = _extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason _error)
    {
        Debug.LogWarning("IAPManager: store initialization failed, " + _error);
    }

    /// <summary>
    /// Runs the pending action once; a later purchase needs a new SetPurchaseSuccessAction.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _args)
    {
        // The field is cleared before the action runs, so an action that starts a new purchase can
        // set its own.
        System.Action action = mPurchaseSuccessAction;
        mPurchaseSuccessAction = null;
        if (action != null)
        {
            action();
        }

        // Complete tells the store the purchase is finished, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product _product, PurchaseFailureReason _reason)
    {
        mPurchaseSuccessAction = null;
        Debug.Log("IAPManager: purchase failed, " + _reason);
    }

    #endregion
}
