/*
 * Declares a lookup returning the water level as a float at horizontal point (x, z).
 */
namespace IxdaRen.DynamicWaterSystem
{
    public interface IDynamicWaterFieldState
    {
        float GetWaterLevel(float x, float z);
    }
}
