using UnityEngine;

/// <summary>
/// One train window: shows its lit or its dark version when SwitchLight tells it to.
/// </summary>
public class TrainWindowLightChild : MonoBehaviour
{
    public GameObject windowLighted;
    public GameObject windowDark;

    public void SwitchLight(bool _isLightEnabled)
    {
        windowLighted.SetActive(_isLightEnabled);
        windowDark.SetActive(!_isLightEnabled);
    }
}
