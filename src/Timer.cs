/*
 * While running, adds elapsed seconds to the persistent GameControl score and shows it rounded.
 */
using TMPro;
using UnityEngine;

public class Timer : MonoBehaviour
{
    public TMP_Text timeText;
    public bool timeIsRunning = true;

    void Start()
    {
        timeIsRunning = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (timeIsRunning)
        {
            // A negative score is neither advanced nor shown.
            if (GameObject.FindObjectOfType<GameControl>().score >= 0)
            {

                // At 60 frames per second each frame adds about 0.0167, so the shown value rises
                // by one each second.
                GameObject.FindObjectOfType<GameControl>().score += Time.deltaTime;

                DisplayTime();
            }
        }
    }

    void DisplayTime()
    {
        timeText.text = Mathf.Round(GameObject.FindObjectOfType<GameControl>().score).ToString();
    }
}
