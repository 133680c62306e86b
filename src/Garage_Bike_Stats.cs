/*
 * Stores one garage bike's name, camera view points and prices, and each time the bike is enabled
 * reloads its lock state and engine, brake and tyre levels from PlayerPrefs, using the key names
 * in its nested price block.
 */
using System;
using UnityEngine;

// Holds one garage bike's name, camera views and prices, and reads its lock and upgrade levels back from PlayerPrefs.
public class Garage_Bike_Stats : MonoBehaviour
{
    /// <summary>
    /// Set by the scene for every bike but the free one; OnEnable clears it once the save marks the
    /// bike bought, and nothing here sets it back.
    /// </summary>
    public bool lockedInitially;
    public string bikeName;
    public Transform engineView;
    public Transform tyreView;
    public Transform handlingView;

    [Serializable]
    public class pricesUpgrades
    {
        public int unlockPrice;
        public int baseUpgradePrice;
        public int firstUpgradePrice;
        public int secondUpgradePrice;
        /// <summary>
        /// These three levels are overwritten on every enable, so values typed in the inspector
        /// don't last.
        /// </summary>
        public int bikeEngineLevel;
        public int bikeBrakesLevel;
        public int bikeTyresLevel;

        [Header("Names for playerPrefs")]
        public string bikeLockPF;
        public string engineUGPF;
        public string brakesUGPF;
        public string tyresUGPF;
    }

    public pricesUpgrades Prices_Upgrades;

    void OnEnable()
    {
        //Bought bikes stay unlocked
        if (PlayerPrefs.GetInt(Prices_Upgrades.bikeLockPF) == 1)
        {
            lockedInitially = false;
        }
        // GetInt gives 0 for a key never saved, so a fresh save starts every upgrade at level 0.
        Prices_Upgrades.bikeEngineLevel = PlayerPrefs.GetInt(Prices_Upgrades.engineUGPF);
        Prices_Upgrades.bikeBrakesLevel = PlayerPrefs.GetInt(Prices_Upgrades.brakesUGPF);
        Prices_Upgrades.bikeTyresLevel = PlayerPrefs.GetInt(Prices_Upgrades.tyresUGPF);
    }
}
