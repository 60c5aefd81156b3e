using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Wave: GameManager.wavecurrent, the current wave's index, its enemy quotas (minion, major, fly,
/// miniboss, boss and their sum) and the power and coefficients that grow with the waves. A struct
/// like Enemy.EnemyInfomation, so the field always holds a value.
/// </summary>
[System.Serializable]
public struct Wave
{
    public ObscuredInt waveindex;
    public ObscuredInt sum;
    public ObscuredInt minion;
    public ObscuredInt major;
    public ObscuredInt fly;
    public ObscuredInt miniboss;
    public ObscuredInt boss;
    public ObscuredFloat power;
    public ObscuredFloat coefficientpower;
    public ObscuredFloat coefficientmoney;
    public ObscuredFloat Incrementcoefficient;
}
