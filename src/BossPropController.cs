/*
 * Adds nothing to BossFactory, so it pools and spawns exactly as the base does.
 */
using UnityEngine;

public class BossPropController : BossFactory
{

}
