/*
 * GameManager.TUTORIAL: values compared with check_tutorial. TOWER_TURORIAL (1) is the tutorial
 * that begins at wave 20 with the gift and leads to the library, the tower and skill up; 0 is none.
 */
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
    public class TUTORIAL
    {
        public const int TOWER_TURORIAL = 1;
    }
}
