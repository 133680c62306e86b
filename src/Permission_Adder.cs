/*
 * Runs an Android permission screen that asks for storage access and then phone-call access
 * through UniAndroidPermission. Completion is remembered in the PlayerPrefs key
 * "PermissionsAsked". Awake hides the panel when that key is 1. ShowPermissions lowers the flag
 * while the key is 0. Then each Update with the flag down raises it and schedules one request half
 * a second later, and the allow or deny callbacks lower it so the next check runs. Once calling is
 * permitted, or never ask again is chosen, the panel closes and the key is set to 1.
 */
using UnityEngine.UI;
using UnityEngine;
public class Permission_Adder : MonoBehaviour
{
    /// <summary>
    /// While true, Update does nothing. Awake sets it, so nothing is asked until ShowPermissions.
    /// </summary>
    bool permissionAskedOnce;
    public GameObject permissionInterface;
    public Text debugText;
    public Button okBTN;
    private void Awake()
    {
        // GetInt gives 0 for a missing key, so a first launch shows the panel.
        Debug.Log("Permissions : " + PlayerPrefs.GetInt("PermissionsAsked"));
        permissionAskedOnce = true;
        if (PlayerPrefs.GetInt("PermissionsAsked") == 1)
        {
            permissionInterface.SetActive(false);
            Debug.Log("Since permissions were already asked , turning off interface!");
        }
        else
        {
            permissionInterface.SetActive(true);
        }
    }

    public void ShowPermissions()
    {
        // Has no effect once the key holds 1.
        if (PlayerPrefs.GetInt("PermissionsAsked") == 0)
        {
            permissionAskedOnce = false;
        }
    }

    private void Update()
    {
        if(!permissionAskedOnce)
        {
            Debug.Log("Asking Permissions!");
            permissionInterface.SetActive(true);
            if (!UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
            {
                //One request at a time, the answer lets Update go on
                permissionAskedOnce = true;
                // Invoke calls by method name after 0.5 s. The flag raised just above keeps later
                // frames from scheduling again.
                Invoke("RequestPermissionES", 0.5f);
            }
            if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE) && !UniAndroidPermission.IsPermitted(AndroidPermission.CALL_PHONE))
            {
                permissionAskedOnce = true;
                Invoke("RequestPermissionCP", 0.5f);
            }
            // With calling permitted, the panel closes half a second later.
            if (UniAndroidPermission.IsPermitted(AndroidPermission.CALL_PHONE))
            {
                permissionAskedOnce = true;
                Invoke("SkipGivingPermissions", 0.5f);
            }
        }
    }

    public void RequestPermissionES()
    {
        Debug.Log("requesting WRITE_EXTERNAL permission");           
        // The OK button is hidden as the request step starts.
        okBTN.gameObject.SetActive(false);
        if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            Debug.Log("WRITE_EXTERNAL permission already added!");
            debugText.text = "WRITE_EXTERNAL permission already added!";
        }
        else
        {
            Debug.Log("getting WRITE_EXTERNAL permission");
            // The answer comes back through one of the three callbacks.
            UniAndroidPermission.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE, OnAllow, OnDeny, OnDenyAndNeverAskAgain);
        }            
    }

    public void RequestPermissionCP()
    {
        Debug.Log("requesting CALL_PHONE permission");
        if (UniAndroidPermission.IsPermitted(AndroidPermission.CALL_PHONE))
        {
            Debug.Log("CALL_PHONE permission already added!");
            debugText.text = "CALL_PHONE permission already added!";
        }
        else
        {
            Debug.Log("getting CALL_PHONE permission");
            UniAndroidPermission.RequestPermission(AndroidPermission.CALL_PHONE, OnAllow, OnDeny, OnDenyAndNeverAskAgain);
        }
    }

    void OnAllow()
    {
        // Lowering the flag lets Update decide the next step: after storage is allowed it moves on
        // to the call request, and after a deny the same request is scheduled again.
        permissionAskedOnce = false;
        debugText.text = "WRITE_EXTERNAL_STORAGE is permitted NOW!!";
    }

    void OnDeny()
    {
        permissionAskedOnce = false;
        debugText.text = "WRITE_EXTERNAL_STORAGE is NOT permitted...";
    }

    void OnDenyAndNeverAskAgain()
    {
        debugText.text = "WRITE_EXTERNAL_STORAGE is NOT permitted and checked never ask again option";
        // Choosing never ask again ends the flow for good.
        SkipGivingPermissions();
    }

    void SkipGivingPermissions()
    {
        Debug.Log("Removing Permissions screen!");
        permissionInterface.SetActive(false);
        // Makes Awake hide the panel on later launches.
        PlayerPrefs.SetInt("PermissionsAsked", 1);
    }
}
