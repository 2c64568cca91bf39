/*
 * Two screen orientations, stored in XML as "0" and "1".
 */
using System.Xml.Serialization;

namespace Assets.Scripts.Models
{
    public enum Orientation
    { 
        [XmlEnum("0")]
        Landscape ,
        [XmlEnum("1")]
        Portrait 
    }
}
