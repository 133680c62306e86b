using UnityEngine;
using UnityEngine.Purchasing;



using System;
using UnityEngine.UI;


namespace FENLANO
{
    public class In_App_Purchase_Manager : MonoBehaviour , IStoreListener
    {
        private static IStoreController m_StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        //PlayerPrefs money storing name
        [Tooltip("If your app uses playerprefs to store money in game , enter its name here")]
        public string moneyPlayerPref;

        public Special_Offer_Manager som;

        public GameObject purchaseSuccessfulPrompt;
        public Text purchasePromptContents;

        public Level_Manager theLM;

        public Garage_Manager theGM;

        public GameObject adsIAP_Button;

        // Product identifiers for all products capable of being purchased: 
        // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
        // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
        // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

        // Coins pack
        public static string Coins_10000 = "pack1_standard";
        public static string Coins_35000 = "pack2_touring";
        public static string Coins_60000 = "pack3_sports";
        public static string Coins_95000 = "pack4_cruiser";
        public static string Coins_150000 = "pack5_luxury";
        public static string Coins_250000 = "pack6_sedan";

        // General products

        public static string allBikes = "unlock_bikes";
        public static string allRiders = "unlock_characters";
        public static string allLevels = "unlock_levels";
        public static string allGame = "unlock_fullgame";
        public static string adsRemoved = "remove_ads";

        // Special offer
        public static string Coins_Offer = "specialoffer_1";

        void Start()
        {
            Debug.Log("Press F9 to clear special offer purchases");

            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
                InitializePurchasing();
            }
        }

        public void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }

            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Add a product to sell / restore by way of its identifier, associating the general identifier
            // with its store-specific identifiers.
            // Coins

            builder.AddProduct(Coins_10000, ProductType.Consumable);
            builder.AddProduct(Coins_35000, ProductType.Consumable);
            builder.AddProduct(Coins_60000, ProductType.Consumable);
            builder.AddProduct(Coins_95000, ProductType.Consumable);
            builder.AddProduct(Coins_150000, ProductType.Consumable);
            builder.AddProduct(Coins_250000, ProductType.Consumable);
            builder.AddProduct(Coins_Offer, ProductType.Consumable); // Special offer

            // General Products
            builder.AddProduct(adsRemoved, ProductType.Consumable);
            builder.AddProduct(allBikes, ProductType.Consumable);
            builder.AddProduct(allRiders, ProductType.Consumable);
            builder.AddProduct(allLevels, ProductType.Consumable);
            builder.AddProduct(allGame, ProductType.Consumable);

            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase : " + productId);

                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initialiation.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }


        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP.
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) => {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                    // no purchases are available to be restored.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            // Otherwise ...
            else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }


        //  
        // --- IStoreListener
        //

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }


        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            if (String.Equals(args.purchasedProduct.definition.id, Coins_10000, StringComparison.Ordinal))
            {
                Debug.Log("You have just purchased 10,000 coins!");

                int currentCoins = PlayerPrefs.GetInt(moneyPlayerPref);
                currentCoins += 10000;

                PlayerPrefs.SetInt(moneyPlayerPref, currentCoins);

                EnablePrompt("Congratulations! You successfully purchased 10000 coins.");
            }

            else if (String.Equals(args.purchasedProduct.definition.id, Coins_35000, StringComparison.Ordinal))
            {
                Debug.Log("You have just purchased 35,000 coins!");

                int currentCoins = PlayerPrefs.GetInt(moneyPlayerPref);
                currentCoins += 35000;

                PlayerPrefs.SetInt(moneyPlayerPref, currentCoins);

                EnablePrompt("Congratulations! You successfully purchased 35000.");
            }

            else if (String.Equals(args.purchasedProduct.definition.id, Coins_60000, StringComparison.Ordinal))
            {
                Debug.Log("You have just purchased 60,000 coins!");

                int currentCoins = PlayerPrefs.GetInt(moneyPlayerPref);
                currentCoins += 60000;

                PlayerPrefs.SetInt(moneyPlayerPref, currentCoins);

                EnablePrompt("Congratulations! You successfully purchased 60000 coins.");
            }

            else if (String.Equals(args.purchasedProduct.definition.id, Coins_95000, StringComparison.Ordinal))
            {
                Debug.Log("You have just purchased 95,000 coins!");

                int currentCoins = PlayerPrefs.GetInt(moneyPlayerPref);
                currentCoins += 95000;

                PlayerPrefs.SetInt(moneyPlayerPref, currentCoins);

                EnablePrompt("Congratulations! You successfully purchased 95000 coins.");
            }

            else if (String.Equals(args.purchasedProduct.definition.id, Coins_150000, StringComparison.Ordinal))
            {
                Debug.Log("You have just purchased 150,000 coins!");

                int currentCoins = PlayerPrefs.GetInt(moneyPlayerPref);
                currentCoins += 150000;

                PlayerPrefs.SetInt(moneyPlayerPref, currentCoins);

                EnablePrompt("Congratulations! You successfully purchased 150000 coins.");
            }

            else if (String.Equals(args.purchasedProduct.definition.id, Coins_250000, StringComparison.Ordinal))
            {
                Debug.Log("You have just purchased 250,000 coins!");

                int currentCoins = PlayerPrefs.GetInt(moneyPlayerPref);
                currentCoins += 250000;

                PlayerPrefs.SetInt(moneyPlayerPref, currentCoins);

                EnablePrompt("Congratulations! You successfully purchased 250000 coins.");
            }

            else if (String.Equals(args.purchasedProduct.definition.id, adsRemoved, StringComparison.Ordinal))
            {
                Debug.Log("You have just removed ads!");

                PlayerPrefs.SetInt("ADS_OFF", 1);

                // De activate some accessories that are not required
                adsIAP_Button.SetActive(false);

                //Set ads on/off
                adMobManager.myAdmobInstance.SetAdsOnOff();

                EnablePrompt("Congratulations! You successfully removed ads from game");
            }

            // Special offer
            else if (String.Equals(args.purchasedProduct.definition.id, Coins_Offer, StringComparison.Ordinal))
            {
                Debug.Log("You have just purchased special offer!");

                int currentCoins = PlayerPrefs.GetInt(moneyPlayerPref);
                currentCoins += 5000;

                PlayerPrefs.SetInt(moneyPlayerPref, currentCoins);

                //Only allowed in special offer as the user paid for it.
                PlayerPrefs.SetInt("ADS_OFF", 1);

                // De activate some accessories that are not required
                adsIAP_Button.SetActive(false);

                //Turn the offer window off permanently
                som.SetOfferWindowOn(false);

                //Set ads on/off
                adMobManager.myAdmobInstance.SetAdsOnOff();

                EnablePrompt("Congratulations! You successfully availed the special offer for $3.99");

                //Set the offer bike as Unlocked 
                switch (som.specialOfferBike)
                {
                    case "None":
                        Debug.Log("Since all bikes are already unlocked by the user , none was unlocked in offer!");
                        break;

                    case "Harley":
                        PlayerPrefs.SetInt("UL_Harley",1);
                        break;
                    case "Duke":
                        PlayerPrefs.SetInt("UL_Duke", 1);
                        break;
                    case "R1":
                        PlayerPrefs.SetInt("UL_R1", 1);
                        break;
                    default:
                        Debug.LogError("Something is wrong in the code here !");
                        break;
                }
            }


            // GENERAL PRODUCTS
            // Unlock all bikes
            else if (String.Equals(args.purchasedProduct.definition.id, allBikes, StringComparison.Ordinal))
            {
                Debug.Log("You have just unlocked all bikes!");

                PlayerPrefs.SetInt("UL_Scooter",1);
                PlayerPrefs.SetInt("UL_Harley", 1);
                PlayerPrefs.SetInt("UL_Duke", 1);
                PlayerPrefs.SetInt("UL_R1", 1);

                theGM.FillValuesForCurrentBike();
                theGM.Handle_Buttons_IAP();

                PlayerPrefs.SetInt("Unlocked_All_Bikes", 1);

                EnablePrompt("Congratulations! You successfully purchased all bikes.");
            }

            // Unlocked all riders
            else if (String.Equals(args.purchasedProduct.definition.id, allRiders, StringComparison.Ordinal))
            {
                Debug.Log("You have just purchased all riders!");

                PlayerPrefs.SetInt("RD_Green", 1);
                PlayerPrefs.SetInt("RD_Blue", 1);
                PlayerPrefs.SetInt("RD_Yellow", 1);
                PlayerPrefs.SetInt("RD_Red", 1);

                theGM.InitializeRiderLocks();
                theGM.Handle_Buttons_IAP();

                PlayerPrefs.SetInt("Unlocked_All_Riders", 1);

                EnablePrompt("Congratulations! You successfully purchased all riders");
            }

            // Unlock all levels
            else if (String.Equals(args.purchasedProduct.definition.id, allLevels, StringComparison.Ordinal))
            {
                Debug.Log("You have just unlocked all levels!");

                PlayerPrefs.SetInt("LV1_UL", 1);
                PlayerPrefs.SetInt("LV2_UL", 1);
                PlayerPrefs.SetInt("LV3_UL", 1);
                PlayerPrefs.SetInt("LV4_UL", 1);   //Level 4 unlocked
                PlayerPrefs.SetInt("LV1_UL", 1);
                PlayerPrefs.SetInt("LV5_UL", 1);
                PlayerPrefs.SetInt("LV6_UL", 1);   //Level 6 unlocked
                PlayerPrefs.SetInt("LV7_UL", 1);
                PlayerPrefs.SetInt("LV8_UL", 1);
                PlayerPrefs.SetInt("LV9_UL", 1);   //Level 9 unlocked

                PlayerPrefs.SetInt("Unlocked_All_Levels", 1);

                theLM.InitializeLevelStats();
                theGM.Handle_Buttons_IAP();

                EnablePrompt("Congratulations! You have unlocked all levels.");
            }

            // Unlock complete game
            else if (String.Equals(args.purchasedProduct.definition.id, allGame, StringComparison.Ordinal))
            {
                Debug.Log("You have just unlocked complete game!");

                PlayerPrefs.SetInt("UL_Scooter", 1);
                PlayerPrefs.SetInt("UL_Harley", 1);
                PlayerPrefs.SetInt("UL_Duke", 1);
                PlayerPrefs.SetInt("UL_R1", 1);

                //Flag
                PlayerPrefs.SetInt("Unlocked_All_Bikes", 1);
                theGM.FillValuesForCurrentBike();

                //Riders also purchased whole game

                PlayerPrefs.SetInt("RD_Green", 1);
                PlayerPrefs.SetInt("RD_Blue", 1);
                PlayerPrefs.SetInt("RD_Yellow", 1);
                PlayerPrefs.SetInt("RD_Red", 1);

                //Flag
                PlayerPrefs.SetInt("Unlocked_All_Riders", 1);
                theGM.InitializeRiderLocks();

                //Levels also purchased whole game

                PlayerPrefs.SetInt("LV1_UL", 1);
                PlayerPrefs.SetInt("LV2_UL", 1);
                PlayerPrefs.SetInt("LV3_UL", 1);
                PlayerPrefs.SetInt("LV4_UL", 1);   //Level 4 unlocked
                PlayerPrefs.SetInt("LV1_UL", 1);
                PlayerPrefs.SetInt("LV5_UL", 1);
                PlayerPrefs.SetInt("LV6_UL", 1);   //Level 6 unlocked
                PlayerPrefs.SetInt("LV7_UL", 1);
                PlayerPrefs.SetInt("LV8_UL", 1);
                PlayerPrefs.SetInt("LV9_UL", 1);   //Level 9 unlocked

                //Flag
                PlayerPrefs.SetInt("Unlocked_All_Levels", 1);
                theLM.InitializeLevelStats();


                theGM.Handle_Buttons_IAP();

                EnablePrompt("Congratulations! You have unlocked whole game.");
            }

            else
            {
                Debug.Log("Unknown Product Purchased!");
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));
        }

        public string GetLocalizedPrice(string productID)
        {
            Product product = m_StoreController.products.WithID(productID);

            return product.metadata.localizedPrice.ToString();

        }

        private void Update()
        {
            if(Input.GetKeyDown(KeyCode.F9))
            {
                PlayerPrefs.SetInt("ADS_OFF", 0);
                Debug.Log("Resetted Special offer purchase!");
            }
        }

        public void EnablePrompt(bool flag)
        {
            purchaseSuccessfulPrompt.SetActive(flag);
        }

        private void EnablePrompt(string content)
        {
            purchaseSuccessfulPrompt.SetActive(true);
            purchasePromptContents.text = content;
        }
    }

}
