/*
 * Adds grid size, node size, solver and mesh-normal or tangent flags to the fluid-volume contract.
 * IDynamicWaterFieldState is named directly and through the volume interface, but implementers
 * still supply only one GetWaterLevel.
 */
namespace IxdaRen.DynamicWaterSystem
{
    public interface IDynamicWaterSettings : IDynamicWaterFieldState, IDynamicWaterFluidVolumeSettings
    {
        Vector2Int GridSize { get; }

        float NodeSize { get; }

        DynamicWaterSolver Solver { get; }

        bool CalculateNormals { get; }

        bool UseFakeNormals { get; }

        bool NormalizeFakeNormals { get; }

        bool SetTangents { get; }

        bool UseObstructions { get; }

        int MaxResolution();

        float MaxSpeed();
    }
}
