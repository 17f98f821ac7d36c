/*
 * An empty marker component that the level builder puts on each wall cube.
 */
using UnityEngine;

public class BarrierController : MonoBehaviour {
}
