/*
 * Opens the daily reward popup with a scale-in tween, then fills its grid with one item per reward
 * model held by the network manager. It also shows how many days remain before the rewards reset.
 * Closing the popup destroys it and sets the tower screen's VIP flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardController : MonoBehaviour
{
    public Transform grid;
    public GameObject prb_item_reward;
    public Text txt_index_day;
    void Start()
    {
        transform.GetChild(0).DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        InitItem();
        txt_index_day.text = "Reset in " + NetWorkManager.Instance.count_reward + " day(s)";
    }

    public void InitItem()
    {
        // Destroy is deferred to the end of the frame, so childCount stays fixed during the loop
        // and every old child is removed before new items are added.
        if (grid.childCount > 0)
        {
            for (int i = 0; i < grid.childCount; i++)
            {
                Destroy(grid.GetChild(i).gameObject);
            }
        }
        // Each reward model becomes one prefab instance parented to the grid, and the item's
        // LoadData fills it in.
        for (int i = 0; i < NetWorkManager.Instance.list_model_reward.Count; i++)
        {
            GameObject _obj = Instantiate(prb_item_reward, grid);
            ItemRewardController _obj_item = _obj.GetComponent<ItemRewardController>();
            _obj_item.LoadData(NetWorkManager.Instance.list_model_reward[i]);
           
        }
    }
    public void Btn_Exit_Click()
    {
        // The VIP flag is raised before the popup is destroyed.
        TowerMain.Instance.isShowVip = true;
        Destroy(this.gameObject);
    }
}
