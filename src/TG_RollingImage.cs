/*
 * Spins a UI element about its z axis at rotationSpeed degrees per second. It uses unscaled time,
 * so it keeps turning even while the game is paused.
 */
using UnityEngine;

public class TG_RollingImage : MonoBehaviour
{
    [SerializeField]
    private float rotationSpeed;

    private RectTransform myRectTransform;

    private void Awake()
    {
        myRectTransform = gameObject.GetComponent<RectTransform>();
    }

    private void Update()
    {
        Quaternion rotation = myRectTransform.localRotation;
        Vector3 eulerAngles = rotation.eulerAngles;
        eulerAngles.z += rotationSpeed * Time.unscaledDeltaTime;
        rotation.eulerAngles = eulerAngles;

        myRectTransform.localRotation = rotation;
    }
}
