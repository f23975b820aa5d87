/*
 * Sells nine consumable store products through Unity IAP and grants their in-game rewards when a
 * purchase comes back. A persistent singleton registers the products. BuyGem or BuyPakage then
 * start a purchase, and the store answers through ProcessPurchase or OnPurchaseFailed. Purchases
 * started here set checkReceipt, so they are first posted to a validation server before
 * handlePurchaseSuccess runs, while restored purchases go straight to it. The loadingBlockOn and
 * loadingBlockOff callbacks bracket each flow, and the static store controller and extension
 * provider are shared by every buy and restore path.
 */
using UnityEngine;
using System.Collections;
using NorvelixLibrary;
using Percent;
using Y_UIU;
using UnityEngine.Purchasing;
using System;

public class IapManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Picks the route ProcessPurchase takes: true (set by BuyProductID) sends the purchase through
    /// server validation, false (set by both restore paths) grants it at once.
    /// </summary>
    bool checkReceipt;
    #region Tracking
    /// <summary>
    /// Fetched in Awake on the surviving instance only and used to report fresh purchases in
    /// handlePurchaseSuccess.
    /// </summary>
    PercentTracker percentTracker;
    #endregion


    public string androidPublicKey;
    /// <summary>
    /// Store product ids set in the Inspector; the same string serves as the Unity IAP id and the
    /// Google Play id, and handlePurchaseSuccess matches on these exact values.
    /// </summary>
    public string inapp_gem_0, inapp_gem_1, inapp_gem_2, inapp_gem_3, inapp_gem_4;
    public string inapp_package_0, inapp_package_1, inapp_package_2, inapp_package_3;
    string receiptUrl = "https://api.receipts.example/v3/receipt/validation";
    string receiptDevUrl = "https://dev.receipts.example/v3/receipt/validation";
    string gameID = string.Empty;
    /// <summary>
    /// Default sent to the validation server when UUIDLoader has no UUID; a loaded UUID overwrites
    /// it before each purchase and each validation request.
    /// </summary>
    string uuid = "0000";

    /// <summary>
    /// Static, so the controller outlives scene changes and is shared with any later instance; it
    /// is null until OnInitialized runs and again after OnApplicationQuit.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    private static IapManager sInstance;
    public static IapManager Instance
    {
        get
        {
            return sInstance;
        }
        // The setter discards its value, so sInstance changes only in Awake.
        private set { }
    }

    /// <summary>
    /// Optional UI hooks: On is raised when a buy or restore starts, and every ending path
    /// (failure, validation result, timeout, restore callback) raises Off.
    /// </summary>
    public System.Action loadingBlockOn;
    public System.Action loadingBlockOff;

    private void Awake()
    {
        // Keeps one manager across scenes: the first instance registers and persists, and any
        // later copy destroys itself before its Start can run.
        if (sInstance == null)
        {
            percentTracker = GetComponent<PercentTracker>();
            sInstance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        // Initialization runs only while no controller is stored, so returning to a scene with a
        // fresh copy does not register the products twice.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // Needs both the controller and the extension provider; with only one set, initialization
        // is requested again.
        if (IsInitialized())
        {
            Debug.Log("init return");
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Each id is registered as consumable, so the store allows buying it again after
        // ProcessPurchase returns Complete.
        builder.AddProduct(inapp_gem_0, ProductType.Consumable, new IDs() { { inapp_gem_0, GooglePlay.Name } });
        builder.AddProduct(inapp_gem_1, ProductType.Consumable, new IDs() { { inapp_gem_1, GooglePlay.Name } });
        builder.AddProduct(inapp_gem_2, ProductType.Consumable, new IDs() { { inapp_gem_2, GooglePlay.Name } });
        builder.AddProduct(inapp_gem_3, ProductType.Consumable, new IDs() { { inapp_gem_3, GooglePlay.Name } });
        builder.AddProduct(inapp_gem_4, ProductType.Consumable, new IDs() { { inapp_gem_4, GooglePlay.Name } });

        builder.AddProduct(inapp_package_0, ProductType.Consumable, new IDs() { { inapp_package_0, GooglePlay.Name } });
        builder.AddProduct(inapp_package_1, ProductType.Consumable, new IDs() { { inapp_package_1, GooglePlay.Name } });
        builder.AddProduct(inapp_package_2, ProductType.Consumable, new IDs() { { inapp_package_2, GooglePlay.Name } });
        builder.AddProduct(inapp_package_3, ProductType.Consumable, new IDs() { { inapp_package_3, GooglePlay.Name } });

        // The Google Play configuration receives the Inspector public key, which
        // handlePurchaseSuccess also passes to the receipt tracker.
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(androidPublicKey);

        // Asynchronous: the result arrives later in OnInitialized or OnInitializeFailed, and until
        // then BuyProductID takes its not-initialized path.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        Debug.Log("m_StoreExtensionProvider : " + !(m_StoreController == null));
        Debug.Log("m_StoreExtensionProvider : " + !(m_StoreExtensionProvider == null));

        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyGem(int num)
    {
        // Indices 0 to 4 map to the five gem products; any other value does nothing and leaves the
        // loading block untouched.
        switch (num)
        {
            case 0:
                //$0.99
				BuyProductID(inapp_gem_0);
                break;
            case 1:
                //$2.99
                BuyProductID(inapp_gem_1);
                break;
            case 2:
                //$4.99
                BuyProductID(inapp_gem_2);
                break;
            case 3:
                //$19.99
                BuyProductID(inapp_gem_3);
                break;
            case 4:
		        //$29.99
                BuyProductID(inapp_gem_4);
                break;
        }

 
    }

    public void BuyPakage(int num)
    {
        // Indices 0 to 3 map to the four packages; other values are ignored.
        switch (num)
        {
            case 0:
                //$2.99
                BuyProductID(inapp_package_0);
                break;
            case 1:
                //$4.99
                BuyProductID(inapp_package_1);
                break;
            case 2:
                //9.99
                BuyProductID(inapp_package_2);
                break;
            case 3:
                //15.99
                BuyProductID(inapp_package_3);
                break;
        }

 
    }

    private void BuyProductID(string productId)
    {
        // Game id and UUID are refreshed here and again in sendPostReceipt, because the validation
        // request may start long after this call.
        gameID = Config.GAME_ID.ToString ();
        if (UUIDLoader.hasUUID ()) {
            uuid = UUIDLoader.tryGetUUID ();
        }
        // Marks this flow as a new purchase, so ProcessPurchase validates the receipt before any
        // reward is granted.
        checkReceipt = true;
        if (loadingBlockOn != null) {
            loadingBlockOn ();
        }

        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // A product that is unknown or unavailable ends the flow here, turning off the loading
            // block that was raised above.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // isBuy tells handlePurchaseSuccess to send tracking events; restored or replayed
                // purchases reach it with isBuy false and give only the reward.
                isBuy = true;

				// The result comes back asynchronously, so the loading block stays on until
				// ProcessPurchase's flow or OnPurchaseFailed turns it off.
				m_StoreController.InitiatePurchase(product);
            }
            else
            {
                if (loadingBlockOff != null)
                {
                    loadingBlockOff();
                }
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
			Debug.Log("BuyProductID FAIL. Not initialized.");
            if (loadingBlockOff != null)
            {
				loadingBlockOff();
            }
        }
    }

    public void MakeAndroidRestore()
    {
        // RestoreCheck turns checkReceipt off and holds the loading block for one second; the
        // transaction log is cleared right after, and any exception is only logged.
        RestoreCheck();
        {
            try
            {
                UnityPurchasing.ClearTransactionLog();

            }
            catch (Exception e2)
            {
                Debug.Log(e2);
            }
        }

   


    }


    public void RestorePurchases() 
    {
        // Purchases replayed by the restore reach ProcessPurchase with this false, so
        // handlePurchaseSuccess grants them without a server check.
        checkReceipt = false;
        if (loadingBlockOn != null)
        {
            loadingBlockOn();
        }

        if (!IsInitialized()) 
        {
            Debug.Log ("RestorePurchases FAIL. Not initialized.");
            if (loadingBlockOff != null)
            {
                loadingBlockOff();
            }
            return;
        }

        // Only Apple players have a restore call here; each restored transaction arrives through
        // ProcessPurchase before or around this callback.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) 
        {
			Debug.Log ("RestorePurchases started ...");

				var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
				apple.RestoreTransactions((result) => {
					Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
					if (result) 
					{
						Debug.Log("****************\t\t\tRestore Successsss\t\t\t****************");
						if (loadingBlockOff != null) {
							loadingBlockOff();
						}
						// This does not mean anything was restored,
						// merely that the restoration process succeeded.
					} 
					else 
					{
						// Restoration failed.
						Debug.Log("****************\t\t\tRestore Failedddddd\t\t\t****************");
						if (loadingBlockOff != null) {
							loadingBlockOff();
						}
			
					}
				});
        }
        else
        {
            // On other platforms the block is dropped right away, since there is nothing to wait
            // for.
            if (loadingBlockOff != null) 
            {
                loadingBlockOff();
            }

            Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }



    public void RestoreCheck()
    {
        // Any purchase the store replays during this window skips validation and is granted
        // directly.
        checkReceipt = false;
        if (loadingBlockOn != null) 
        {
            loadingBlockOn ();
        }
        StartCoroutine (RestoreCheckDirection());
    }





    private System.Collections.IEnumerator RestoreCheckDirection()
    {

        // WaitForSeconds uses scaled time, so a time scale of 0 would keep the loading block up.
        yield return new WaitForSeconds(1);
        if (loadingBlockOff != null)
        {
            loadingBlockOff();
        }
    }




    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Both references are kept statically; IsInitialized becomes true only once this has run.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Turns off a loading block that a purchase or restore may have raised while
        // initialization was pending.
        if (loadingBlockOff != null)
        {
            loadingBlockOff();
        }
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Returning Complete right away tells Unity IAP the purchase is finished, while the
        // validation coroutine reports its result in later frames.
        if (checkReceipt)
        {
            StartCoroutine(sendPostReceipt(args));
        }
        else {
            handlePurchaseSuccess(args);
        }
        return PurchaseProcessingResult.Complete;


    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed");
        if (loadingBlockOff != null)
        {

            loadingBlockOff();
        }
    }


    void OnApplicationQuit()
    {
        // Clears the shared static references, so a later Start finds them null and calls
        // InitializePurchasing again.
        m_StoreController = null;
        m_StoreExtensionProvider = null;
    }

    System.Collections.IEnumerator sendPostReceipt(PurchaseEventArgs args)
    {
        Debug.Log("Start receipt validation");
        // The platform field is always "android" and the payload is always built in the Android
        // format, whatever the running platform.
        string os = "android";
        string payload = buildAndroidPayload(args);

        Debug.Log("receipt payload : " + payload);

        gameID = Config.GAME_ID.ToString();
        if (UUIDLoader.hasUUID())
        {
            uuid = UUIDLoader.tryGetUUID();
        }

        WWWForm data = new WWWForm();
        data.AddField("os", os);
        data.AddField("gameId", gameID);
        data.AddField("uuid", uuid);
        data.AddField("payload", payload);
        string url = receiptUrl;
        string tempUrl = url + data.data.ToString ();
        Debug.Log("url : " + tempUrl);

        // Development builds post to the dev endpoint, release builds to receiptUrl.
        if (Debug.isDebugBuild)
        {
            url = receiptDevUrl;
        }

        WWW www = new WWW (url, data);

        float timer = 0.0f;

        // Time.deltaTime accumulates per frame, so the limit is about 10 seconds of frame time;
        // once it passes, the reward is granted without a server answer.
        while (!www.isDone) 
        {
            if (timer > 10.0f)
            {
                Debug.Log ("Receipt request time expired");
                handlePurchaseSuccess (args);
                www.Dispose ();
                yield break;
            }
            timer += Time.deltaTime;
            yield return null;
        }
        yield return www;
        // Exact, case-sensitive match: only the body "false" withholds the reward, and that path
        // only turns off the loading block.
        if (www.text.Equals("false"))
        {
            www.Dispose ();
            if (loadingBlockOff != null) 
            {
                loadingBlockOff ();
            }
            yield break;
        }
        else if(www.text.Equals("true"))
        {
            Debug.Log("Receipt validation SUCCESS. It's valid receipt.");
            if (loadingBlockOff != null)
            {
                loadingBlockOff();
            }
            handlePurchaseSuccess(args);
        }
        else
        {
            Debug.Log("Receipt validation No Response.");
            handlePurchaseSuccess(args);
        }

        www.Dispose ();

    }

    /// <summary>
    /// Builds a JSON string with packageName, productId and token; the token is pulled from the raw
    /// receipt by string edits, not by a JSON parser.
    /// </summary>
    string buildAndroidPayload(PurchaseEventArgs args)
    {
        System.Text.StringBuilder payload = new System.Text.StringBuilder();
        payload.Append("{\"packageName\":\"");
        payload.Append(Application.identifier);
        payload.Append("\",\"productId\":\"");
        payload.Append(args.purchasedProduct.definition.id);
        payload.Append("\",\"token\":\"");

        string transactionId = args.purchasedProduct.receipt;

        string temp = args.purchasedProduct.receipt;
        Boomlagoon.JSON.JSONObject receiptJSON = Boomlagoon.JSON.JSONObject.Parse (temp);
        string googlePayload = receiptJSON.GetString ("Payload");

		Debug.Log("receipt: " + transactionId);
		// Backslashes are stripped so escaped quotes in the nested receipt become plain quotes
		// that the Replace patterns below can match.
		string tempToken = transactionId.Replace ("\\", string.Empty);
		string[] splitToken = tempToken.Split (new char[] { ',' });
		string selectedToken = string.Empty;
		// If several comma-separated pieces contain purchaseToken, the last one wins; if none do,
		// the token stays empty.
		for (int i = 0; i < splitToken.Length; i++)
		{
			if (splitToken [i].Contains ("purchaseToken")) {
				selectedToken = splitToken [i];
			}
        }

	   	// Example: the piece "purchaseToken":"abc"}" loses its key prefix here and its trailing
	   	// quote-brace-quote next, leaving abc.
	   	selectedToken = selectedToken.Replace ("\"purchaseToken\":\"", string.Empty);
		string finalToken = selectedToken.Replace ("\"}\"", string.Empty);
		payload.Append(finalToken);

        payload.Append("\"}");
        Debug.Log("Payload: " + payload);


        return payload.ToString();
    }

    /// <summary>
    /// Set only by BuyProductID when a purchase is actually initiated, and reset at the end of
    /// handlePurchaseSuccess.
    /// </summary>
    bool isBuy;

    /// <summary>
    /// Matches the purchased id ordinally against the nine Inspector ids, posts reward events for
    /// the first match, and sends tracking only when isBuy is set.
    /// </summary>
    void handlePurchaseSuccess(PurchaseEventArgs args)
    {
        bool success = true;
        if (string.Equals(args.purchasedProduct.definition.id, inapp_gem_0, StringComparison.Ordinal))
		{
			// Gem products show the reward UI and then add the gem amount taken from
			// VarList.inAppGemAmount at the product's index.
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this, VarList.inAppGemAmount[0]);
            if (isBuy)
            {
                // Tracking sends a hard-coded price string and "Consume"; gem purchases also pass
                // that price to LogEvent, while packages pass an empty string.
                M_AppsFlyer.Instance.ValidateReceipt(androidPublicKey, args, "0.99", "Consume");
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                GoogleAnalyticsV3.instance.LogEvent("Purchase", "gem0", "0.99", 1);
                
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_gem_1, StringComparison.Ordinal))
		{
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this, VarList.inAppGemAmount[1]);
            if (isBuy)
            {
                M_AppsFlyer.Instance.ValidateReceipt(androidPublicKey, args, "2.99", "Consume");
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                GoogleAnalyticsV3.instance.LogEvent("Purchase", "gem1", "2.99", 1);
                
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_gem_2, StringComparison.Ordinal))
		{
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this, VarList.inAppGemAmount[2]);
            if (isBuy)
            {
                M_AppsFlyer.Instance.ValidateReceipt(androidPublicKey, args, "4.99", "Consume");
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                GoogleAnalyticsV3.instance.LogEvent("Purchase", "gem2", "4.99", 1);
                
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_gem_3, StringComparison.Ordinal))
		{
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this, VarList.inAppGemAmount[3]);
            if (isBuy)
            {
                M_AppsFlyer.Instance.ValidateReceipt(androidPublicKey, args, "19.99", "Consume");
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                GoogleAnalyticsV3.instance.LogEvent("Purchase", "gem3", "19.99", 1);
               
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_gem_4, StringComparison.Ordinal))
		{
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this, VarList.inAppGemAmount[4]);
            if (isBuy)
            {
                M_AppsFlyer.Instance.ValidateReceipt(androidPublicKey, args, "29.99", "Consume");
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                GoogleAnalyticsV3.instance.LogEvent("Purchase", "gem4", "29.99", 1);
                
            }
        }


        else if (string.Equals(args.purchasedProduct.definition.id, inapp_package_0, StringComparison.Ordinal))
		{
			// Packages show the reward UI twice (false, then true), then add gems and coins; the
			// coin amount is read from inAppPackageHeartAmount and cast to float.
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, true);
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this, VarList.inAppPackageGemAmount[0]);
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_COIN_UI, this, (float)VarList.inAppPackageHeartAmount[0]);
			// 2.99$
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_PACKAGE, this, 0);
            if (isBuy)
            {
                M_AppsFlyer.Instance.ValidateReceipt(androidPublicKey, args, "2.99", "Consume");
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                GoogleAnalyticsV3.instance.LogEvent("Purchase", "pack0", string.Empty, 1);
                
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_package_1, StringComparison.Ordinal))
        {
			// Spawns one SPECIAL creature at the screen centre, 5 units from the camera, and uses
			// the current count of active SPECIAL lives as its slot.
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_ANIMAL, this, new CreateLive(LiveType.SPECIAL, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.SPECIAL].Count, 1, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 5f)), true));
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, true);
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this, VarList.inAppPackageGemAmount[1]);
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_COIN_UI, this, (float)VarList.inAppPackageHeartAmount[1]);
			// 4.99$
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_PACKAGE, this, 1);
            if (isBuy)
            {
                M_AppsFlyer.Instance.ValidateReceipt(androidPublicKey, args, "4.99", "Consume");
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                GoogleAnalyticsV3.instance.LogEvent("Purchase", "pack1", string.Empty, 1);
                
            }

        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_package_2, StringComparison.Ordinal))
        {
			// Spawns five eggs in a row at x offsets -6, -3, 0, 3 and 6 from the screen centre;
			// each reads the egg count at the moment it is posted.
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_ANIMAL, this, new CreateLive(LiveType.EGG, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.EGG].Count, 0, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 5f)) + new Vector3(-6, 0), true));
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_ANIMAL, this, new CreateLive(LiveType.EGG, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.EGG].Count, 1, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 5f)) + new Vector3(-3f, 0), true));
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_ANIMAL, this, new CreateLive(LiveType.EGG, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.EGG].Count, 2, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 5f)) + new Vector3(0, 0), true));
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_ANIMAL, this, new CreateLive(LiveType.EGG, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.EGG].Count, 3, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 5f)) + new Vector3(3f, 0), true));
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_ANIMAL, this, new CreateLive(LiveType.EGG, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.EGG].Count, 4, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 5f)) + new Vector3(6, 0), true));
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, true);
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this, VarList.inAppPackageGemAmount[2]);
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_COIN_UI, this, (float)VarList.inAppPackageHeartAmount[2]);
			// 9.99$
            if (isBuy)
            {
                M_AppsFlyer.Instance.ValidateReceipt(androidPublicKey, args, "9.99", "Consume");
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                GoogleAnalyticsV3.instance.LogEvent("Purchase", "pack2", string.Empty, 1);
               
            }

        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_package_3, StringComparison.Ordinal))
        {
            M_DataManager dataManager = M_DataManager.Instance;
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this, VarList.inAppPackageGemAmount[3]);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_COIN_UI, this, (float)VarList.inAppPackageHeartAmount[3]);

            // Golden package: bumps its buy count, then repeats the same three steps for object
            // ids 72 through 81 (count update, new-item flag, BUY_OBJECT event).
            dataManager.OnUpdateGoldenPackageBuyCount();
            dataManager.OnUpdateNowObjectCount(72);
            dataManager.OnUpdateIsShouldShowNewObject(72, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 72);

            dataManager.OnUpdateNowObjectCount(73);
            dataManager.OnUpdateIsShouldShowNewObject(73, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 73);

            dataManager.OnUpdateNowObjectCount(74);
            dataManager.OnUpdateIsShouldShowNewObject(74, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 74);

            dataManager.OnUpdateNowObjectCount(75);
            dataManager.OnUpdateIsShouldShowNewObject(75, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 75);

            dataManager.OnUpdateNowObjectCount(76);
            dataManager.OnUpdateIsShouldShowNewObject(76, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 76);

            dataManager.OnUpdateNowObjectCount(77);
            dataManager.OnUpdateIsShouldShowNewObject(77, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 77);

            dataManager.OnUpdateNowObjectCount(78);
            dataManager.OnUpdateIsShouldShowNewObject(78, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 78);

            dataManager.OnUpdateNowObjectCount(79);
            dataManager.OnUpdateIsShouldShowNewObject(79, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 79);

            dataManager.OnUpdateNowObjectCount(80);
            dataManager.OnUpdateIsShouldShowNewObject(80, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 80);

            dataManager.OnUpdateNowObjectCount(81);
            dataManager.OnUpdateIsShouldShowNewObject(81, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 81);

            // 15.99
            if (isBuy)
            {
                M_AppsFlyer.Instance.ValidateReceipt(androidPublicKey, args, "15.99", "Consume");
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                GoogleAnalyticsV3.instance.LogEvent("Purchase", "pack3", string.Empty, 1);
                
            }
        }
        else
        {
            // An unrecognized id grants nothing, but the loading block is still dropped and isBuy
            // reset below.
            success = false;
            Debug.Log("PURCHASE FAILED");
            
            // Or ... an unknown product has been purchased by this user.
        }


        // Runs on every path, matched or not, so a purchase flow never leaves the loading block
        // up.
        if (loadingBlockOff != null)
        {
            loadingBlockOff();
        }
        if (success && isBuy && percentTracker != null)
        {
            percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
        }
        // Cleared so that a later restore or replayed purchase is not counted as a new purchase.
        isBuy = false;

    }
}
