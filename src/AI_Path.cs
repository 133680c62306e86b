/*
 * Holds the ordered race path nodes that the player and AI riders follow.
 */
using UnityEngine;

public class AI_Path : MonoBehaviour
{
    [Tooltip("In order; each named with a five-character prefix and its index , like Node_0")]
    public Transform[] nodes;
}
