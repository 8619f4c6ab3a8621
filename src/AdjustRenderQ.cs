/*
 * Sets the render queue of one material once at Start, taking it from this object's ParticleSystem
 * renderer or its MeshRenderer as type chooses, then writing RenderQ into it.
 */
using UnityEngine;

public class AdjustRenderQ : MonoBehaviour
{
    private Material mat;
    public EffectType type = EffectType.eParticleSys;
    public int RenderQ = 3011;

    private void Start()
    {
        switch (this.type)
        {
            case EffectType.eParticleSys:
                {
                    ParticleSystem component = base.GetComponent<ParticleSystem>();
                    // Reading renderer.material gives this renderer its own material instance, so
                    // the queue change stays on this object and does not reach other renderers
                    // that share the asset.
                    this.mat = component.renderer.material;
                    break;
                }
            case EffectType.eMesh:
                {
                    MeshRenderer component2 = base.GetComponent<MeshRenderer>();
                    this.mat = component2.renderer.material;
                    break;
                }
        }
        this.mat.renderQueue = this.RenderQ;
    }
}
