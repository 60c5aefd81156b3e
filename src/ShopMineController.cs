/*
 * When the mine shop opens, it tweens its panel up to full scale and spawns one item, loaded from
 * NetWorkManager's mine list according to id.
 */
using DG.Tweening;
using UnityEngine;

public class ShopMineController : MonoBehaviour
{
    public GameObject item;
    public Transform grid;
    public int id;
    // Start is called before the first frame update
    void Start()
    {
        this.transform.GetChild(0).DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        InitItem();
    }

    void InitItem()
    {
        GameObject obj_item = Instantiate(item, grid);
        MineHandler scr_item = obj_item.GetComponent<MineHandler>();
        // Id 20 maps to mine entry 0 and id 21 to entry 1. Any other id spawns the item without
        // loading data.
        if (id == 20)
        {
            scr_item.LoadData(NetWorkManager.Instance.list_mine[0]);
        }
        else if (id == 21)
        {
            scr_item.LoadData(NetWorkManager.Instance.list_mine[1]);
        }     
    }


    public void Btn_Exit_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        // Exiting destroys the whole shop object rather than hiding it, so each opening runs Start
        // again.
        Destroy(this.gameObject);
    }
}
