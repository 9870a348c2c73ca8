/*
 * Shows TG_MobileManager's version string in a text field at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_VersionNumber : MonoBehaviour
{
    [SerializeField]
    private Text versionText;

    private void Start()
    {
        versionText.text = TG_MobileManager.instance.version;
    }
}
