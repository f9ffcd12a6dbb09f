// The Unity stand-in: UnityEngine.ExecuteInEditMode (an attribute; the stand-in has no editor).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
