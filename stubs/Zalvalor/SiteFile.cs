// Replacement for Zalvalor.Base's site-file library (Zalvalor.Base.SiteFileData, outside code): reads a site model's
// supporting `.site` XML file with the members the site loader calls.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Zalvalor.Base.SiteFileData
{
    /// <summary>
    /// The supporting `.site` file of a site model (XML): the floor's lower corner (pivot) and size, and the waypoints.
    /// </summary>
    public static class SiteFile
    {
        public sealed class Vector2
        {
            public float _x;
            public float _y;
        }

        public sealed class Vector3
        {
            public float _x;
            public float _y;
            public float _z;
        }

        public sealed class Waypoint
        {
            public Vector3 _position;
            public Vector3 _rotation;
        }

        public sealed class Site
        {
            public Vector2 _pivot;
            public Vector2 _size;
            public List<Waypoint> _waypoints = new List<Waypoint>();

            /// <summary>Gives the floor's centre, which the loader puts where the camera looks, and its size; the flag is not read.</summary>
            public void GetSizeAndCenter(out Vector2 center, out Vector2 size, bool flag)
            {
                size = _size;
                center = new Vector2 { _x = _pivot._x + _size._x / 2, _y = _pivot._y + _size._y / 2 };
            }
        }

        public static class XML
        {
            public static T Deserialize<T>(Stream stream) => (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
    }
}
