/*
 * Flies a ball in a straight line toward where the player stood when the ball started, at the
 * session's current ball speed. The ball is removed when it touches a border or the player, and a
 * player hit also shakes the camera.
 */
using UnityEngine;
using Cinemachine;

public class CannonBall : MonoBehaviour
{
    Rigidbody2D rb2d;
    float moveSpeed;
    Vector3 targetVec;
    Vector3 playerVec;
    CinemachineImpulseSource impulseSource;

    // Start is called before the first frame update
    void Start()
    {
        moveSpeed = GameObject.FindObjectOfType<GameSession>().cannonBallSpeed; 
        playerVec = GameObject.FindObjectOfType<Player>().transform.position;
        rb2d = GetComponent<Rigidbody2D>();

        // The aim is fixed at Start, so the ball does not follow later player movement.
        targetVec = playerVec - rb2d.transform.position;
        impulseSource = GetComponent<CinemachineImpulseSource>();
    }

    private void Update()
    {
        rb2d.velocity = targetVec.normalized * moveSpeed;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Border")
        {
            Destroy(gameObject);
        }

        if (collision.tag == "Player")
        {
            CameraShakeManager.instance.CameraShake(impulseSource);
            Destroy(gameObject);
        }
    }
}
