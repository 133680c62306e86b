/*
 * Drives an AI bike along a chain of path nodes by writing steer and accel values to a BikeControl
 * each frame. Start places the bike at startIndex and runs the race backward when endIndex is
 * lower. It also scales the bike's speed limit, power and tyre stiffness by the preset for Skill.
 * Update steers toward the current node, moves the index on when the node is reached or left
 * behind, applies boost or brake markers found on nodes, and resets the bike when it stalls or
 * drifts too far vertically. ManageSpeed sets the throttle from steering sharpness and the two
 * forced flags, and a coroutine clears the brake flag after a delay.
 */
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class AI_Movement : MonoBehaviour
{
    /// <summary>
    /// Taken from the same GameObject in Start; Update reads its speed and writes steer and accel
    /// to it.
    /// </summary>
    BikeControl myBC;

    [Tooltip("The path we created for Ai!")]
    public AI_Path myPath;
    /// <summary>
    /// Index into myPath.nodes. A forward race targets nodes[currentIndex], a reverse race targets
    /// nodes[currentIndex - 1].
    /// </summary>
    public int currentIndex;
    [Tooltip("Read only!")]
    public Transform curTarget;
    /// <summary>
    /// The bike's forward speed limit after the difficulty multiplier. ManageSpeed scales it by the
    /// Steer_ fractions, and below 10% of it Update forces full throttle.
    /// </summary>
    float maxAllowedSpeed;
    /// <summary>
    /// Replaced in Start by the preset for Skill.
    /// </summary>
    public float nodeFollowDistance = 0.1f;
    /// <summary>
    /// A target that ends up behind the bike only counts as passed when it is closer than this.
    /// Farther away, the index does not move.
    /// </summary>
    public float maxLeavableDist = 10f;
    [Tooltip("When AI falls this far from current target , it resets")]
    public float fallDistance;
    [Tooltip("When AI waits this long at current target , it resets")]
    public float waitTime;
    float timer;

    /// <summary>
    /// Throttle handed to myBC.accel at the end of each active Update: 1 is full throttle, -1 is
    /// brake, 0 is coasting.
    /// </summary>
    public float speed = 0.1f;
    [Header("The speed to which bike must reach when passing a decrease speed point")]
    [Range(1, 2)]
    float originalBikeMaxSpeed;
    /// <summary>
    /// Set when a brake node is passed. While it is true, ManageSpeed always brakes.
    /// RemoveNodeDecreaseEffect clears it after the node's breakTime, and so does the low-speed
    /// check in Update.
    /// </summary>
    bool forcedDecrease;
    [SerializeField]
    bool forcedIncrease;

    [Range(1,5)]
    public int Skill = 1;

    public bool useSpeedUp = true;
    public bool useSpeedDown = true;

    [Header("Enter if you want to start" , order =1)]
    [Space(-12 , order =2)]
    [Header("from a custom start point " , order =3)]
    public int startIndex;
    [Header("to a custom end point" ,order=4)]
    public int endIndex;
    bool reverseRace;
    public bool completedRace;

    AI_Bike_Settings abs;

    /// <summary>
    /// Update does nothing while this is false.
    /// </summary>
    public bool startRacing = true;

    public bool enablePositionLogging;
     /// <summary>
     /// Index at the previous reset, used by ResetPosition to notice repeated resets at the same
     /// node.
     /// </summary>
     int lastCurrentIndex;

    // Use this for initialization
    void Start () {
        currentIndex = startIndex;
        // Equal start and end count as forward, and the first Update then only marks the race
        // complete.
        if(endIndex < startIndex)
        {
            reverseRace = true;
        }
        else
        {
            reverseRace = false;
        }
        if (!reverseRace)
        {
            // Spawns one unit above the start node, facing the neighbouring node in the race
            // direction.
            transform.position = myPath.nodes[startIndex].position + new Vector3(0, 1, 0);
            transform.LookAt(myPath.nodes[startIndex + 1]);
        }
        else if (reverseRace)
        {
            transform.position = myPath.nodes[startIndex].position + new Vector3(0, 1, 0);
            transform.LookAt(myPath.nodes[startIndex - 1]);
        }
        myBC = GetComponent<BikeControl>();
        abs = GetComponent<AI_Bike_Settings>();
        // A Skill outside the array's range makes this lookup throw.
        waitTime = abs.difficultyLevels[Skill-1].waitTime;
        nodeFollowDistance = abs.difficultyLevels[Skill - 1].nodeFollowDistance;
        // These multipliers change BikeControl's own settings, so maxAllowedSpeed already includes
        // the difficulty. Example: limit 100 with multiplier 0.8 gives 80.
        myBC.bikeSetting.LimitForwardSpeed *= abs.difficultyLevels[Skill - 1].maxSpeedMultiplier;
        myBC.bikeSetting.bikePower *= abs.difficultyLevels[Skill - 1].enginePowerMultiplier;
        myBC.bikeSetting.stiffness *= abs.difficultyLevels[Skill - 1].tyresStiffnessMultiplier;
        maxAllowedSpeed = myBC.bikeSetting.LimitForwardSpeed;
        // The stall timer starts full.
        timer = waitTime;
        originalBikeMaxSpeed = myBC.bikeSetting.LimitForwardSpeed;
    }

    // Update is called once per frame
    void Update () {
        if (startRacing)
        {
            if (!reverseRace)
            {
                // Once currentIndex reaches endIndex, only completedRace is set, and accel is no
                // longer written.
                if (currentIndex < endIndex)
                {
                    // ManageSpeed runs first, so the low-speed and node checks below can override
                    // its throttle in the same frame.
                    ManageSpeed();
                    curTarget = myPath.nodes[currentIndex];
                    Vector3 point = curTarget.position;
                    // In local space, z > 0 means the target is ahead and x > 0 means it is to the
                    // right.
                    Vector3 localpoint = transform.InverseTransformPoint(point);
                    //Calculating local position to calculate steer and speed like real controller

                    if (myBC.speed <= maxAllowedSpeed * 0.1f)
                    {
                        speed = 1.0f;
                        forcedDecrease = false;
                        forcedIncrease = false;
                    }

                    if (localpoint.z >= 0.0f)
                    {
                        if (Vector3.Distance(transform.position, point) > nodeFollowDistance)
                        {
                            // Steer is the sideways part of the unit direction to the target, in
                            // the range -1 to 1. Example: local point (3, 0, 4) gives 3 / 5 = 0.6.
                            myBC.steer = localpoint.x / localpoint.magnitude;
                        }
                        else if (Vector3.Distance(transform.position, point) <= nodeFollowDistance)
                        {
                            if(enablePositionLogging)
                            Debug.Log("Reached point " + myPath.nodes[currentIndex].name);

                            // Going forward, Increase, IncReverseDec and BothInc boost, while
                            // Decrease, DecReverseInc and BothDec brake.
                            if (myPath.nodes[currentIndex].GetComponent<Node_Speed_Info>() != null)
                            {
                                Node_Speed_Info nsi = myPath.nodes[currentIndex].GetComponent<Node_Speed_Info>();
                                if (nsi.operation == Node_Speed_Info.typeOfSpeed.Increase
                                    || nsi.operation == Node_Speed_Info.typeOfSpeed.IncReverseDec
                                    || nsi.operation == Node_Speed_Info.typeOfSpeed.BothInc)
                                {
                                    if (useSpeedUp)
                                    {
                                        if (enablePositionLogging)
                                            Debug.Log("Speed Boosted!");

                                        forcedIncrease = true;
                                        forcedDecrease = false;
                                        speed = 1f;
                                    }
                                }
                                else if (nsi.operation == Node_Speed_Info.typeOfSpeed.Decrease
                                    || nsi.operation == Node_Speed_Info.typeOfSpeed.DecReverseInc
                                    || nsi.operation == Node_Speed_Info.typeOfSpeed.BothDec)
                                {
                                    if (useSpeedDown)
                                    {
                                        if (enablePositionLogging)                                        
                                            Debug.Log("Break applied for " + nsi.breakTime + "s");
                                        
                                        //Break applied
                                        forcedDecrease = true;
                                        forcedIncrease = false;
                                        // The brake lasts nsi.breakTime seconds before the
                                        // coroutine clears forcedDecrease.
                                        StartCoroutine(RemoveNodeDecreaseEffect(nsi.breakTime));
                                        speed = -1;
                                    }
                                }
                            }
                            // The next index is read from the node's name starting at character 5,
                            // plus one, so each name must hold a number there. A shorter or
                            // non-numeric name throws. Example: if the characters from position 5
                            // read "12", the index becomes 13.
                            currentIndex = int.Parse(myPath.nodes[currentIndex].gameObject.name.Substring(5))+1;

                        }
                    }
                    else if (localpoint.z < 0.0f && Vector3.Distance(transform.position, point) < maxLeavableDist)
                    {

                        
                        if (myPath.nodes[currentIndex].GetComponent<Node_Speed_Info>() != null)
                        {
                            Node_Speed_Info nsi = myPath.nodes[currentIndex].GetComponent<Node_Speed_Info>();
                            if (nsi.operation == Node_Speed_Info.typeOfSpeed.Increase
                                || nsi.operation == Node_Speed_Info.typeOfSpeed.IncReverseDec
                                || nsi.operation == Node_Speed_Info.typeOfSpeed.BothInc)
                            {
                                if (useSpeedUp)
                                {
                                    if (enablePositionLogging)
                                        Debug.Log("Speed Boosted!");

                                    forcedIncrease = true;
                                    forcedDecrease = false;
                                    speed = 1f;
                                }
                            }
                            else if (nsi.operation == Node_Speed_Info.typeOfSpeed.Decrease
                                || nsi.operation == Node_Speed_Info.typeOfSpeed.DecReverseInc
                                || nsi.operation == Node_Speed_Info.typeOfSpeed.BothDec)
                            {
                                if (useSpeedDown)
                                {
                                    if (enablePositionLogging)
                                        Debug.Log("Break applied for " + nsi.breakTime + "s");
                                    //Break applied
                                    forcedDecrease = true;
                                    forcedIncrease = false;
                                    StartCoroutine(RemoveNodeDecreaseEffect(nsi.breakTime));
                                    speed = -1;
                                }
                            }
                        }
                        else
                        {
                            speed = 0f;
                        }                        
                        if (enablePositionLogging)
                            Debug.Log("Reached point " + myPath.nodes[currentIndex].name);
                        // Unlike the name-based jump above, a passed node just moves the index by
                        // one.
                        currentIndex++;

                    }
                    // Stall check: the timer runs down while speed is 5 or less and refills
                    // otherwise, so the bike resets after waitTime seconds of crawling.
                    if (myBC.speed <= 5f)
                        timer -= Time.deltaTime;
                    else
                        timer = waitTime;
                    if (timer <= 0)
                    {
                        timer = 0;
                        ResetPosition();
                    }
                    // Also resets when the height gap to the target reaches fallDistance.
                    if (requireReseting())
                    {
                        ResetPosition();
                    }

                    // This frame's final throttle after the speed rules and node markers.
                    myBC.accel = speed;
                }
                else
                {
                    completedRace = true;
                }
            }
            else if (reverseRace)
            {
                // Mirror of the forward branch aimed at nodes[currentIndex - 1], so the last node
                // targeted is node endIndex itself.
                if (currentIndex > endIndex)

                {
                    ManageSpeed();
                    curTarget = myPath.nodes[currentIndex-1];
                    Vector3 point = curTarget.position;
                    Vector3 localpoint = transform.InverseTransformPoint(point);
                    //Calculating local position to calculate steer and speed like real controller

                    if (myBC.speed <= maxAllowedSpeed * 0.1f)
                    {
                        speed = 1.0f;
                        forcedDecrease = false;
                        forcedIncrease = false;
                    }

                    if (localpoint.z >= 0.0f)
                    {
                        if (Vector3.Distance(transform.position, point) > nodeFollowDistance)
                        {
                            myBC.steer = localpoint.x / localpoint.magnitude;
                        }
                        else if (Vector3.Distance(transform.position, point) <= nodeFollowDistance)
                        {
                            if (enablePositionLogging)
                                Debug.Log("Reached point " + myPath.nodes[currentIndex - 1].name);

                            if (myPath.nodes[currentIndex - 1].GetComponent<Node_Speed_Info>() != null)
                            {
                                Node_Speed_Info nsi = myPath.nodes[currentIndex - 1].GetComponent<Node_Speed_Info>();
                                // In reverse, ReverseInc, DecReverseInc and BothInc boost, while
                                // ReverseDec, IncReverseDec and BothDec brake, which is the
                                // opposite meaning for the mixed types.
                                if (nsi.operation == Node_Speed_Info.typeOfSpeed.ReverseInc
                                    || nsi.operation == Node_Speed_Info.typeOfSpeed.DecReverseInc
                                    || nsi.operation == Node_Speed_Info.typeOfSpeed.BothInc)
                                {
                                    if (useSpeedUp)
                                    {
                                        if (enablePositionLogging)
                                            Debug.Log("Speed Boosted!");

                                        forcedIncrease = true;
                                        forcedDecrease = false;
                                        speed = 1f;
                                    }
                                }
                                else if (nsi.operation == Node_Speed_Info.typeOfSpeed.ReverseDec
                                    || nsi.operation == Node_Speed_Info.typeOfSpeed.IncReverseDec
                                    || nsi.operation == Node_Speed_Info.typeOfSpeed.BothDec)
                                {
                                    if (useSpeedDown)
                                    {
                                        if (enablePositionLogging)
                                            Debug.Log("Break applied for " + nsi.breakTime + "s");
                                        //Break applied
                                        forcedDecrease = true;
                                        forcedIncrease = false;
                                        StartCoroutine(RemoveNodeDecreaseEffect(nsi.breakTime));
                                        speed = -1;
                                    }
                                }
                            }

                            // Reads the name of nodes[currentIndex], one above the node just
                            // reached, and subtracts one. Example: at index 9 with that name
                            // holding 9, the index becomes 8 and the target becomes node 7.
                            currentIndex = int.Parse(myPath.nodes[currentIndex].gameObject.name.Substring(5)) - 1;

                        }
                    }
                    else if (localpoint.z < 0.0f && Vector3.Distance(transform.position, point) < maxLeavableDist)
                    {


                        if (myPath.nodes[currentIndex - 1].GetComponent<Node_Speed_Info>() != null)
                        {
                            Node_Speed_Info nsi = myPath.nodes[currentIndex - 1].GetComponent<Node_Speed_Info>();
                            if (nsi.operation == Node_Speed_Info.typeOfSpeed.ReverseInc
                                || nsi.operation == Node_Speed_Info.typeOfSpeed.DecReverseInc
                                || nsi.operation == Node_Speed_Info.typeOfSpeed.BothInc)
                            {
                                if (useSpeedUp)
                                {
                                    Debug.Log("Speed Boosted!");
                                    forcedIncrease = true;
                                    forcedDecrease = false;
                                    speed = 1f;
                                }
                            }
                            else if (nsi.operation == Node_Speed_Info.typeOfSpeed.ReverseDec
                                    || nsi.operation == Node_Speed_Info.typeOfSpeed.IncReverseDec
                                    || nsi.operation == Node_Speed_Info.typeOfSpeed.BothDec)
                            {
                                if (useSpeedDown)
                                {
                                    Debug.Log("Break applied for " + nsi.breakTime + "s");
                                    //Break applied
                                    forcedDecrease = true;
                                    forcedIncrease = false;
                                    StartCoroutine(RemoveNodeDecreaseEffect(nsi.breakTime));
                                    speed = -1;
                                }
                            }
                        }
                        else
                        {
                            speed = 0f;
                        }
                        if (enablePositionLogging)
                            Debug.Log("Reached point " + myPath.nodes[currentIndex - 1].name);

                        // A node passed in reverse just lowers the index by one.
                        currentIndex--;

                    }
                    if (myBC.speed <= 5f)
                        timer -= Time.deltaTime;
                    else
                        timer = waitTime;
                    if (timer <= 0)
                    {
                        timer = 0;
                        ResetPosition();
                    }
                    if (requireReseting())
                    {
                        ResetPosition();
                    }
                    myBC.accel = speed;
                }
                else
                {
                    completedRace = true;
                }
            }
        }       
        

    }

    /// <summary>
    /// Only the vertical gap is compared. A fallDistance of 0 makes this true every frame.
    /// </summary>
    bool requireReseting()
    {
        if (Mathf.Abs(transform.position.y - curTarget.position.y) >= fallDistance)
            return true;
        else
            return false;

    }
    /// <summary>
    /// Moves the bike back onto the path. A second reset in a row at the same index first pushes
    /// the index one node on in the race direction. Example: resets at index 6 and then 6 again
    /// move the second respawn to 7.
    /// </summary>
    void ResetPosition()
    {
        Debug.Log("We resetted AI coz it was stuck at a point too long!");
        if (lastCurrentIndex != currentIndex)
        {
            lastCurrentIndex = currentIndex;
        }
        else
        
            if (lastCurrentIndex == currentIndex)
        {
            Debug.Log("Had to increase the current index coz AI was getting spawned again and again at the same point");
            if (!reverseRace)
            {
                currentIndex++;
            }
            else if (reverseRace)
            {
                currentIndex--;
            }

        }
        // Disabling the GameObject stops its running coroutines, so a pending brake release is
        // dropped and forcedDecrease waits for the low-speed check in Update.
        gameObject.SetActive(false);
        
        if(!reverseRace)
        {
            // Going forward, the bike respawns at the node before the target, facing the target.
            transform.position = myPath.nodes[currentIndex-1].position + new Vector3(0, 1, 0);
            transform.LookAt(myPath.nodes[currentIndex].position);
        }
        else if(reverseRace)
        {
            transform.position = myPath.nodes[currentIndex].position + new Vector3(0, 1, 0);
            // In reverse, it respawns at nodes[currentIndex], facing the target node, with the
            // index clamped at 0.
            transform.LookAt(myPath.nodes[Mathf.Max(currentIndex - 1, 0)].position);
        }

        speed = 1.0f;
        gameObject.SetActive(true);
        // The timer is refilled only after a stall reset; a reset for height leaves it as it was.
        if (timer <= 0f)
        {
            timer = waitTime;
        }
    }

    /// <summary>
    /// Clears the brake flag after brakeTime seconds. With several brakes overlapping, the first
    /// coroutine to finish clears it.
    /// </summary>
    IEnumerator RemoveNodeDecreaseEffect(float brakeTime)
    {
        yield return new WaitForSeconds(brakeTime);
        forcedDecrease = false;
    }
    /// <summary>
    /// Clears the boost flag after boostTime seconds.
    /// </summary>
    IEnumerator RemoveNodeIncreaseEffect(float boostTime)
    {
        yield return new WaitForSeconds(boostTime);
        forcedIncrease = false;

    }

    /// <summary>
    /// Picks one speed fraction from |steer| bands (up to 0.2, 0.4, 0.6, 0.8, 1, and above 1). At
    /// or above maxAllowedSpeed times that fraction it brakes unless forcedIncrease is set; below
    /// it, full throttle. Example: limit 80, steer 0.5, Steer_Less_6 0.6 gives a cap of 48, so
    /// speed 50 brakes and speed 40 accelerates.
    /// </summary>
    void ManageSpeed()
    {
        if (!forcedDecrease)
        {
            if (Mathf.Abs(myBC.steer) <= 0.2f)
            {
                if (myBC.speed >= maxAllowedSpeed * abs.Steer_Less_2)
                {
                    if (!forcedIncrease)
                    {
                        speed = -1f;
                    }
                    else
                    {
                        speed = 1f;
                    }


                }
                else
                {
                    speed = 1.0f;
                }
            }
            else if (Mathf.Abs(myBC.steer) > 0.2f && Mathf.Abs(myBC.steer) <= 0.4f)
            {
                if (myBC.speed >= maxAllowedSpeed * abs.Steer_Less_4)
                {
                    if (!forcedIncrease)
                    {
                        speed = -1f;
                    }
                    else
                    {
                        speed = 1f;
                    }


                }
                else
                {
                    speed = 1.0f;
                }
            }
            else if (Mathf.Abs(myBC.steer) > 0.4f && Mathf.Abs(myBC.steer) <= 0.6f)
            {
                if (myBC.speed >= maxAllowedSpeed * abs.Steer_Less_6)
                {
                    if (!forcedIncrease)
                    {
                        speed = -1f;
                    }
                    else
                    {
                        speed = 1f;
                    }


                }
                else
                {
                    speed = 1.0f;
                }
            }
            else if (Mathf.Abs(myBC.steer) > 0.6f && Mathf.Abs(myBC.steer) <= 0.8f)
            {
                if (myBC.speed >= maxAllowedSpeed * abs.Steer_Less_8)
                {
                    if (!forcedIncrease)
                    {
                        speed = -1f;
                    }
                    else
                    {
                        speed = 1f;
                    }


                }
                else
                {
                    speed = 1.0f;
                }
            }
            else if (Mathf.Abs(myBC.steer) > 0.8f && Mathf.Abs(myBC.steer) <= 1f)
            {
                if (myBC.speed >= maxAllowedSpeed * abs.Steer_Less_10)
                {
                    if (!forcedIncrease)
                    {
                        speed = -1f;
                    }
                    else
                    {
                        speed = 1f;
                    }


                }
                else
                {
                    speed = 1.0f;
                }
            }
            else if (Mathf.Abs(myBC.steer) > 1f)
            {
                if (myBC.speed >= maxAllowedSpeed* abs.Steer_More_10)
                {
                    if (!forcedIncrease)
                    {
                        speed = -1f;
                    }
                    else
                    {
                        speed = 1f;
                    }


                }
                else
                {
                    speed = 1.0f;
                }
            }
        }
        else
        {
            // An active brake node overrides every steering band.
            speed = -1f;
        }
    }
}
