/*
 * Shows scaled time gathered since updating began, so it stops while timeScale is 0; 75.3 s reads
 * Time: 1:15.
 */
using TMPro;
using UnityEngine;

public class TimeDisplay : MonoBehaviour
{
    public TextMeshProUGUI timeText;
    private float elapsedTime;

    void Update()
    {
        elapsedTime += Time.deltaTime;
        int minutes = Mathf.FloorToInt(elapsedTime / 60f);
        int seconds = Mathf.FloorToInt(elapsedTime % 60f);
        timeText.text = string.Format("Time: {0:0}:{1:00}", minutes, seconds);
    }
}
