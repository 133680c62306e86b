using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

// Moves a bike : accel and steer come from the input axes while activeControl , else the AI sets them.
public class BikeControl : MonoBehaviour
{
    public bool activeControl = true;

    [HideInInspector]
    public float speed;
    [HideInInspector]
    public float steer;
    [HideInInspector]
    public float accel;

    [Serializable]
    public class BikeSetting
    {
        public float LimitForwardSpeed = 30f;
        public float bikePower = 15f;
        [Tooltip("Degrees per second turned at full steer")]
        public float stiffness = 90f;
    }

    public BikeSetting bikeSetting;

    void Update()
    {
        if (activeControl)
        {
            accel = CrossPlatformInputManager.GetAxis("Vertical");
            steer = CrossPlatformInputManager.GetAxis("Horizontal");
        }

        speed = Mathf.Clamp(speed + accel * bikeSetting.bikePower * Time.deltaTime, 0, bikeSetting.LimitForwardSpeed);
        transform.eulerAngles += new Vector3(0, steer * bikeSetting.stiffness * Time.deltaTime, 0);
        //The wheels keep the bike on the ground : it moves along its heading , whatever its pitch
        Vector3 heading = new Vector3(transform.forward.x, 0, transform.forward.z);
        if (heading.magnitude > 0)
        {
            transform.position += heading * (speed * Time.deltaTime / heading.magnitude);
        }
    }
}
