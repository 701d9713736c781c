/*
 * Keeps one of two serialized GameObjects active, the iOS object or the Windows object, never
 * both; Start always chooses the Windows object, and either internal method can switch later.
 */
using UnityEngine;
using Zenject;

public class PlatformConfiguration : MonoBehaviour
{
    [SerializeField]
    private GameObject toBeEnabledForIOS;

    [SerializeField]
    private GameObject toBeEnabledForWindows;

    private void Start()
    {
        SwitchForWindows();
    }

    internal void SwitchForIOS()
    {
        toBeEnabledForIOS.gameObject.SetActive(true);
        toBeEnabledForWindows.gameObject.SetActive(false);
    }

    internal void SwitchForWindows()
    {
        toBeEnabledForIOS.gameObject.SetActive(false);
        toBeEnabledForWindows.gameObject.SetActive(true);
    }
}
