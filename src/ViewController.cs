/*
 * Rotates this object around the world origin from single-finger swipes. CheckTouchAxisRaw anchors
 * the touch start when it is not on the UI. It turns the offset into a direction whose axes count
 * only past a screen-percentage threshold. Update turns that direction into a rotation axis and
 * rotates at speed degrees per unscaled second.
 */
using UnityEngine;

public class ViewController : MonoBehaviour
{
    public static ViewController instance;

    public float speed = 10f;

    public Vector2 percentageToMove;

    public bool CalvinModeActive;

    public Vector3 dir;

    [SerializeField] private Rigidbody rb;

    private Vector2 centerPos;
    private bool onScreen;

    private bool isMoving;
    private Quaternion _facing;

    private void Start()
    {
        instance = this;

        rb = GetComponent<Rigidbody>();
        Init();
    }

    public void Init()
    {
        rb.velocity = new Vector3(0, 0, 0);

        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (!CalvinModeActive)
        {
            dir = CheckTouchAxisRaw();
            // Swaps and negates the axes so the rotation axis is perpendicular to the swipe. A
            // swipe of (1,0) gives axis (0,0,1), and a swipe of (0,1) gives (-1,0,0).
            dir = new Vector3(-dir.z, 0.0f, dir.x);
        }
        else
        {
            dir = CheckTouchAxisRaw();
            dir = new Vector3(-dir.z, 0.0f, dir.x);
        }

        isMoving = ((dir.x > 0 || dir.x < 0) || dir.z > 0 || dir.z < 0);

        if (!isMoving)
            rb.velocity = Vector3.zero;

        transform.RotateAround(Vector3.zero, transform.TransformDirection(dir).normalized, speed * Time.unscaledDeltaTime);
    }

    private Vector3 CheckTouchAxisRaw()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began && !onScreen)
            {
                if (!GameManager.instance.IsTouchOnUI(touch.fingerId))
                {
                    centerPos = touch.position;
                    onScreen = true;
                }
            }

            if (touch.phase == TouchPhase.Ended)
            {
                onScreen = false;
            }

            Vector3 dir = Vector3.zero;

            if (onScreen)
            {
                Vector2 swipe = touch.position - centerPos;
                float swipeMag = swipe.magnitude;
                Vector2 swipeNormalized = swipe / swipeMag;

                // Example: percentageToMove (10,10) on a 1000x2000 screen needs 100 px for x and
                // 200 px for y. A 150 px rightward swipe then gives (1,0,0).
                dir = new Vector3(
                swipeMag >= (percentageToMove.x / 100) * Screen.width ? swipeNormalized.x : 0,
                0,
                swipeMag >= (percentageToMove.y / 100) * Screen.height ? swipeNormalized.y : 0);

                // Past 10% of the screen width, the anchor is pulled to sit exactly that far
                // behind the touch along the swipe. Reversing direction then responds at once
                // instead of unwinding a long drag.
                if (swipeMag > 0.1f * Screen.width)
                {
                    var center = centerPos + (swipeNormalized.normalized * (0.1f * Screen.width));

                    var diff = touch.position - center;

                    centerPos += diff;
                }
            }

            return dir;
        }
        else
        {
            onScreen = false;
            return Vector3.zero;
        }
    }
}
