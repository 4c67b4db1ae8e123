/*
 * A MonoBehaviour with no members; attaching it adds no behavior.
 */
using UnityEngine;

public class scr_level_terrain : MonoBehaviour
{
}
