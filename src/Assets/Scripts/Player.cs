/*
 * Runs the side-scrolling character, which moves right at a set speed, turns keys and
 * single-finger swipes into jump, slide and attack, and reacts to tagged triggers. Update handles
 * death, input and a ground raycast that Jump relies on, FixedUpdate applies velocity, and
 * coroutines undo timed effects. Other scripts steer it through speed and the static stoper, and
 * coin totals are shared with PlayerData and UIInGame.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using UnityEngine.Advertisements;

using UnityEngine.SceneManagement;
using System;

/// <summary>
/// This component is used to detect swipes and how far the finger has swiped
/// </summary>
public class Player : MonoBehaviour
{
    public Animator PlayerAnim;
    public GameObject Weapon;
    public GameObject TrailWeapon;

    public GameObject particleDust;
    public GameObject DeadWindow;
    public GameObject PlayerSkinWrapper;
    public GameObject PlayerDeadParticles;
    public Animator CoinAdded;


    private Rigidbody PlayerRigid;
    /// <summary>
    /// Set by a death trigger and cleared once Update has run the death sequence, so that sequence
    /// starts once.
    /// </summary>
    private bool isdead;
    /// <summary>
    /// Written by the raycast in Update; it keeps its last value when nothing is hit within 3
    /// units.
    /// </summary>
    public bool isGround;


    /// <summary>
    /// Offsets for swipe matching; the diagonals are not normalized, so their length is about 1.41.
    /// </summary>
    private class GetCardinalDirections
    {
        public static readonly Vector2 Up = new Vector2(0, 1);
        public static readonly Vector2 Down = new Vector2(0, -1);
        public static readonly Vector2 Right = new Vector2(1, 0);
        public static readonly Vector2 Left = new Vector2(-1, 0);
        public static readonly Vector2 UpRight = new Vector2(1, 1);
        public static readonly Vector2 UpLeft = new Vector2(-1, 1);
        public static readonly Vector2 DownRight = new Vector2(1, -1);
        public static readonly Vector2 DownLeft = new Vector2(-1, -1);
    }


    public float speed = 1;
    /// <summary>
    /// Static multiplier on forward speed; Tutorial sets it to 0 to hold the player and to 1 to
    /// release.
    /// </summary>
    public static float stoper=1;


    [Header("Directions")]
    public float MinSwipeLength = 10f; // The minimum of pixels that have to be swipe to be detected

    // The first coordinate from where the player first touched our screen
    private Vector2 _firstPressPos;
    // Target from where the player stopped touching our screen
    private Vector2 _secondPressPos;
    // The currentswipe that we are trying to get in case we didn't hit any of above directions
    private Vector2 _currentSwipe;

    private void Start()
    {
      

        PlayerRigid = GetComponent<Rigidbody>();
    }

    void Update()
    {

        // Skipped once the level is won. The skin is swapped for death particles, physics is
        // frozen, and Dead shows the window 1.3 s later.
        if(isdead && !UIInGame.win)
        {
            speed = 0;
            PlayerSkinWrapper.SetActive(false);
            PlayerDeadParticles.SetActive(true);
            StartCoroutine(Dead());
            PlayerRigid.isKinematic = true;
            isdead = false;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            Jump();
        }

        if(Input.GetKeyDown(KeyCode.E))
        {
            Under();
        }

        DetectSwipe();

        RaycastHit hit;
        // Casts 3 units straight down: a hit at 0.8 or closer counts as ground, so 0.5 is grounded
        // and 1.2 airborne.
        if(Physics.Raycast(transform.position, -Vector3.up, out hit, 3))
        {
            if(hit.distance > 0.8f)
            {
                isGround = false;
            }
            else
            {
                isGround = true;
            }
        }
     
    }


    private void FixedUpdate()
    {
        // Forward velocity is rewritten each physics step, so impulses only change y. Taking 0.2
        // off y per step adds a pull beyond any physics gravity, 10 units/s² at a 0.02 s step.
        PlayerRigid.velocity = new Vector3(speed * stoper, PlayerRigid.velocity.y - 0.2f, 0);
    }

    public bool doubleJump;
    public void Jump()
    {
        // isGround cannot change inside this call, so at most one branch runs: a grounded jump
        // arms the air jump, and an airborne call spends it.
        if(isGround)
        {
            PlayerAnim.SetTrigger("jump");
            PlayerRigid.AddForce(new Vector3(0,70),ForceMode.Impulse);
            doubleJump = true;
        }

        if(!isGround && doubleJump)
        {
            PlayerAnim.SetTrigger("jump");
            PlayerRigid.AddForce(new Vector3(0, 70), ForceMode.Impulse);
            doubleJump = false;
        }
    }
    public void Under()
    {
        PlayerAnim.SetTrigger("under");
        particleDust.SetActive(true);
        // Shrinks the collider for the slide until Dust restores 1.25 after 0.8 s; each call
        // starts its own timer, so a second slide within 0.8 s ends when the first timer fires.
        GetComponent<CapsuleCollider>().height = 0.65f;
        StartCoroutine(Dust());
    }
    public void Attack()
    {
        PlayerAnim.SetTrigger("attack1");
        Weapon.SetActive(true);
        TrailWeapon.SetActive(true);
        StartCoroutine(WeapDeactive());
    }
    IEnumerator WeapDeactive()
    {
        yield return new WaitForSeconds(0.5f);
        TrailWeapon.SetActive(false);
        Weapon.SetActive(false);
    }
    IEnumerator Dust()
    {
        yield return new WaitForSeconds(0.8f);
        GetComponent<CapsuleCollider>().height = 1.25f;
        particleDust.SetActive(false);
    }
    IEnumerator Dead()
    {
        yield return new WaitForSeconds(1.3f);
        DeadWindow.SetActive(true);
    }

    private void OnTriggerEnter(Collider other)
    {
        switch (other.tag)
        {
            case "coin":
                {
                    // A coin adds to the saved total and to this run's count, and the total is
                    // written to PlayerPrefs at once.
                    CoinAdded.SetTrigger("in");
                    PlayerData.coins += 1;
                    UIInGame.coinsCurrent += 1;
                    Destroy(other.gameObject);
                    PlayerPrefs.SetInt("coins", PlayerData.coins);
                    break;
                }
            case "physdisable":
                {
                    speed = 0;
                    break;
                }
            case "death":
                {
                    // Only flags death; Update carries out the sequence on its next frame.
                    isdead = true;
                    break;
                }
            case "jumper":
                {
                    PlayerAnim.SetTrigger("jump");
                    // Twice a normal jump's impulse, and doubleJump is left untouched.
                    PlayerRigid.AddForce(new Vector3(0, 140), ForceMode.Impulse);
                    break;
                }

        }
    }


    /// <summary>
    /// Method to detect basic cardinal swipes
    /// </summary>
    public void DetectSwipe()
    {
        // Reads only the first touch; a swipe runs from its Began position to its Ended position.
        if (Input.touches.Length > 0&&!isdead)
        {
            Touch t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began)
            {
                _firstPressPos = new Vector2(t.position.x, t.position.y);
            }

            if (t.phase == TouchPhase.Ended)
            {
                _secondPressPos = new Vector2(t.position.x, t.position.y);
                _currentSwipe = new Vector3(_secondPressPos.x - _firstPressPos.x, _secondPressPos.y - _firstPressPos.y);

                // if the distance between _firstPressPos and _secondPressPos is smaller than MinSwipeLength we return to avoid unnecessary calc's
                if (_currentSwipe.magnitude < MinSwipeLength)
                {
                    // Anything shorter than MinSwipeLength pixels counts as a tap and attacks.
                    Attack();
                    return;
                }

                // normalizes curentSwipe
                _currentSwipe.Normalize();


                // Swipe left
                if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Left) > 0.906f)
                {
                    // 0.906 is about cos 25°, so left and right need a swipe within about 25° of
                    // horizontal; these matches only print.
                    print("Left");
                }
                // Swipe right
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.Right) > 0.906f)
                {
                    print("Right");
                }
                // Swipe top right diagonal
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.UpRight) > 0.906f)
                {
                    // Against the longer diagonals the dot is 1.41·cos θ, so 0.906 admits about
                    // 50° either side, and checks run in order. A straight-up swipe (0,1) scores 0
                    // for left and right but 1 here, so it jumps.
                    Jump();
                    print("UpRight");
                }
                // Swipe top left diagonal
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.UpLeft) > 0.906f)
                {
                    Jump();
                    print("UpLeft");
                }
                // Swipe bottom left diagonal
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.DownLeft) > 0.906f)
                {
                    // A straight-down swipe (0,-1) scores 1 against DownLeft, checked first, so it
                    // slides here. Together the six cones cover every direction.
                    Under();
                    print("DownLeft");
                }
                // Swipe bottom right diagonal
                else if (Vector2.Dot(_currentSwipe, GetCardinalDirections.DownRight) > 0.906f)
                {
                    Under();
                    print("DownRight");
                }
            }


        }
    }



}
