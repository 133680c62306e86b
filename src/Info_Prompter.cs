/*
 * Keeps one Info_Prompter alive across scene loads so the garage can read and write bike choices
 * between scenes; any later copy destroys its own object in Awake.
 */
using UnityEngine;

public class Info_Prompter : MonoBehaviour
{

    private static Info_Prompter _instance;
    public static Info_Prompter myInfoPrompterInstance;
    public bool bikeTrialUsed;
    public int originalBikeIndex;
    public bool goDirectlyToGarage;
    public int trialBikeIndex;

    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
            myInfoPrompterInstance = this;
        }
    }

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }



}
