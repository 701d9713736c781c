/*
 * Mouse cursor contracts. A cursor field is a pointer enter/exit handler tagged with a cursor
 * type, and the cursor service sets, resets or reports the current cursor.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ALRAREL
{
    public interface I_ALRAREL_MouseCursorField : IPointerEnterHandler, IPointerExitHandler
    {
        void SetCursorType(ALRAREL_MouseCursor.CursorType type);
        ALRAREL_MouseCursor.CursorType GetCursorType();
    }

    public interface I_ALRAREL_MouseCursor
    {
        ALRAREL_MouseCursor.CursorType   GetCurrentCursor();
        void                          ResetCursor();
        void                          SetCursor(ALRAREL_MouseCursor.CursorType type);
        /// <summary>
        /// Overload for a custom texture; omitting hotspot passes Vector2.zero.
        /// </summary>
        void                          SetCursor(Texture2D customTexture, Vector2 hotspot = default);
        void                          SetWaitCursor(bool    showWait);
    }
}
