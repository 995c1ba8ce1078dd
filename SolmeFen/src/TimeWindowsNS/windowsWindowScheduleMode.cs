using System;
using System.Xml.Serialization;

namespace TimeWindowsNS
{
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn:TimeWindowsNS")]
    public enum windowsWindowScheduleMode
    {
        monthly,
        weekly,
        daily,
    }
}
