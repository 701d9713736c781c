/*
 * Colors the required Image white under the dark scheme and black under any other scheme. It reads
 * the scheme from the global ALRAREL instance at Start and then checks it again every frame.
 */
using ALRAREL;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles the icon button for refreshing content
/// </summary>
[RequireComponent(typeof(Image))]
public class Refresh_IconButton : MonoBehaviour
{
    readonly Color _darkThemeIconColor = Color.white;
    readonly Color _lightThemeIconColor = Color.black;

    private SchemeType _schemeType;
    private Image _image;

    void Awake()
    {
        _image = GetComponent<Image>();
    }

    void Start()
    {
        UpdateColor(ALRAREL.ALRAREL._instance._scheme);
    }

    /// <summary>
    /// The scheme cached by UpdateColor is compared against the global one, so the color is
    /// assigned again only after the scheme changes.
    /// </summary>
    private void Update()
    {
        // check if theme changed
        if (ALRAREL.ALRAREL._instance._scheme != _schemeType)
        {
            UpdateColor(ALRAREL.ALRAREL._instance._scheme);
        }
    }

    private void UpdateColor(SchemeType schemeType)
    {
        if (schemeType == SchemeType.DARK)
        {
            _image.color = _darkThemeIconColor;
            _schemeType = SchemeType.DARK;
        }
        else
        {
            // Every scheme other than DARK gets the black icon and is cached as LIGHT.
            _image.color = _lightThemeIconColor;
            _schemeType = SchemeType.LIGHT;
        }
    }
}
