namespace ION.Engine
{
    /// <summary>
    /// Common root of the engine layer's objects: components, factories, managers, handlers and
    /// instructions.
    /// </summary>
    public class CBaseObject
    {
        public CBaseObject()
        {
        }
    }
}
