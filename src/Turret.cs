/*
 * Turret: component type held by GameManager's UnitMgr records; nothing reads its members.
 */
using UnityEngine;

public class Turret : MonoBehaviour
{
}
