/*
 * Ship engine for NPC ships whose rotation cooldown is always zero.
 */
namespace Game.Ships.NPC
{
	public class NPCShipEngine : ShipEngine
	{
		protected override float rotationCooldown
		{
			//Disable rotation cooldown.
			get { return 0; }
		}
	}
}
