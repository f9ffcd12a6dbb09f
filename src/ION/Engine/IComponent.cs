namespace ION.Engine
{
    /// <summary>
    /// One layer of the client (share, network, link, simulation, task, presentation). The
    /// builder stacks them: each decorator holds the layer below it as its Component.
    /// </summary>
    public interface IComponent
    {
        bool StartUp();
        void ShutDown();
        bool Execute(CInstruction rInstruction);
    }
}
