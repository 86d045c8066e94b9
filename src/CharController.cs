using UnityEngine;
public class CharController : MonoBehaviour
{
    [Header("Control")]
    public float moveSpeed = 5;
    public float sensitivity = 10;
    public float headLockAngle = 20;

    public Camera headCamera;
    [Space, Header("Components")]
    public Animator animator;

    public bool sprinting;
    [Space, Header("Sprinting/Running")]
    public float sprintMultiplier = 2.0f;

    [Space, Header("Jump")]
    public float jumpForce = 10.0f;
    public Vector3 jumpGravity;


    [Space, Header("Crouch")]
    public float crouchSpeedMultiplier = 0.5f;
    public float crouchHeight;
    float initialHeight;
    public bool isCrouch;

    CharacterController charController;


    public Vector3 jumpVector;


    void Awake()
    {
        charController = GetComponent<CharacterController>();

    }

    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    /// <summary>
    /// Jump runs before Move, so this frame's jumpVector goes into the Move call. Crouch input is
    /// read after Move and takes effect next frame.
    /// </summary>
    public void Update()
    {
        Jump();
        Move();
        HandleCrouch();
        HandleAnimator();
    }
    public void Move()
    {
        //***************************Set Movement Speeds

        sprinting = isCrouch ? false : Input.GetKey(KeyCode.LeftShift);

        //Vertical and horizontal
        Vector3 moveVector = (Input.GetAxis("Vertical") * transform.forward + Input.GetAxis("Horizontal") * transform.right)
                        * moveSpeed * Time.deltaTime
                        * (sprinting ? sprintMultiplier : 1)
                        * (isCrouch ? crouchSpeedMultiplier : 1);
        charController.Move(moveVector + jumpVector);

        //***************************Set Camera Rotations
        //Check mouse inputs to determine if the camera rotate on the global x axis, and clamp it to the headLockAngle
        float angleHDifference = Time.time > 0.5f ? -Input.GetAxis("Mouse Y") : 0;

        // Euler x is returned in 0..360. Values above 180 are mapped to negative, so 350 becomes
        // -10 and can be compared with ±headLockAngle.
        float currentAngleX = headCamera.transform.parent.localEulerAngles.x;
        if (currentAngleX > 180)
            currentAngleX = -(360 - currentAngleX);

        // Rotation is allowed only back toward the limit or within it. One frame's step can pass
        // headLockAngle slightly.
        if ((currentAngleX > -headLockAngle && angleHDifference < 0) ||
            (currentAngleX < headLockAngle && angleHDifference > 0))
        {
            headCamera.transform.parent.RotateAround(headCamera.transform.parent.position,
                headCamera.transform.parent.right, angleHDifference
                * Time.deltaTime * sensitivity * 10);
        }

        //Check mouse inputs to determine if the player should rotate on the y axis
        float angleVDifference = Input.GetAxis("Mouse X");
        // Mouse X turns the whole body around its up axis, so movement follows the view.
        charController.transform.RotateAround(charController.transform.position,
            charController.transform.up, angleVDifference
            * Time.deltaTime * sensitivity * 10);
    }
    public void Jump()
    {
        if (charController.isGrounded)
        {
            // On the ground the displacement starts again from one frame of gravity, which keeps
            // the controller pressed to the ground, so a walk off a ledge starts falling slowly.
            jumpVector = jumpGravity * Time.deltaTime;
            if (Input.GetKeyDown(KeyCode.Space))
            {
                // jumpVector is a per-frame displacement added to Move, not a velocity: jumpForce
                // 10 at 60 fps gives about 0.17 units per frame.
                jumpVector = Vector3.up * Time.deltaTime * jumpForce;
            }
        }
        else
        {
            // While airborne, jumpGravity accumulates into that displacement.
            jumpVector += jumpGravity * Time.deltaTime;
        }
    }

    public void HandleAnimator()
    {

        // Taken from the controller's actual velocity, so movement blocked by walls reads as low
        // speed.
        float currentSpeed = charController.velocity.magnitude;
        animator.SetFloat("Speed", currentSpeed);
        animator.SetBool("IsCrouch", isCrouch);
    }

    public void HandleCrouch()
    {
        var lastIsCrouch = isCrouch;

        // Crouch lasts only while LeftControl is held; it is not a toggle.
        isCrouch = Input.GetKey(KeyCode.LeftControl);
    }
}
