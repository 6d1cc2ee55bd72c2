// Stand-in of the 2D shader effects package (not its code): the lightning bolt effect that a ship
// switches on while it is shocked. It draws nothing; it is a plain Behaviour.
using UnityEngine;

public class _2dxFX_LightningBolt : MonoBehaviour
{
}
