namespace ION.Simulation
{
    /// <summary>
    /// The creation data of a simulation object (a land, an area, an avatar, an item...), handed
    /// to ISimulationObject.Load, which casts it to the stream class it expects.
    /// </summary>
    public interface ISimulationStream
    {
    }
}
