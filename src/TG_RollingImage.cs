using UnityEngine;

/// <summary>
/// Spins a UI element around its z axis by rotationSpeed degrees per second.
/// </summary>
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
        Quaternion temp = myRectTransform.localRotation;
        Vector3 temp2 = temp.eulerAngles;
        // Unscaled time, so it keeps spinning while Time.timeScale is 0.
        temp2.z += rotationSpeed * Time.unscaledDeltaTime;
        temp.eulerAngles = temp2;

        myRectTransform.localRotation = temp;
    }
}
