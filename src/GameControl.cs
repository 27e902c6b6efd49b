using UnityEngine;

/// <summary>
/// Persists across scenes so the score survives to the game-over screen.
/// </summary>
public class GameControl : MonoBehaviour
{
    public static GameControl control;

    public float score;

    void Awake()
    {
        if (control == null)
        {
            control = this;
            // Only the first instance is kept alive through scene loads.
            DontDestroyOnLoad(gameObject);
        } else if (control != this)
        {
            //in order to not get more than one singleton
            Destroy(gameObject);
        }
    }
}
