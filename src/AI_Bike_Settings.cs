/*
 * Holds per-bike AI tuning that AI_Movement reads: difficulty presets chosen by skill level, and
 * six fractions of the top speed. Each fraction caps speed for one band of steering sharpness.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class AI_Bike_Settings : MonoBehaviour
{
    /// <summary>
    /// AI_Movement reads this as difficultyLevels[Skill - 1], so it needs an entry for every Skill
    /// value in use (1 to 5).
    /// </summary>
    public difficultyVariables[] difficultyLevels;

    [Header("Speed checkers for multiplying", order = 1)]
    [Space(-10, order = 2)]
    [Header("max speed in speed management", order = 3)]
    [Range(0f,1f)]
    public float Steer_Less_2 = 1f;
    [Range(0f, 1f)]
    public float Steer_Less_4;
    [Range(0f, 1f)]
    public float Steer_Less_6;
    [Range(0f, 1f)]
    public float Steer_Less_8;
    [Range(0f, 1f)]
    public float Steer_Less_10;
    [Range(0f, 1f)]
    public float Steer_More_10;



    [Serializable]
    public class difficultyVariables
    {
        public string name;
        public float waitTime;
        public float nodeFollowDistance;
        public float maxSpeedMultiplier = 1f;
        public float enginePowerMultiplier = 1f;
        public float tyresStiffnessMultiplier = 1f;
    }
}
