/*
 * Runs the garage screen. It shows one bike at a time with its name, unlock price and three
 * upgrade bars. It moves the camera between a start view, three part close-ups and a rider
 * selection spot, and spends the money stored under "PL_Money" in PlayerPrefs on bikes, upgrades
 * and riders. The integer currentPos is the shared state: Update uses it to pick the camera
 * target, and the browse, buy, back and confirm buttons use it to act on bikes (0 to 3) or riders
 * (4). Purchases take two steps: an Upgrade or Buy call opens a prompt, then a Confirm call spends
 * the money, writes PlayerPrefs and redraws through FillValuesForCurrentBike.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

// THIS SCRIPT HOLDS ALL THE INFORMATION RELATED TO THE GARAGE AND VARIOUS THINGS LIKE CAMERA FOCUSING/PRICES/UPGRADES ETC.


public class Garage_Manager : MonoBehaviour
{
    public GameObject[] allBikes;
    public Material[] allRiders;
    /// <summary>
    /// Price of rider i+1 is at index i; rider 0 has no entry because the code never treats it as
    /// locked.
    /// </summary>
    public int[] riderCosts;
    /// <summary>
    /// PlayerPrefs keys, one per paid rider, where a stored 1 means that rider is bought; index i
    /// belongs to rider i+1.
    /// </summary>
    public string[] riderUnlockPPs;
    /// <summary>
    /// Unlock flags rebuilt by InitializeRiderLocks from riderUnlockPPs; sized for four paid
    /// riders, so riderUnlockPPs needs at least four keys.
    /// </summary>
    private bool[] isRiderUnlocked = new bool[4];
    public Text riderPriceText;

    /// <summary>
    /// Index into allBikes of the single bike left active; browsing wraps at both ends.
    /// </summary>
    public int currentBikeIndex;
    /// <summary>
    /// Index into allRiders of the material shown on riderRen; 0 is treated as always unlocked.
    /// </summary>
    public int currentRiderIndex;
    public Renderer riderRen;
    public Rider_Idles_Garage rig;

    [Serializable]
    public class bikeStats
    {
        public Text bikeNameHeading;
        public Text bikeCostText;
        public Image bikeEngineBar;
        public Text bikeEngineText; //like upgrade for $500 , and the UI elements which will show up after clicking it
        public Image bikeBrakesBar;
        public Text bikeBrakesText;
        public Image bikeTyresBar;
        public Text bikeTyresText;
    }

    public bikeStats bikeTexts;
    public Garage_Bike_Stats currentBike;
    public Player_DB theDB;
    public Camera theCam;
    DepthOfFieldDeprecated camDOF;
    /// <summary>
    /// Captured once in Start; the camera returns here whenever currentPos is 0.
    /// </summary>
    Vector3 camStartPos;
    Vector3 camStartRot;
    /// <summary>
    /// Camera and mode state: 0 start view, 1 engine close-up, 2 tyre close-up, 3 brakes close-up
    /// (handlingView), 4 rider selection. Any other value logs an error in Update.
    /// </summary>
    int currentPos;
    Vector3 targetPos;
    Vector3 targetRot;
    /// <summary>
    /// Cleared whenever currentPos changes, so the arrival actions in Update run once per camera
    /// move rather than on every frame the camera stays near its target.
    /// </summary>
    bool calledOnce;
    /// <summary>
    /// Each frame the camera covers lerpSpeed * deltaTime of the remaining gap; at 5 and 60 fps
    /// that is about 8% of the distance per frame.
    /// </summary>
    public float lerpSpeed = 5f;

    [Tooltip("Will be disabled when we are doing the camera lerping!")]
    public GameObject garageUI;
    [Header("New IAP elements")]
    public GameObject UAB_Button;
    public GameObject UAR_Button;
    public GameObject UAL_Button;
    public GameObject UAG_Button;
    bool allBikesUnlocked;
    bool allRidersUnlocked;
    bool allLevelsUnlocked;
    bool allGameUnlocked;
    public GameObject updateUI; //like do you want or not
    public Text upadteUIText;
    public GameObject lockIMG;
    public GameObject buyBTN;
    /// <summary>
    /// Refreshed from PlayerPrefs on every Update; BuyBike and the upgrade confirms compare prices
    /// against this copy.
    /// </summary>
    int playerMoney;

    public GameObject purchaseWindow;
    public Text purchaseText;

    public GameObject upgradeStatsHud; //has upgradation and character selection buttons

    public Animator garageAnime;
    public Animator levelAnime;

    /// <summary>
    /// Price of the next level of each part for the shown bike, set by FillValuesForCurrentBike; 0
    /// once that part reaches level 3.
    /// </summary>
    int currentEngineCost;
    int currentBrakesCost;
    int currentTyresCost;
    public GameObject levelSelectionInterface;
    public Transform characterSelectionCamPos;

    public GameObject IAP_Prompt_Window;
    Info_Prompter theIF;
    
    void Start()
    {
        // These lookups come first because FillValuesForCurrentBike writes into theIF and theDB.
        theDB = FindObjectOfType<Player_DB>();
        camDOF = theCam.GetComponent<DepthOfFieldDeprecated>();
        theIF = FindObjectOfType<Info_Prompter>();

        camDOF.enabled = false;
        DisableIAP_Prompt();
        rig.enabled = false;

        // On direct entry the bike index stored in Info_Prompter as trialBikeIndex is shown
        // instead of the first bike.
        if (theIF.goDirectlyToGarage)
        {
            currentBikeIndex = theIF.trialBikeIndex;
        }
        else
        {
            currentBikeIndex = 0;
        }

        // Hide every bike, then show only the selected one; browsing uses the same pattern.
        foreach (GameObject go in allBikes)
        {
            go.SetActive(false);
        }
        allBikes[currentBikeIndex].SetActive(true);

        Handle_Buttons_IAP();

        currentBike = allBikes[currentBikeIndex].GetComponent<Garage_Bike_Stats>();
        FillValuesForCurrentBike();

        // The camera pose at load becomes the start view that state 0 lerps back to.
        camStartPos = theCam.transform.position;
        camStartRot = theCam.transform.eulerAngles;
        InitializeRiderLocks();

        // Outside direct entry the buy button is hidden here, even if FillValuesForCurrentBike
        // just showed it for a locked bike.
        if (!theIF.goDirectlyToGarage)
        {
            buyBTN.SetActive(false);
        }

        purchaseWindow.SetActive(false);
        levelSelectionInterface.SetActive(false);

        Debug.Log("----You are in garage , press F1 for getting a money bonus of $10000----");
        Debug.Log("----press F2 for clearing all purchases!-----");
    }

    /// <summary>
    /// Steps forward through bikes, or through rider materials when currentPos is 4, wrapping from
    /// the last entry to 0; for example, with 5 bikes, index 4 becomes 0.
    /// </summary>
    public void DisplayNextBike()
    {
        if (currentPos != 4)
        {
            if (currentBikeIndex == allBikes.Length - 1)
            {
                currentBikeIndex = 0;
            }
            else
            {
                currentBikeIndex += 1;
            }

            foreach (GameObject go in allBikes)
            {
                go.SetActive(false);
            }
            allBikes[currentBikeIndex].SetActive(true);

            currentBike = allBikes[currentBikeIndex].GetComponent<Garage_Bike_Stats>();
            FillValuesForCurrentBike();
        }
        else
        {
            if (currentRiderIndex == allRiders.Length - 1)
            {
                currentRiderIndex = 0;
            }
            else
            {
                currentRiderIndex += 1;
            }

            // In rider mode only the material changes here; Update refreshes the rider lock image,
            // buy button and price on the next frame.
            riderRen.material = allRiders[currentRiderIndex];
            rig.ForceResetAnimation();
        }
    }

    /// <summary>
    /// Same as DisplayNextBike but stepping backwards, so index 0 wraps to the last entry.
    /// </summary>
    public void DisplayPrevBike()
    {
        if (currentPos != 4)
        {
            if (currentBikeIndex == 0)
            {
                currentBikeIndex = allBikes.Length - 1;
            }
            else
            {
                currentBikeIndex -= 1;
            }

            foreach (GameObject go in allBikes)
            {
                go.SetActive(false);
            }
            allBikes[currentBikeIndex].SetActive(true);

            currentBike = allBikes[currentBikeIndex].GetComponent<Garage_Bike_Stats>();
            FillValuesForCurrentBike();
        }
        else
        {
            if (currentRiderIndex == 0)
            {
                currentRiderIndex = allRiders.Length - 1;
            }
            else
            {
                currentRiderIndex -= 1;
            }

            riderRen.material = allRiders[currentRiderIndex];
            rig.ForceResetAnimation();
        }
    }

    /// <summary>
    /// Redraws the panel for currentBike and records the choice. The lock image and buy button
    /// follow lockedInitially. An unlocked bike is stored as originalBikeIndex with bikeTrialUsed
    /// cleared. theDB.bikeChoice takes currentBikeIndex whether or not the bike is locked.
    /// </summary>
    public void FillValuesForCurrentBike()
    {
        if (currentBike.lockedInitially)
        {
            lockIMG.SetActive(true);
            buyBTN.SetActive(true);
        }
        else
        {
            lockIMG.SetActive(false);
            buyBTN.SetActive(false);
            theIF.originalBikeIndex = currentBikeIndex;
            theIF.bikeTrialUsed = false;
        }


        bikeTexts.bikeNameHeading.text = currentBike.bikeName;
        bikeTexts.bikeCostText.text = currentBike.Prices_Upgrades.unlockPrice.ToString();
        // Each part level picks the price of its next step: level 0 uses baseUpgradePrice, 1
        // firstUpgradePrice, 2 secondUpgradePrice, and 3 costs 0. Engine, brakes and tyres share
        // these three prices. A level outside 0 to 3 leaves the previous cost in place.
        switch (currentBike.Prices_Upgrades.bikeEngineLevel)
        {
            case 0:
                currentEngineCost = currentBike.Prices_Upgrades.baseUpgradePrice;
                break;
            case 1:
                currentEngineCost = currentBike.Prices_Upgrades.firstUpgradePrice;
                break;
            case 2:
                currentEngineCost = currentBike.Prices_Upgrades.secondUpgradePrice;
                break;
            case 3:
                currentEngineCost = 0;
                break;
        }
        switch (currentBike.Prices_Upgrades.bikeBrakesLevel)
        {
            case 0:
                currentBrakesCost = currentBike.Prices_Upgrades.baseUpgradePrice;
                break;
            case 1:
                currentBrakesCost = currentBike.Prices_Upgrades.firstUpgradePrice;
                break;
            case 2:
                currentBrakesCost = currentBike.Prices_Upgrades.secondUpgradePrice;
                break;
            case 3:
                currentBrakesCost = 0;
                break;
        }
        switch (currentBike.Prices_Upgrades.bikeTyresLevel)
        {
            case 0:
                currentTyresCost = currentBike.Prices_Upgrades.baseUpgradePrice;
                break;
            case 1:
                currentTyresCost = currentBike.Prices_Upgrades.firstUpgradePrice;
                break;
            case 2:
                currentTyresCost = currentBike.Prices_Upgrades.secondUpgradePrice;
                break;
            case 3:
                currentTyresCost = 0;
                break;
        }

        // Bar width is level * 0.33. The float cast applies before the multiply and divide, so
        // level 1 gives 0.33 instead of integer 0, and level 3 gives 0.99.
        bikeTexts.bikeEngineBar.transform.localScale = new Vector3((float)currentBike.Prices_Upgrades.bikeEngineLevel * 33 / 100, 1, 1);
        bikeTexts.bikeEngineText.text = "$" + currentEngineCost;

        bikeTexts.bikeBrakesBar.transform.localScale = new Vector3((float)currentBike.Prices_Upgrades.bikeBrakesLevel * 33 / 100, 1, 1);
        bikeTexts.bikeBrakesText.text = "$" + currentBrakesCost;

        bikeTexts.bikeTyresBar.transform.localScale = new Vector3((float)currentBike.Prices_Upgrades.bikeTyresLevel * 33 / 100, 1, 1);
        bikeTexts.bikeTyresText.text = "$" + currentTyresCost;

        theDB.bikeChoice = currentBikeIndex;

        // The "PL_BS" flag limits the achievement report to the first time a shown bike has all
        // three parts at level 3; progress 100 marks it complete.
        if (PlayerPrefs.GetInt("PL_BS")==0 && currentBike.Prices_Upgrades.bikeBrakesLevel == 3 && currentBike.Prices_Upgrades.bikeTyresLevel == 3 && currentBike.Prices_Upgrades.bikeEngineLevel == 3)
        {
            PlayerPrefs.SetInt("PL_BS", 1);
            Social.ReportProgress(myAchievements.achievement_big_shot, 100.0f, (bool success) =>
            {
                if (success)
                {
                    Debug.Log("Completed Achievement BIG SHOT");
                }
            });
        }

    }

    /// <summary>
    /// Starts the engine upgrade. Locked bikes and engines already at level 3 are ignored.
    /// Otherwise AutoMoveAndRotate on the bike is disabled, the prompt text is set, and currentPos
    /// 1 sends the camera to engineView, where Update shows the prompt on arrival. Money is checked
    /// only later, in ConfirmUpgradeEngine.
    /// </summary>
    public void UpgradeEngine()
    {
        if (currentBike.lockedInitially || currentBike.Prices_Upgrades.bikeEngineLevel > 2)
            return;
        
        currentBike.GetComponent<UnityStandardAssets.Utility.AutoMoveAndRotate>().enabled = false;
        upadteUIText.text = "Would you like to upgrade the engine for " + currentEngineCost + "$ ?";
        currentPos = 1;
        calledOnce = false;
    }

    /// <summary>
    /// Same flow as UpgradeEngine for tyres, using currentPos 2 and tyreView.
    /// </summary>
    public void UpgradeTyres()
    {
        if (currentBike.lockedInitially || currentBike.Prices_Upgrades.bikeTyresLevel > 2)
            return;

        currentBike.GetComponent<UnityStandardAssets.Utility.AutoMoveAndRotate>().enabled = false;
        upadteUIText.text = "Would you like to upgrade the tyres for " + currentTyresCost + "$ ?";
        currentPos = 2;
        calledOnce = false;
    }

    /// <summary>
    /// Same flow for brakes with currentPos 3; for this state Update aims the camera at
    /// handlingView.
    /// </summary>
    public void UpgradeBrakes()
    {
        if (currentBike.lockedInitially || currentBike.Prices_Upgrades.bikeBrakesLevel > 2)
            return;

        currentBike.GetComponent<UnityStandardAssets.Utility.AutoMoveAndRotate>().enabled = false;
        upadteUIText.text = "Would you like to upgrade the brakes for " + currentBrakesCost + "$ ?";
        currentPos = 3;
        calledOnce = false;
    }

    /// <summary>
    /// Every frame this picks the camera target from currentPos, fires one-time arrival actions and
    /// eases the camera toward the target. It also handles the F1 to F5 keys, refreshes playerMoney
    /// and, in rider mode, updates the rider lock display.
    /// </summary>
    void Update()
    {
        switch (currentPos)
        {
            case 0:
                targetPos = camStartPos;
                targetRot = camStartRot;
                updateUI.SetActive(false);
                camDOF.enabled = false;
                break;
            case 1:
                targetPos = currentBike.engineView.position;
                targetRot = currentBike.engineView.eulerAngles;
                // Close-up states hide the main garage UI while the camera travels; it returns
                // only when state 0 is reached again.
                garageUI.SetActive(false);
                break;

            case 2:
                targetPos = currentBike.tyreView.position;
                targetRot = currentBike.tyreView.eulerAngles;
                garageUI.SetActive(false);
                break;
            case 3:
                targetPos = currentBike.handlingView.position;
                targetRot = currentBike.handlingView.eulerAngles;
                garageUI.SetActive(false);
                break;
            case 4:
                targetPos = characterSelectionCamPos.position;
                targetRot = characterSelectionCamPos.eulerAngles;
                updateUI.SetActive(false);
                camDOF.enabled = false;
                break;
            default:
                Debug.LogError("There is something wrong happening in code here!");
                break;
        }

        // Arrival means a distance of 0.05 units or less, and Lerp approaches without
        // overshooting, so this check eventually passes. State 4 has no arrival action.
        if (Vector3.Distance(theCam.transform.position, targetPos) <= 0.05f && !calledOnce)
        {
            Debug.Log("Reached_Pos " + currentPos);
            calledOnce = true;
            switch (currentPos)
            {
                case 0:
                    garageUI.SetActive(true);
                    break;
                case 1:
                    updateUI.SetActive(true);
                    camDOF.enabled = true;
                    break;
                case 2:
                    updateUI.SetActive(true);
                    camDOF.enabled = true;
                    break;
                case 3:
                    updateUI.SetActive(true);
                    camDOF.enabled = true;
                    break;
            }

        }
        // Lerping from the current position each frame gives an ease-out, because the step shrinks
        // as the gap shrinks. LerpAngle takes the short way round, so going from 350 to 10 degrees
        // turns 20 degrees, not 340.
        theCam.transform.position = Vector3.Lerp(theCam.transform.position, targetPos, lerpSpeed * Time.deltaTime);
        theCam.transform.eulerAngles = new Vector3(Mathf.LerpAngle(theCam.transform.eulerAngles.x, targetRot.x, lerpSpeed * Time.deltaTime),
            Mathf.LerpAngle(theCam.transform.eulerAngles.y, targetRot.y, lerpSpeed * Time.deltaTime),
            Mathf.LerpAngle(theCam.transform.eulerAngles.z, targetRot.z, lerpSpeed * Time.deltaTime));

        // F1 asks Main_Menu_Manger on the same object for money. F2 erases every PlayerPrefs key
        // and zeroes the shown bike's part levels. F3 to F5 each zero one part's stored key and
        // field.
        if (Input.GetKeyDown(KeyCode.F1))
        {
            GetComponent<Main_Menu_Manger>().GiveMoney();
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            Debug.Log("_____RESETTED all purchases");
            PlayerPrefs.DeleteAll();
            currentBike.Prices_Upgrades.bikeEngineLevel = 0;
            currentBike.Prices_Upgrades.bikeBrakesLevel = 0;
            currentBike.Prices_Upgrades.bikeTyresLevel = 0;
            FillValuesForCurrentBike();
        }
        if (Input.GetKeyDown(KeyCode.F3))
        {
            Debug.Log("_____RESETTED ENGINE");
            PlayerPrefs.SetInt(currentBike.Prices_Upgrades.engineUGPF, 0);
            currentBike.Prices_Upgrades.bikeEngineLevel = 0;
            FillValuesForCurrentBike();
        }

        if (Input.GetKeyDown(KeyCode.F4))
        {
            Debug.Log("_____RESETTED BRAKES");
            PlayerPrefs.SetInt(currentBike.Prices_Upgrades.brakesUGPF, 0);
            currentBike.Prices_Upgrades.bikeBrakesLevel = 0;
            FillValuesForCurrentBike();
        }

        if (Input.GetKeyDown(KeyCode.F5))
        {
            Debug.Log("_____RESETTED TYRES");
            PlayerPrefs.SetInt(currentBike.Prices_Upgrades.tyresUGPF, 0);
            currentBike.Prices_Upgrades.bikeTyresLevel = 0;
            FillValuesForCurrentBike();
        }

        playerMoney = PlayerPrefs.GetInt("PL_Money");

        // Rider 0 shows no lock or buy button; rider n reads its lock flag and price from index
        // n-1. Because this runs every frame, purchases and browsing show up without any other
        // call.
        if (currentPos == 4 && currentRiderIndex > 0)
        {
            lockIMG.gameObject.SetActive(!isRiderUnlocked[currentRiderIndex - 1]);
            buyBTN.gameObject.SetActive(!isRiderUnlocked[currentRiderIndex - 1]);
            riderPriceText.text = riderCosts[currentRiderIndex - 1].ToString();
        }
        else if (currentPos == 4 && currentRiderIndex == 0)
        {
            lockIMG.gameObject.SetActive(false);
            buyBTN.gameObject.SetActive(false);
        }
    }

    
    /// <summary>
    /// Returns to state 0. It restores AutoMoveAndRotate on the bike, resets and disables the rider
    /// idle component, and clears calledOnce so garageUI reappears once the camera is back within
    /// 0.05 of camStartPos.
    /// </summary>
    public void ResetCamera()
    {
        currentPos = 0;
        currentBike.GetComponent<UnityStandardAssets.Utility.AutoMoveAndRotate>().enabled = true;
        rig.ForceResetAnimation();
        rig.enabled = false;
        calledOnce = false;
    }

    /// <summary>
    /// Outside rider mode this plays the garage closing animation and activates garageOBJ; in rider
    /// mode it returns to the bike view and restores the upgrade HUD and IAP buttons.
    /// </summary>
    public void GoBack()
    {
        if (currentPos != 4)//currentPos != 4 means we are not in character selection
        {
            garageAnime.Play("Menu_Garage_Closing", -1);
            GetComponent<Main_Menu_Manger>().garageOBJ.SetActive(true);
        }
        else
        {
            ResetCamera();
            if (!allBikesUnlocked)
            {
                UAB_Button.gameObject.SetActive(true);
            }
            UAR_Button.SetActive(false);
            // Redraws the bike panel so the lock image and buy button match the bike again after
            // rider mode used them for the rider.
            FillValuesForCurrentBike();
            upgradeStatsHud.SetActive(true);
        }
    }

    public void GoNextToLevelSelection()
    {
        levelSelectionInterface.SetActive(true);
        GetComponent<Main_Menu_Manger>().garageOBJ.SetActive(false);
        levelAnime.Play("Levels_Entry", -1);
    }

    /// <summary>
    /// Opens the confirmation window if playerMoney covers the shown bike's price, or in rider mode
    /// the cost at riderCosts[currentRiderIndex-1]; otherwise it opens IAP_Prompt_Window. Nothing
    /// is spent here.
    /// </summary>
    public void BuyBike()
    {
        if (currentPos != 4)
        {
            if (playerMoney >= currentBike.Prices_Upgrades.unlockPrice)
            {
                purchaseWindow.SetActive(true);
                purchaseText.text = "Would you like to buy " + currentBike.name + " for " + currentBike.Prices_Upgrades.unlockPrice + "$ ?";
            }
            else
            {
                IAP_Prompt_Window.SetActive(true);
            }
        }
        else
        {
            if (playerMoney >= riderCosts[currentRiderIndex - 1])
            {
                purchaseWindow.SetActive(true);
                purchaseText.text = "Would you like to purchase this rider for " + riderCosts[currentRiderIndex - 1] + "$ ?";
            }
            else
            {
                IAP_Prompt_Window.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Subtracts the price from a fresh read of "PL_Money", stores 1 under the bike's bikeLockPF or
    /// the rider's riderUnlockPPs key, and refreshes the lock state: FillValuesForCurrentBike for a
    /// bike, InitializeRiderLocks for a rider.
    /// </summary>
    public void ConfirmBuying()
    {
        if (currentPos != 4)
        {
            Debug.Log("Player purchased " + currentBike.name);
            int cMoney = PlayerPrefs.GetInt("PL_Money");
            cMoney -= currentBike.Prices_Upgrades.unlockPrice;
            PlayerPrefs.SetInt("PL_Money", cMoney);
            PlayerPrefs.SetInt(currentBike.Prices_Upgrades.bikeLockPF, 1);
            // Clearing lockedInitially before the redraw lets FillValuesForCurrentBike hide the
            // lock and store this bike as originalBikeIndex.
            currentBike.lockedInitially = false;
            FillValuesForCurrentBike();
            purchaseWindow.SetActive(false);

            // The "PL_BK" flag limits the achievement report to the first bike purchase.
            if (PlayerPrefs.GetInt("PL_BK") == 0)
            {
                PlayerPrefs.SetInt("PL_BK", 1);
                Social.ReportProgress(myAchievements.achievement_bike_keeper, 100.0f, (bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("Completed Achievement BIKE KEEPER");
                    }
                });
            }
        }
        else
        {
            Debug.Log("Player purchased a rider.");
            int cMoney = PlayerPrefs.GetInt("PL_Money");
            cMoney -= riderCosts[currentRiderIndex - 1];
            PlayerPrefs.SetInt("PL_Money", cMoney);
            PlayerPrefs.SetInt(riderUnlockPPs[currentRiderIndex - 1], 1);
            InitializeRiderLocks();
            purchaseWindow.SetActive(false);
        }
    }

    public void CancelBuying()
    {
        purchaseWindow.SetActive(false);
    }

    /// <summary>
    /// Plays the exit animation and shows the garage again at once, but the coroutine hides the
    /// level screen only 0.3 seconds later, while the animation plays.
    /// </summary>
    public void LevelsBack()
    {
        levelAnime.Play("Levels_Exit", -1);
        StartCoroutine(DisableLevelsScreen(0.3f));
        GetComponent<Main_Menu_Manger>().garageOBJ.SetActive(true);
    }

    IEnumerator DisableLevelsScreen(float f)
    {
        yield return new WaitForSeconds(f);
        levelSelectionInterface.SetActive(false);
    }

    /// <summary>
    /// Charges currentEngineCost and adds 1 to the engine level, both under the engineUGPF key and
    /// on the bike. It then redraws, which prices the next level, and sends the camera home. With
    /// too little money nothing changes and the prompt stays open.
    /// </summary>
    void ConfirmUpgradeEngine()
    {
        if (playerMoney >= currentEngineCost)
        {
            Debug.Log("Player upgraded engine.");
            int cMoney = PlayerPrefs.GetInt("PL_Money");
            cMoney -= currentEngineCost;
            PlayerPrefs.SetInt("PL_Money", cMoney);
            PlayerPrefs.SetInt(currentBike.Prices_Upgrades.engineUGPF, (PlayerPrefs.GetInt(currentBike.Prices_Upgrades.engineUGPF) + 1));
            currentBike.Prices_Upgrades.bikeEngineLevel += 1;
            FillValuesForCurrentBike();
            ResetCamera();
        }
        else
        {
            Debug.Log("Not enough money");
        }
    }
    /// <summary>
    /// Brakes version of ConfirmUpgradeEngine, using currentBrakesCost and brakesUGPF.
    /// </summary>
    void ConfirmUpgradeBrakes()
    {
        if (playerMoney >= currentBrakesCost)
        {
            Debug.Log("Player upgraded Brakes.");
            int cMoney = PlayerPrefs.GetInt("PL_Money");
            cMoney -= currentBrakesCost;
            PlayerPrefs.SetInt("PL_Money", cMoney);
            PlayerPrefs.SetInt(currentBike.Prices_Upgrades.brakesUGPF, (PlayerPrefs.GetInt(currentBike.Prices_Upgrades.brakesUGPF) + 1));
            currentBike.Prices_Upgrades.bikeBrakesLevel += 1;
            FillValuesForCurrentBike();
            ResetCamera();
        }
        else
        {
            Debug.Log("Not enough money");
        }
    }
    /// <summary>
    /// Tyres version of ConfirmUpgradeEngine, using currentTyresCost and tyresUGPF.
    /// </summary>
    void ConfirmUpgradeTyres()
    {
        if (playerMoney >= currentTyresCost)
        {
            Debug.Log("Player upgraded tyres.");
            int cMoney = PlayerPrefs.GetInt("PL_Money");
            cMoney -= currentTyresCost;
            PlayerPrefs.SetInt("PL_Money", cMoney);
            PlayerPrefs.SetInt(currentBike.Prices_Upgrades.tyresUGPF, (PlayerPrefs.GetInt(currentBike.Prices_Upgrades.tyresUGPF) + 1));
            currentBike.Prices_Upgrades.bikeTyresLevel += 1;
            FillValuesForCurrentBike();
            ResetCamera();
        }
        else
        {
            Debug.Log("Not enough money");
        }

    }

    /// <summary>
    /// Routes the single confirm button to the part chosen by currentPos; in states 0 and 4 it does
    /// nothing.
    /// </summary>
    public void ConfirmUpgradation()
    {
        if (currentPos == 1)
        {
            ConfirmUpgradeEngine();
        }
        else if (currentPos == 2)
        {
            ConfirmUpgradeTyres();
        }
        else if (currentPos == 3)
        {
            ConfirmUpgradeBrakes();
        }
    }

    IEnumerator HideGarageAfter(float f)
    {
        yield return new WaitForSeconds(f);
        GetComponent<Main_Menu_Manger>().garageOBJ.SetActive(false);
    }

    /// <summary>
    /// The first call enters rider mode (state 4): it stops the bike's AutoMoveAndRotate, enables
    /// the rider idle component, swaps the upgrade HUD for the rider IAP button and stores
    /// currentBikeIndex as trialBikeIndex. A second call in state 4 saves the rider as
    /// theDB.skinChoice and opens level selection.
    /// </summary>
    public void GoNextToCharacterSelection()
    {
        if (currentPos != 4)
        {
            currentBike.GetComponent<UnityStandardAssets.Utility.AutoMoveAndRotate>().enabled = false;
            currentPos = 4;
            calledOnce = false;
            rig.enabled = true;
            upgradeStatsHud.SetActive(false);
            UAB_Button.gameObject.SetActive(false);
            if (!allRidersUnlocked)
            {
                UAR_Button.SetActive(true);
            }
            Info_Prompter.myInfoPrompterInstance.trialBikeIndex = currentBikeIndex;
        }
        else
        {
            theDB.skinChoice = currentRiderIndex;
            
            GoNextToLevelSelection();
        }
    }

    /// <summary>
    /// Rebuilds isRiderUnlocked from the four riderUnlockPPs keys while counting bought riders;
    /// once two or more are bought, the "PL_MM" flag lets the achievement report fire a single
    /// time.
    /// </summary>
    public void InitializeRiderLocks()
    {
        int nColored = 0;
        for (int i = 0; i < 4; i++)
        {
            if (PlayerPrefs.GetInt(riderUnlockPPs[i]) == 1)
            {
                isRiderUnlocked[i] = true;
                nColored += 1;
            }
            else
            {
                isRiderUnlocked[i] = false;
            }
        }

        if (PlayerPrefs.GetInt("PL_MM")==0 && nColored >= 2)
        {
            PlayerPrefs.SetInt("PL_MM", 1);
            Social.ReportProgress(myAchievements.achievement_marvellous_males, 100.0f, (bool success) =>
            {
                if (success)
                {
                    Debug.Log("Completed Achievement MARVELLOUS MALES");
                }
            });
        }
    }

    public void DisableIAP_Prompt()
    {
        IAP_Prompt_Window.SetActive(false);
    }

    /// <summary>
    /// Reads the three unlock-all flags; the game counts as fully unlocked only when all three are
    /// 1. Each matching IAP button is hidden. UAR_Button is hidden here and is shown only on
    /// entering rider mode.
    /// </summary>
    public void Handle_Buttons_IAP()
    {
        if (PlayerPrefs.GetInt("Unlocked_All_Bikes")==1)
        {
            allBikesUnlocked = true;
        }
        if (PlayerPrefs.GetInt("Unlocked_All_Riders") == 1)
        {
            allRidersUnlocked = true;
        }
        if (PlayerPrefs.GetInt("Unlocked_All_Levels") == 1)
        {
            allLevelsUnlocked = true;
        }

        if (allLevelsUnlocked && allBikesUnlocked && allRidersUnlocked)
        {
            allGameUnlocked = true;
        }

        UAR_Button.SetActive(false);

        if (allBikesUnlocked)
        {
            UAB_Button.SetActive(false);
        }

        if (allLevelsUnlocked)
        {
            UAL_Button.SetActive(false);
        }

        if (allGameUnlocked)
        {
            UAG_Button.SetActive(false);
        }
    }
}
