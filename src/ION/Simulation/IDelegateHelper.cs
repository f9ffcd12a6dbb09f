namespace ION.Simulation
{
    /// <summary>
    /// Paired register and unregister hooks that take no arguments and return nothing.
    /// </summary>
    public interface IDelegateHelper
    {
        void RegisterDelegate();
        void UnregisterDelegate();
    }
}
