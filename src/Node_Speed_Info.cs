using UnityEngine;

// Put on a path node to boost or brake the AI passing it , in a forward or a reverse race.
public class Node_Speed_Info : MonoBehaviour
{
    public enum typeOfSpeed
    {
        Increase,
        Decrease,
        ReverseInc,
        ReverseDec,
        IncReverseDec,
        DecReverseInc,
        BothInc,
        BothDec
    }

    public typeOfSpeed operation;
    [Tooltip("How long the break lasts , in seconds")]
    public float breakTime = 1f;
}
