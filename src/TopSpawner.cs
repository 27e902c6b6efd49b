using UnityEngine;

public class TopSpawner : MonoBehaviour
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
            // Integer x from -9 to 9 along the top edge.
            Vector2 spawnPos = new Vector2(Random.Range(-9, 10), 4.5f);
            Instantiate(cannonBallPrefab, spawnPos, Quaternion.identity);
            timer = GameObject.FindObjectOfType<GameSession>().spawnTimer;
        }
    }
}
