// Stand-in for the Dynamic Water System's solver choice, missing from src/IxdaRen/DynamicWaterSystem (the type of IDynamicWaterSettings.Solver).
namespace IxdaRen.DynamicWaterSystem
{
    /// <summary>
    /// Which solver advances the water field: the folder has one, LinearWaveEqueationSolver.
    /// </summary>
    public enum DynamicWaterSolver
    {
        LinearWaveEquation
    }
}
