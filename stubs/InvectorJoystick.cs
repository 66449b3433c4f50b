// Stand-in for the joystick of the Invector mobile controls asset: the scripts only switch its object
// on and off, so it does nothing.
using UnityEngine;

public class InvectorJoystick : MonoBehaviour
{
}
