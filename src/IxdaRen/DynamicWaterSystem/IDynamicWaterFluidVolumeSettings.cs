/*
 * Extends the water-level lookup with a settable 2D size, read-only density, a Unity BoxCollider,
 * and a splash call.
 */
using UnityEngine;

namespace IxdaRen.DynamicWaterSystem
{
    public interface IDynamicWaterFluidVolumeSettings : IDynamicWaterFieldState
    {
        Vector2 Size { get; set; }

        float Density { get; }

        BoxCollider Collider { get; }

        void CreateSplash(Vector3 center, float radius, float force);
    }
}
