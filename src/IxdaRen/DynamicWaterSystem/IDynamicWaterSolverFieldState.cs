/*
 * Declares its own GetWaterLevel(x, z); it is unrelated to IDynamicWaterFieldState, so neither
 * converts to the other.
 */
namespace IxdaRen.DynamicWaterSystem
{
    public interface IDynamicWaterSolverFieldState
    {
        float GetWaterLevel(float x, float z);
    }
}
