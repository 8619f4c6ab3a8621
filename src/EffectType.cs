/// <summary>
/// Two kinds: eMesh is 0, the default, and eParticleSys is 1.
/// </summary>
public enum EffectType
{
	eMesh,
	eParticleSys
}
