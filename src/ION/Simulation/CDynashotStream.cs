namespace ION.Simulation
{
    using System;
    using ION.Math;
    using ION.Rule;

    /// <summary>
    /// Dynashot stream that can be handled.
    /// </summary>
    public class CDynashotStream : ISimulationStream
    {
        #region Member variables
        /// <summary>
        /// Ability Index
        /// </summary>
        public uint idxAbility = 0;

        /// <summary>
        /// Sort Type
        /// </summary>
        public DURATION_SORT_TYPE eSortType;

        /// <summary>
        /// Ability Type
        /// </summary>
        public DURANTION_ABILITY_TYPE eAbilityType;

        /// <summary>
        /// DateTime Target
        /// </summary>
        public DateTime dtTarget = DateTime.MinValue;
        #endregion
    }
}
