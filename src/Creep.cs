/*
 * Creep: component type held by GameManager's CreepMgr records; nothing reads its members.
 */
using UnityEngine;

public class Creep : MonoBehaviour
{
}
