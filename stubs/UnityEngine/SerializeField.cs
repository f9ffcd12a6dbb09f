// The Unity stand-in: UnityEngine.SerializeField (an attribute: the field is kept like a public one (Instantiate copies it; the placeholder wiring fills it)).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
