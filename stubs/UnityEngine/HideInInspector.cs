// The Unity stand-in: UnityEngine.HideInInspector (an attribute: the editor shows no such field, so the placeholder wiring leaves it alone).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
