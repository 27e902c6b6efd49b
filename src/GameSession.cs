using UnityEngine;

public class GameSession : MonoBehaviour
{
    float nextDifficultyTimer = 10f;
    public float spawnTimer = 2;
    public float cannonBallSpeed = 5;

    void Update()
    {
        nextDifficultyTimer -= Time.deltaTime;

        if (nextDifficultyTimer <= 0)
        {
            // Every 10 seconds balls get 0.2 faster and spawn 0.2 s sooner, e.g. after 50 s: speed
            // 6, interval 1.
            cannonBallSpeed += 0.2f;
            // The interval stops at 0.2 s, so spawners never fire every frame.
            spawnTimer = Mathf.Max(spawnTimer - 0.2f, 0.2f);
            nextDifficultyTimer = 10;
        }
    }
}
