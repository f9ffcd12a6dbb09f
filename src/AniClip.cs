/*
 * XML-serialized record pairing a clip number and clip name with an armed type.
 */
using System.Xml.Serialization;

using ION.Rule;

public class AniClip
{
    [XmlAttribute("NUMBER")]
    public int m_Number;

    [XmlAttribute("CLIPNAME")]
    public string m_ClipName;

    [XmlAttribute("ARMED_INFO")]
    public ION.Rule.ArmedType m_AniArmedType;
}
