using UnityEngine;

public class BottomSpawner : MonoBehaviour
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
            // Random.Range with ints excludes the max, so x is a whole number from -9 to 9; the
            // ball spawns below the screen.
            Vector2 spawnPos = new Vector2(Random.Range(-9, 10), -4.5f);
            Instantiate(cannonBallPrefab, spawnPos, Quaternion.identity);
            // Reread every spawn so the shrinking spawnTimer from GameSession applies to the next
            // shot.
            timer = GameObject.FindObjectOfType<GameSession>().spawnTimer;
        }
    }
}
