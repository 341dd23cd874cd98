/*
 * Lets the arrow keys scrub a spline tween by hand instead of letting it play.
 */
using UnityEngine;
using DG.Tweening;
using SWS;

public class PathInputDemo : MonoBehaviour
{
    public float progress;
    splineMove move;
    Animator animator;
    public float speedMultiplier = 10;
    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        move = GetComponent<splineMove>();
        move.StartMove();
        // Starting then pausing creates the tween, so its position can be set directly each frame.
        move.Pause();
        progress = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Example: speedMultiplier 10 gives 0.1, so a held key moves the tween by deltaTime, one
        // tween second per second held, clamped to the tween duration.
        float multiplier = speedMultiplier / 100;
        var duration = move.tween.Duration();

        if (Input.GetKey("right"))
        {
            progress += Time.deltaTime * 10.0f * multiplier;
            progress = Mathf.Clamp(progress, 0, duration);
            move.tween.fullPosition = progress;
        }

        if (Input.GetKey("left"))
        {
            progress -= Time.deltaTime * 10.0f * multiplier;
            progress = Mathf.Clamp(progress, 0, duration);
            move.tween.fullPosition = progress;
        }

        if (Input.GetKey("right") || Input.GetKey("left"))
        {
            // Speed animates only while a key moves the tween and it is at neither end.
            if (progress != 0 && progress != duration)
            {
                animator.SetFloat("Speed", move.speed);
            }
            else
            {
                animator.SetFloat("Speed", 0);
            }
        }
        else
        {
            animator.SetFloat("Speed", 0);
        }
    }

    void LateUpdate()
    {
        // Turns the model 180 degrees about Y while left is held.
        if (Input.GetKey("left"))
        {
            var eulerRotation = transform.localEulerAngles;
            eulerRotation.y += 180;
            transform.localEulerAngles = eulerRotation;
        }
    }

}
