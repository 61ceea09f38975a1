/*
 * Drives one cat through a spawn animation and then a loop of idling for a random time and walking
 * to a random point within the stage bounds. Whenever a cookie exists under its parent, the cat
 * runs to the nearest one instead. Movement goes out through MoveScript's direction, facing
 * through a negated x scale, and state through animator bools. A zero target means none is chosen.
 * StopMoving and EatCookie end a move and restart the idle timer.
 */
using System;
using UnityEngine;

public class CatMovingForCookie : MonoBehaviour
{
    private Animator animator;

    private MoveScript moveScript;
    private CameraPosition _cameraPosition;
    private GameObject middleground;

    private bool isWalking;
    private bool isRunning;
    private bool isSpawning;
    public AnimationClip spawnClip;

    public float minTimeIdle = 2.0f;
    public float maxTimeIdle = 5.0f;

    public int costInFight;

    private float spawnCooldown;
    private float aiCooldown;

    private Vector2 positionTarget;

    /// <summary>
    /// True while localScale.x is negated to face left; every flip toggles it, so the sprite is
    /// never flipped twice.
    /// </summary>
    private bool isReflected;
    
    void Awake()
    {
        moveScript = GetComponent<MoveScript>();
        animator = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start()
    {
        isWalking = false;
        isReflected = false;
        isRunning = false;
        middleground = transform.parent.gameObject;
        _cameraPosition = Camera.main.GetComponent<CameraPosition>();

        animator.SetTrigger("IsSpawning");
        // Until this runs down the cat keeps the CatSpawning tag, which SpawnScript counts but the
        // cookie triggers ignore, since they only react to Cat.
        spawnCooldown = spawnClip.length;
        tag = "CatSpawning";

        aiCooldown = UnityEngine.Random.Range(minTimeIdle, maxTimeIdle);
        positionTarget = Vector2.zero;
    }


    //Update is Called once per fram

    void Update()
    {
        // Depth follows height, so overlapping cats layer by their y position.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.parent.position.z + transform.position.y * 0.01f);

        if (spawnCooldown > 0)
        {
            spawnCooldown -= Time.deltaTime;
            // No movement or AI runs until the spawn animation ends.
            return;
        }

        tag = "Cat";

        aiCooldown -= Time.deltaTime;

        // Checked every frame, so a new cookie overrides walking or idling.
        CheckForCookie();

        if (!isWalking && !isRunning)
        {
            if (aiCooldown <= 0)
            {
                isWalking = true;

                if (positionTarget == Vector2.zero)
                {
                    positionTarget = new Vector2(UnityEngine.Random.Range(-_cameraPosition.stageDimensions.x, _cameraPosition.stageDimensions.x), UnityEngine.Random.Range(-_cameraPosition.stageDimensions.y, _cameraPosition.stageDimensions.y));
                }
                // If the cat already stands on the chosen point, the target is cleared and this
                // move heads toward the origin.
                if (collider2D.OverlapPoint(positionTarget))
                {
                    positionTarget = Vector2.zero;
                }

                MoveToPoint(positionTarget);
            }
        }
        else
        {
            // Arrival is when the target lies inside the cat's own collider.
            if (collider2D.OverlapPoint(positionTarget))
            {
                StopMoving();
            }
            else
            {
                MoveToPoint(positionTarget);
            }
        }
    }

    private void MoveToPoint(Vector3 where)
    {
        Vector3 distance = where - transform.position;
        if(distance.x < 0 && isReflected == false )
        {
            isReflected = true;
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
        else if (distance.x >= 0 && isReflected == true)
        {
            isReflected = false;
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
        // Only the direction is set here; MoveScript turns it into velocity.
        moveScript.direction = Vector3.Normalize(distance);

        animator.SetBool("IsRunning", isRunning);
        animator.SetBool("IsWalking", isWalking);
    }
    
    private void CheckForCookie()
    {
        // Starting at infinity lets the first cookie pass the distance test; on equal distances
        // the later child wins.
        Vector3 closestCookiePosition = new Vector3(Single.PositiveInfinity, Single.PositiveInfinity, Single.PositiveInfinity);
        bool isCookieFound = false;
        foreach (Transform child in middleground.transform)
        {
            if (child.gameObject.tag == "Cookie")
            {
                if (Vector3.Distance(transform.position, child.position) <= Vector3.Distance(transform.position, closestCookiePosition))
                {
                    isCookieFound = true;
                    closestCookiePosition = child.position;
                }
            }
        }

        if(isCookieFound)
        {
            isRunning = true;
            isWalking = false;
            positionTarget = new Vector2(closestCookiePosition.x, closestCookiePosition.y);
            MoveToPoint(positionTarget);
        }
        else
        {
            // If the cookie is gone mid-run, the cat switches to walking toward a fresh random
            // point rather than stopping.
            if(isRunning)
            {
                isRunning = false;
                isWalking = true;
                positionTarget = new Vector2(UnityEngine.Random.Range(-_cameraPosition.stageDimensions.x, _cameraPosition.stageDimensions.x), UnityEngine.Random.Range(-_cameraPosition.stageDimensions.y, _cameraPosition.stageDimensions.y));
                MoveToPoint(positionTarget);
            }
        }
    }

    public void StopMoving()
    {
        positionTarget = Vector2.zero;
        moveScript.direction = Vector2.zero;
        isWalking = false;
        isRunning = false;
        // The cat waits 2 to 5 seconds by default before its next walk.
        aiCooldown = UnityEngine.Random.Range(minTimeIdle, maxTimeIdle);
        if (isReflected == true)
        {
            isReflected = false;
            // Unflips so the cat rests facing its original direction.
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
        animator.SetBool("IsRunning", isRunning);
        animator.SetBool("IsWalking", isWalking);
    }

    public void EatCookie()
    {
        animator.SetTrigger("IsEating");
        StopMoving();
    }
}
