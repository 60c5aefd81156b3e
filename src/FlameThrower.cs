/*
 * Holds a single damage value, stored as an ObscuredFloat.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class FlameThrower : MonoBehaviour
{
    public ObscuredFloat dame;
}
