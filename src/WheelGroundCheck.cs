using UnityEngine;

/// <summary>
/// On each wheel: counts the wheel in PlayerController.groundedWheels while it touches something.
/// </summary>
public class WheelGroundCheck : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        PlayerController.groundedWheels++;
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        PlayerController.groundedWheels--;
    }
}
