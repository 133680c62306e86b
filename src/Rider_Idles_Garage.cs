using UnityEngine;

// Plays the garage rider's idle animation again from its start.
public class Rider_Idles_Garage : MonoBehaviour
{
    public string idleStateName = "Idle";

    public void ForceResetAnimation()
    {
        GetComponent<Animator>().Play(idleStateName, 0, 0f);
    }
}
