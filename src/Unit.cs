/*
 * Unit: component type held by GameManager's UnitMgr records; nothing reads its members.
 */
using UnityEngine;

public class Unit : MonoBehaviour
{
}
