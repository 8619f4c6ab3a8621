/*
 * Adds nothing to BossFactory, so weapon items spawn and pool exactly as in the base.
 */
using UnityEngine;

public class BossWeaponController : BossFactory
{

}
