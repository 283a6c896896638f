/*
 * Spins this object by RotationVector × angle degrees every frame without time scaling, so the
 * speed follows the frame rate.
 */
using UnityEngine;

public class RotateScript : MonoBehaviour
{
    [Header("Rotation Variables")]
    public Vector3 RotationVector;
    public float angle;
    void Start()
    {

    }

    void Update()
    {
        transform.Rotate(RotationVector * angle);
    }
}
