/*
 * First-person controller that moves a CharacterController and steers the view with the mouse.
 * Each frame it rebuilds the horizontal velocity from the axes at walk or run speed and carries
 * the vertical speed over while airborne. It moves by that velocity times the frame time, then
 * adds clamped pitch to the camera and yaw to the body.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class SimplePlayerController : MonoBehaviour
{
    public float walkSpeed = 1.15f;
    public float runSpeed = 4f;
    public float lookSpeed = 2f;
    public float lookXLimit = 60f;
    /// <summary>
    /// Fall speed grows by this much per second while not grounded.
    /// </summary>
    public float gravity = 150f;

    public Camera playerCamera;

    Vector3 moveDirection = Vector3.zero;
    /// <summary>
    /// Pitch accumulated in degrees and clamped to plus or minus lookXLimit.
    /// </summary>
    float rotationX = 0;

    bool canMove = true;

    CharacterController characterController;
    void Start()
    {
        characterController = GetComponent<CharacterController>();
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
    void Update()
    {
        Vector3 forward = transform.TransformDirection(Vector3.forward);
        Vector3 right = transform.TransformDirection(Vector3.right);

        bool isRunning = Input.GetKey(KeyCode.LeftShift);
        // Axis values lie in [-1, 1], so running with full forward input gives 4 units per second.
        float curSpeedX = canMove ? (isRunning ? runSpeed : walkSpeed) * Input.GetAxis("Vertical") : 0;
        float curSpeedY = canMove ? (isRunning ? runSpeed : walkSpeed) * Input.GetAxis("Horizontal") : 0;
        float movementDirectionY = moveDirection.y;
        moveDirection = (forward * curSpeedX) + (right * curSpeedY);

        // moveDirection is rebuilt every frame, so the fall speed is carried over from the last
        // frame while in the air: it grows by gravity each second, from 0 on leaving the ground.
        if (!characterController.isGrounded)
        {
            moveDirection.y = movementDirectionY - gravity * Time.deltaTime;
        }

        // The velocity is scaled by the frame time only here, which keeps moveDirection in units
        // per second.
        characterController.Move(moveDirection * Time.deltaTime);

        if (canMove)
        {
            rotationX += -Input.GetAxis("Mouse Y") * lookSpeed;
            // With a limit of 60, a pitch of 58 plus 5 becomes 60.
            rotationX = Mathf.Clamp(rotationX, -lookXLimit, lookXLimit);
            playerCamera.transform.localRotation = Quaternion.Euler(rotationX, 0, 0);
            // The yaw turns the body, so next frame's forward and right vectors follow it.
            transform.rotation *= Quaternion.Euler(0, Input.GetAxis("Mouse X") * lookSpeed, 0);
        }
    }
}
