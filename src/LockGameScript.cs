using UnityEngine;

public class LockGameScript : MonoBehaviour
{
    public GameObject Lock;
    void Start()
    {
        // Needs a TMPExtensions component on the Lock object. Without one, this only logs an error
        // and leaves the text unset.
        TMPExtensions tmpExtensions = Lock.GetComponent<TMPExtensions>();

        // Check if the script was found
        if (tmpExtensions != null)
        {
            // Set the text with fixed emojis
            tmpExtensions.SetTextWithFixedEmojis("\ud83d\udd12");
        }
        else
        {
            Debug.LogError("TMPExtensions script not found on LockTMP object!");
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
