/*
 * Drives the player from Input System actions: Move sets velocity and facing directly, and Dash
 * briefly overrides velocity through a coroutine. A cannonball contact knocks the player back,
 * takes one life from HeartSystem and makes the player translucent on another layer for a second.
 * Awake must fetch PlayerInput before OnEnable binds the callbacks, which OnDisable removes. The
 * isDashing flag links Move and DashMech: a move during a dash only records the stick value, which
 * the dash's end then applies.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

public class Player : MonoBehaviour
{
    [SerializeField] AudioSource damageSound;
    [SerializeField] AudioSource rockSound;

    Rigidbody2D rb2d;
    Animator anim;
    SpriteRenderer sr;

    Vector2 rawInput;
    /// <summary>
    /// The direction of the last performed move, used for dashes; a dash before any move has zero
    /// velocity.
    /// </summary>
    Vector2 lastInput;

    float moveSpeed = 6;
    float knockbackForce = 5f;
    PlayerInput playerInput;

    bool canDash = true;
    bool isDashing;
    float dashSpeed = 20;
    /// <summary>
    /// At 20 units per second, a 0.02 s dash covers about 0.4 units.
    /// </summary>
    float dashingTime = 0.02f;
    float dashingCooldown = 1;

    Vector2 lastPosition;
    Vector2 direction;

    [SerializeField] TrailRenderer tr;

    void Awake()
    {
        rb2d= GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        playerInput = GetComponent<PlayerInput>();
    }

    private void OnEnable()
    {
        playerInput.actions["Move"].performed += Move;
        playerInput.actions["Move"].canceled += Move;

        playerInput.actions["Dash"].performed += Dash;
    }

    private void OnDisable()
    {
        playerInput.actions["Move"].performed -= Move;
        playerInput.actions["Move"].canceled -= Move;

        playerInput.actions["Dash"].performed -= Dash;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Move(InputAction.CallbackContext context)
    {
        rawInput = context.ReadValue<Vector2>();
        // Input during a dash waits for its end so it cannot overwrite the dash velocity.
        if (isDashing)
        {
            return;
        }

        if (context.performed)
        {
            Run();

            // Only performed input updates lastInput, so after a release the next dash still goes
            // the last held way.
            lastInput = rawInput;
        } 
        else if (context.canceled)
        {
            // A release stops the player at once, with no slowdown.
            rb2d.velocity = Vector2.zero;
            anim.SetBool("IsRunning", false);
        }
    }

    // Runs at the speed of the stick held now, facing its horizontal direction.
    void Run()
    {
        rb2d.velocity = rawInput * moveSpeed;

        if (Mathf.Abs(rb2d.velocity.x) > Mathf.Epsilon)
        {
            // Sign gives 1 or -1 and flips the sprite; purely vertical movement keeps the last
            // facing.
            transform.localScale = new Vector2(Mathf.Sign(rb2d.velocity.x), 1);
            anim.SetBool("IsRunning", true);
        }
        else
        {
            anim.SetBool("IsRunning", false);
        }
    }

    public void Dash(InputAction.CallbackContext context)
    {
        if (context.performed && canDash)
        {
            StartCoroutine(DashMech());
        }
    }

    IEnumerator DashMech()
    {
        canDash = false;
        isDashing = true;

        tr.emitting = true;
        rb2d.velocity = lastInput * dashSpeed;

        yield return new WaitForSeconds(dashingTime);

        // The dash ends in a run with the stick held now.
        Run();
        isDashing = false;
        tr.emitting = false;

        // canDash returns one second after the dash ends, so dashes start at least about 1.02 s
        // apart.
        yield return new WaitForSeconds(dashingCooldown);

        canDash = true;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "CannonBall")
        {
            OnDamaged(collision);
            // Invoke finds the method by name, so this string must match OffDamaged.
            Invoke("OffDamaged", 1);
        }
    }

    void OnDamaged(Collider2D collision)
    {
        playerInput.enabled = false;

        // The knockback points from the ball to the player and is scaled by 5; a ball one unit to
        // the left gives an impulse of 5 to the right.
        Vector2 knockback = transform.position - collision.transform.position;

        rb2d.AddForce(knockback * knockbackForce, ForceMode2D.Impulse);

        GameObject.FindObjectOfType<HeartSystem>().life--;

        damageSound.Play();
        rockSound.Play();
        // Layer 7 and 0.6 alpha mark the hit window, and OffDamaged restores layer 6 and full
        // opacity.
        gameObject.layer = 7;
        sr.color = new Color(1, 1, 1, 0.6f);
    }

    void OffDamaged()
    {
        playerInput.enabled = true;
        gameObject.layer = 6;
        sr.color = new Color(1, 1, 1, 1);
    }
}
