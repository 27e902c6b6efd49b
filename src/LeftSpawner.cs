using UnityEngine;

public class LeftSpawner : MonoBehaviour
{
    [SerializeField] GameObject cannonBallPrefab;
    float timer;

    // Start is called before the first frame update
    void Start()
    {
        float spawnTimer = GameObject.FindObjectOfType<GameSession>().spawnTimer;
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;

        if (timer <= 0)
        {
            // Integer Random.Range gives y from -4 to 4 at the left edge.
            Vector2 spawnPos = new Vector2(-8, Random.Range(-4, 5));
            Instantiate(cannonBallPrefab, spawnPos, Quaternion.identity);
            timer = GameObject.FindObjectOfType<GameSession>().spawnTimer;
        }
    }
}
