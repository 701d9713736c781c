/*
 * A card that shows an image above its header and content, and falls back to an icon when no image
 * is set. SetupUI runs the base setup, then caches a nested chain of Images: the background, the
 * image and the fallback icon. InitializeUI applies the stored fallback, image, aspect setting and
 * scheme colors. Each setter stores its value first and updates the Image only when it is cached.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ALRAREL
{
	public class ALRAREL_CardWithImage : ALRAREL_Card, I_ALRAREL_CardWithImage
	{
		#region Fields
		[SerializeField] internal Sprite _image;
		[SerializeField] internal Sprite _fallbackIcon;
		[SerializeField] internal bool _isAspectRatioPreserved;

		private Image _imageBackground;
		internal Image _imageComponent;
		internal Image _fallbackImageComponent;

		internal bool _isFallbackIconShown;
		#endregion

		#region Override Methods
		public override void SetupUI()
		{
			base.SetupUI();

			// The hierarchy is fixed: the background is child 0, the image is inside it, and the
			// fallback icon is inside the image.
			_imageBackground = transform.GetChild(0).GetComponent<Image>();
			_imageComponent = _imageBackground.transform.GetChild(0).GetComponent<Image>();
			_fallbackImageComponent = _imageComponent.transform.GetChild(0).GetComponent<Image>();

			if (_fallbackIcon == null)
			{
				// When no fallback is configured, a bundled icon is loaded, and Ensure checks that
				// it was found.
				_fallbackIcon = Resources.Load<Sprite>("Icons/Reject_64x64px_150dpi");
				Ensure.ArgumentNotNull(_fallbackIcon, nameof(_fallbackIcon));

			}
		}

		public override void InitializeUI()
		{
			base.InitializeUI();

			SetImageFallbackIcon(_fallbackIcon);
			SetImage(_image);
			PreserveAspectRatio(_isAspectRatioPreserved);
			// Reads the scheme directly from ALRAREL._instance, so the instance must exist by
			// initialization.
			SetColors(ALRAREL._instance._scheme);
		}

		public override void SetColors(SchemeType scheme)
		{
			base.SetColors(scheme);
			if (_imageBackground != null)
			{
				var bgColor = (scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark;
				bgColor.a = Colors.Opacity7;
				_imageBackground.color = bgColor;
			}
		}

		protected override void SetContainerReferences()
		{
			_headerContainer = transform.GetChild(1).GetChild(0);
			_contentContainer = transform.GetChild(1).GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetComponent<I_ALRAREL_ElementContainer>();
			_footerContainer = null;
		}
		#endregion

		#region Functions

		public Sprite GetImage()
		{
			return _image;
		}

		/// <summary>
		/// A null sprite logs a warning and shows the fallback icon instead. Nothing visible
		/// changes before SetupUI.
		/// </summary>
		public void SetImage(Sprite sprite)
		{
			_image = sprite;
			if (_imageComponent != null)
			{
				_imageComponent.sprite = _image;

				if (_image != null)
				{
					ShowImageFallbackIcon(false);
				}
				else
				{
					Debug.LogWarning("The given image is null. The Fallback Icon will be used instead.");
					ShowImageFallbackIcon(true);
				}
			}
		}

		public Sprite GetImageFallbackIcon()
		{
			return _fallbackIcon;
		}

		public void SetImageFallbackIcon(Sprite sprite)
		{
			Ensure.ArgumentNotNull(sprite, nameof(sprite));

			_fallbackIcon = sprite;

			if (_fallbackImageComponent != null)
			{
				_fallbackImageComponent.sprite = _fallbackIcon;
			}
		}

		/// <summary>
		/// Image and fallback are toggled as opposites, so only one of them shows when both are
		/// cached.
		/// </summary>
		public void ShowImageFallbackIcon(bool show)
		{
			if (_imageComponent != null)
				_imageComponent.enabled = !show;

			if (_fallbackImageComponent != null)
				_fallbackImageComponent.enabled = show;

			_isFallbackIconShown = show;
		}

		public bool IsFallbackIconShown()
		{
			return _isFallbackIconShown;
		}

		public void PreserveAspectRatio(bool preserveAspectRatio)
		{
			_isAspectRatioPreserved = preserveAspectRatio;

			if (_imageComponent != null)
			{
				_imageComponent.preserveAspect = _isAspectRatioPreserved;
			}
		}

		public bool IsAspectRatioPreserved()
		{
			return _isAspectRatioPreserved;
		}
		#endregion
	}
}
