using UnityEngine;

public class RightSpawner : MonoBehaviour
{
    [SerializeField] GameObject cannonBallPrefab;
    float timer;

    // Start is called before the first frame update
    void Start()
    {
        // Unlike the other spawners, this one waits a full interval before its first shot.
        timer = GameObject.FindObjectOfType<GameSession>().spawnTimer;
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;

        if (timer <= 0)
        {
            // Integer Random.Range gives y from -4 to 4 at the right edge.
            Vector2 spawnPos = new Vector2(8, Random.Range(-4, 5));
            Instantiate(cannonBallPrefab, spawnPos, Quaternion.identity);
            timer = GameObject.FindObjectOfType<GameSession>().spawnTimer;
        }
    }
}
