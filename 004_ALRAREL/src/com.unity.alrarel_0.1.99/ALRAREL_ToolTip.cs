using System;
using UnityEngine;

namespace ALRAREL
{
    // The tooltip's data as the elements hand it on (ALRAREL_Element.SetToolTip); no tooltip component ships with the library.
    public static class ALRAREL_ToolTip
    {
        public enum Position
        {
            BOTTOM
        }

        [Serializable]
        public class Info
        {
            public string _text;
            public string _title;
            public Sprite _sprite;
            public Position _position;
            public bool? _delay;
        }
    }
}
