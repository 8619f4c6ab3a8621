/// <summary>
/// Three anchors from 0: Player, then World 1 and Land 2.
/// </summary>
public enum EffectPosition
{
	Player,
	World,
	Land
}
