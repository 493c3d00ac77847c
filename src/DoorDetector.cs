using UnityEngine;

/// <summary>
/// Tracks whether a "Player"-tagged collider is inside this object's 2D trigger. OpenDoor only logs
/// while it is.
/// </summary>
public class DoorDetector : MonoBehaviour
{
    /// <summary>
    /// Set only by the trigger callbacks. It starts false until the first enter.
    /// </summary>
    private bool playerInRange;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            playerInRange = true;
            Debug.Log("Player entered door range");
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            playerInRange = false;
            Debug.Log("Player exited door range");
        }
    }

    public void OpenDoor()
    {
        // Calls made while the player is out of range do nothing.
        if (playerInRange)
        {
            Debug.Log("Opening the door");
        }
    }
}
