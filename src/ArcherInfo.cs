/*
 * ArcherInfo: the type of ArCher.info, in the ArabSchoolGame namespace that ArCher and MySDK
 * import. An archer's damage and attack speed are kept by TowerMain (damage_archer,
 * speedAttack_archer), so nothing reads members of it.
 */
namespace ArabSchoolGame
{
    [System.Serializable]
    public class ArcherInfo
    {
    }
}
