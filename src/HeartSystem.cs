/*
 * Shows the life count as heart icons. Icons 2, 1 and 0 are removed as life drops to 2, 1 and 0,
 * and life 0 also loads scene 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HeartSystem : MonoBehaviour
{
    public GameObject[] hearts;
    public int life;

    void Update()
    {
        if (life <= 0)
        {
            Destroy(hearts[0].gameObject);
            PlayerDeath();
        } else if (life <= 1)
        {
            Destroy(hearts[1].gameObject);
        } else if (life <= 2)
        {
            Destroy(hearts[2].gameObject);
        }
    }

    void PlayerDeath()
    {
        this.gameObject.SetActive(false);

        SceneManager.LoadScene(2);
    }
}
