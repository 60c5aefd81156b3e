/*
 * Scales a progress bar's x axis to the stored book count (id 0) or ore count (any other id)
 * divided by 5. It runs on Start and whenever TowerMain.UpdateBook or
 * PopupMiningHandler.OnUpdateBar fire while the object is enabled.
 */
using UnityEngine;

public class Mine_Library : MonoBehaviour
{
    public int id;
    public Transform trans_time;
    void Start()
    {
        SetBar();
    }
    public void SetBar()
    {
        Vector3 scale = trans_time.localScale;
        if (id == 0)
        {
            // A count of 3 gives a scale of 0.6. The int cast drops fractions, and counts above 5
            // stretch the bar past full width.
            scale.x = (int)NetWorkManager.Instance.countBook / 5f;
        }
        else
        {
            scale.x = (int)NetWorkManager.Instance.countOre / 5f;
        }
        trans_time.localScale = scale;
    }
    private void OnEnable()
    {
        TowerMain.UpdateBook += SetBar;
        PopupMiningHandler.OnUpdateBar += SetBar;
    }
    private void OnDisable()
    {
        TowerMain.UpdateBook -= SetBar;
        PopupMiningHandler.OnUpdateBar -= SetBar;
    }
}
