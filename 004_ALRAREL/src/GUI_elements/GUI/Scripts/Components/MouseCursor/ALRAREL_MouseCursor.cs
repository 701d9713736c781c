/*
 * Drives the mouse pointer in two ways: named cursor types are mapped to stock Windows shapes that
 * replace the system arrow through user32, and sprites or textures are shown either by a UI Image
 * pivoted on the hotspot or by Unity's own cursor. Each instance registers itself in the static
 * _instance on Awake and OnEnable, where cursor fields look it up. SetCursor(CursorType) filters
 * and maps a request, InnerSetCursor logs failures, and ChangeCursor does the native swap.
 * ResetCursor puts the saved arrow back, and it runs on quit and on losing focus so the replaced
 * arrow does not stay in place after the app leaves the front.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ALRAREL
{
    [RequireComponent(typeof(Image))]
    public class ALRAREL_MouseCursor : MonoBehaviour, I_ALRAREL_MouseCursor
    {
        public enum CursorType
        {
            DEFAULT,            //default Windows pointer
            CUSTOM,             //custom cursor texture (set via ALRAREL_MouseCursor.SetCursor())
            HAND,
            PAN,
            ROTATE,
            BUSY,
            CROSS,
            DENIED,
            TEXT,
            RESIZE_HORIZONTAL,
            RESIZE_VERTICAL,
            RESIZE_LEFTUP_RIGHTDOWN,
            RESIZE_LEFTDOWN_RIGHTUP
        }

        [Serializable]
        public class CursorTypeTextures
        {
            public CursorSetting _hand;
            public CursorSetting _pan;
            public CursorSetting _rotate;
            public CursorSetting _text;
            public CursorSetting _busy;
            public CursorSetting _cross;
            public CursorSetting _denied;
        }

        [Serializable]
        public struct CursorSetting
        {
            public Sprite _sprite;
            public Vector2 _hotSpot;
        }

        /// <summary>
        /// Holds whichever instance last ran Awake or OnEnable; cursor fields read it once in their
        /// Start.
        /// </summary>
        public static ALRAREL_MouseCursor _instance;

        /// <summary>
        /// Logical cursor last accepted; SetCursor compares against it to skip repeated requests
        /// and to keep BUSY in place.
        /// </summary>
        [SerializeField]
        private CursorType _currentCursor;

        public CursorTypeTextures _cursorTypeTextures;

        private Image _image;
        private RectTransform _rect;
        /// <summary>
        /// Pivot built from the requested sprite hotspot, with y flipped.
        /// </summary>
        private Vector2 _hotspot;

        /// <summary>
        /// Windows shape last passed to ChangeCursor, recorded even outside play mode.
        /// </summary>
        private WindowsCursor _currentHardwareCursor;

        /// <summary>
        /// Static, so all instances share it and it is taken at most once per run; ChangeCursor
        /// uses it whenever NORMAL is requested.
        /// </summary>
        private static IntPtr _originalArrow = IntPtr.Zero;   //copy of the system arrow taken before it is first replaced

        [DllImport("user32.dll", EntryPoint = "SetCursor")]
        public static extern IntPtr SetCursor(IntPtr hCursor);

        [DllImport("user32.dll", EntryPoint = "LoadCursor")]
        public static extern IntPtr LoadCursor(IntPtr hInstance, int lpCursorName);

        [DllImport("user32.dll", EntryPoint = "CopyIcon")]
        private static extern IntPtr CopyIcon(IntPtr hcur);

        /// <summary>
        /// Replaces the system cursor with the given id by the given handle; here it is only called
        /// with the arrow's id.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetSystemCursor")]
        public static extern bool SetSystemCursor(IntPtr hCursor, int lpCursorName);

        /// <summary>
        /// Resource ids passed to LoadCursor to pick a stock shape; NORMAL's value is also the id
        /// of the arrow that ChangeCursor replaces.
        /// </summary>
        public enum WindowsCursor
        {
            APPSTARTING = 32650,
            NORMAL = 32512,
            CROSS = 32515,
            HAND = 32649,
            HELP = 32651,
            IBEAM = 32513,
            SIZEALL = 32646,
            NO = 32648,
            SIZENESW = 32643,
            SIZENS = 32645,
            SIZENWSE = 32642,
            SIZEWE = 32644,
            UP = 32516,
            WAIT = 32514
        }

        void Awake()
        {
            _instance = this;
        }

        /// <summary>
        /// The sprite and texture paths use _image and _rect cached here, so they must not run
        /// before Start.
        /// </summary>
        void Start()
        {
            _image = GetComponent<Image>();
            _image.preserveAspect = true;

            _rect = GetComponent<RectTransform>();
        }

        void OnEnable()
        {
            _instance = this;
        }

        void OnApplicationQuit()
        {
            ResetCursor();
        }

        /// <summary>
        /// The arrow replacement applies system wide, so it is undone whenever another window takes
        /// focus.
        /// </summary>
        void OnApplicationFocus(bool focus)
        {
            if (focus == false)
                ResetCursor();
        }

        /// <summary>
        /// Calls while unfocused in play mode are ignored except DEFAULT, and BUSY holds until
        /// DEFAULT is requested; the type is stored before the switch, so later identical requests
        /// return early without reloading.
        /// </summary>
        public void SetCursor(CursorType type)
        {
            if (Application.isPlaying && !Application.isFocused && type != CursorType.DEFAULT)
                return;

            if (_currentCursor == CursorType.BUSY && type != CursorType.DEFAULT)   //cannot override busy cursor with another hardware cursor 
                return;

            if (_currentCursor == type)
                return;

            _currentCursor = type;

            // Each type maps to one stock shape; an enum value outside this list throws.
            switch (type)
            {
                case CursorType.HAND:
                    InnerSetCursor(WindowsCursor.HAND);
                    break;

                case CursorType.PAN:
                    InnerSetCursor(WindowsCursor.SIZEALL);
                    break;

                case CursorType.ROTATE:
                    InnerSetCursor(WindowsCursor.HAND);
                    break;

                case CursorType.BUSY:
                    InnerSetCursor(WindowsCursor.WAIT);
                    break;

                case CursorType.CROSS:
                    InnerSetCursor(WindowsCursor.CROSS);
                    break;

                case CursorType.TEXT:
                    InnerSetCursor(WindowsCursor.IBEAM);
                    break;

                case CursorType.DENIED:
                    InnerSetCursor(WindowsCursor.NO);
                    break;

                case CursorType.RESIZE_HORIZONTAL:
                    InnerSetCursor(WindowsCursor.SIZEWE);
                    break;

                case CursorType.RESIZE_VERTICAL:
                    InnerSetCursor(WindowsCursor.SIZENS);
                    break;

                case CursorType.RESIZE_LEFTUP_RIGHTDOWN:
                    InnerSetCursor(WindowsCursor.SIZENWSE);
                    break;

                case CursorType.RESIZE_LEFTDOWN_RIGHTUP:
                    InnerSetCursor(WindowsCursor.SIZENESW);
                    break;

                case CursorType.CUSTOM:
                    InnerSetCursor(WindowsCursor.HELP);
                    Debug.LogWarning("Setting cursor to 'CUSTOM' does not make sense. Please use a texture in that case.");
                    break;


                case CursorType.DEFAULT:
                    ResetCursor();
                    break;

                default:
                    throw new NotImplementedException("Invalid cursor type '" + type.ToString() + "' given!");
            }
        }

        /// <summary>
        /// Catches native failures so they are logged instead of reaching the caller of SetCursor
        /// or ResetCursor.
        /// </summary>
        void InnerSetCursor(WindowsCursor newCursor)
        {
            try
            {
                ChangeCursor(newCursor);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        void ChangeCursor(WindowsCursor cursor)    //the actual method to change the cursor
        {
            // Outside play mode only the recorded shape changes, so editor use leaves the system
            // cursor alone.
            if (Application.isPlaying)
            {
                // The first native change copies the arrow before it is replaced; later NORMAL
                // requests restore that copy instead of loading the arrow that is already
                // replaced.
                if (_originalArrow == IntPtr.Zero)
                    _originalArrow = CopyIcon(LoadCursor(IntPtr.Zero, (int) WindowsCursor.NORMAL));

                IntPtr source = cursor == WindowsCursor.NORMAL ? _originalArrow : LoadCursor(IntPtr.Zero, (int) cursor);
                // SetSystemCursor takes over the handle it receives, so it gets a fresh copy each
                // time and the saved arrow stays usable for later resets. The id 32512 equals
                // WindowsCursor.NORMAL, so every shape is installed in place of the arrow.
                SetSystemCursor(CopyIcon(source), 32512);
            }

            _currentHardwareCursor = cursor;
        }

        /// <summary>
        /// Does nothing when already DEFAULT; otherwise marks DEFAULT first, then restores the
        /// saved arrow.
        /// </summary>
        public void ResetCursor()
        {
            if (_currentCursor == CursorType.DEFAULT)
                return;

            _currentCursor = CursorType.DEFAULT;
            InnerSetCursor(WindowsCursor.NORMAL);
        }

        /// <summary>
        /// Passing true asks for BUSY, which blocks other types until false resets it.
        /// </summary>
        public void SetWaitCursor(bool showWait)
        {
            if (showWait)
            {
                SetCursor(CursorType.BUSY);
            }
            else
            {
                ResetCursor();
            }
        }

        /// <summary>
        /// The texture and sprite overloads skip the focus, BUSY and same-type checks and always
        /// mark the cursor CUSTOM.
        /// </summary>
        public void SetCursor(Texture2D customTexture, Vector2 hotspot = new Vector2())
        {
            _currentCursor = CursorType.CUSTOM;
            InnerSetCursor(customTexture, hotspot);
        }

        public void SetCursor(Sprite customSprite, Vector2 hotspot = new Vector2())
        {
            _currentCursor = CursorType.CUSTOM;
            InnerSetCursor(customSprite, hotspot);
        }

        /// <summary>
        /// Hides the overlay Image by zeroing its alpha and hands the texture to Unity, whose
        /// hotspot is a pixel offset from the texture's top-left corner.
        /// </summary>
        void InnerSetCursor(Texture2D tex, Vector2 hotspot = new Vector2())
        {
            Cursor.visible = true;  //needed to use render cursor normally (maybe becomes obsolete in future Unity version)

            Color alpha = _image.color;
            alpha.a = 0;
            _image.color = alpha;
            Cursor.SetCursor(tex, hotspot, CursorMode.Auto);
        }

        void InnerSetCursor(CursorSetting cursorSetting)
        {
            InnerSetCursor(cursorSetting._sprite, cursorSetting._hotSpot);
        }

        /// <summary>
        /// Shows the overlay Image and hides the system cursor; the sprite is assigned only when it
        /// differs.
        /// </summary>
        void InnerSetCursor(Sprite sprite, Vector2 hotspot)
        {
            if (_image.sprite != sprite)
                _image.sprite = sprite;

            Color alpha = _image.color;
            alpha.a = 1.0f;
            _image.color = alpha;
            Cursor.visible = false; //hide system cursor

            // The hotspot is read as fractions with y counted from the top, while the pivot counts
            // y from the bottom: hotspot (0.25, 0.1) gives pivot (0.25, 0.9), putting the point
            // 10% below the sprite's top at the RectTransform's position.
            _hotspot.x = hotspot.x;
            _hotspot.y = 1.0f - hotspot.y;
            _rect.pivot = _hotspot;

            Debug.Log("Set cursor");
        }

        public CursorType GetCurrentCursor()
        {
            return _currentCursor;
        }

        /// <summary>
        /// Lets code in the same assembly read the shape last chosen, which is recorded even when
        /// not playing.
        /// </summary>
        internal WindowsCursor GetHardwareCursor()
        {
            return _currentHardwareCursor;
        }
    }
}
