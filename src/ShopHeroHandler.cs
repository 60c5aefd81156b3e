/*
 * Rebuilds a scrolling shop grid of hero or tower items from NetWorkManager's parallel item and
 * state lists, choosing by TowerMain's shop type. CenterToItem computes a vertical scroll
 * position. While isClickSlot is set, Update keeps forcing that position for about half a second.
 * ExitShop resets the scroll, advances tutorial steps, restores the slot sorting layers and hides
 * the panel. Enabling and disabling the panel pair a grow tween with a reset to 0.7 scale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopHeroHandler : MonoBehaviour
{

    public ScrollRect scroll;
    public RectTransform scrollTransform;
    public float normalizedPosition;

    public GameObject grid_hero;
    public GameObject item_hero;
    public Text txt_title;

    public bool isClickSlot;
    public GameObject obj_cancel;
    public GameObject obj_save;


    private void Update()
    {
        // Invoke is queued again on every frame while the flag is set. The first one to fire
        // clears the flag, which ends the hold about 0.5 s after it began. Until then, a user drag
        // is overwritten each frame.
        if (isClickSlot)
        {
            if (normalizedPosition <= 0f)
            {
                normalizedPosition = 0f;
            }
            scroll.verticalNormalizedPosition = normalizedPosition;
            Invoke("InvokeStateClick", 0.5f);

        }
    }

    void InvokeStateClick()
    {
        isClickSlot = false;
    }

    public void CenterToItem(int id, int count)
    {
        // Position 1 is the top of a ScrollRect. For example, count 10 and id 2 give 1 - 2 * (1/4)
        // = 0.5. Large ids give negative values, and Update clamps those to 0 only while
        // isClickSlot is set.
        normalizedPosition = 1 - (id * (1 / ((float)(count - 6))));
        scroll.verticalNormalizedPosition = normalizedPosition;
    }

    public void SpawnItemHero()
    {
        switch (TowerMain.Instance.type_shop)
        {
            case TYPE_SHOP.HERO:
                txt_title.text = "HEROES";
                // Destroy is deferred to the end of the frame, so the old children remain during
                // this frame and the new items are added after them.
                if (grid_hero.transform.childCount != 0)
                {
                    foreach (Transform item in grid_hero.transform)
                    {
                        Destroy(item.gameObject);
                    }
                }
                // The loop runs backwards, so items appear in reverse list order. The same index
                // reads list_model_state, so that list must be at least as long as
                // list_model_item.
                for (int i = NetWorkManager.Instance.list_model_item.Count - 1; i > -1; i--)
                {
                    if (NetWorkManager.Instance.list_model_item[i].type == 1)
                    {
                        GameObject obj_item = Instantiate(item_hero, grid_hero.transform);
                        ItemHeroHandler scr_item = obj_item.GetComponent<ItemHeroHandler>();
                        scr_item.LoadData(NetWorkManager.Instance.list_model_item[i], NetWorkManager.Instance.list_model_state[i]);
                        // id holds the list index, not the model's own id.
                        scr_item.id = i;
                        scr_item.LoadStateItem();
                        // The item whose model id is 18 is moved to the front of the grid.
                        if (NetWorkManager.Instance.list_model_item[i].id == 18)
                        {
                            obj_item.transform.SetAsFirstSibling();
                        }
                    }
                }
                break;
            // This case mirrors the hero case, but it keeps type 2 entries and moves model id 30
            // to the front.
            case TYPE_SHOP.TOWER:
                txt_title.text = "TOWERS";
                if (grid_hero.transform.childCount != 0)
                {
                    foreach (Transform item in grid_hero.transform)
                    {
                        Destroy(item.gameObject);
                    }
                }
                for (int i = NetWorkManager.Instance.list_model_item.Count - 1; i > -1; i--)
                {
                    if (NetWorkManager.Instance.list_model_item[i].type == 2)
                    {
                        GameObject obj_item = Instantiate(item_hero, grid_hero.transform);
                        ItemHeroHandler scr_item = obj_item.GetComponent<ItemHeroHandler>();
                        scr_item.LoadData(NetWorkManager.Instance.list_model_item[i], NetWorkManager.Instance.list_model_state[i]);
                        scr_item.id = i;
                        scr_item.LoadStateItem();
                        if (NetWorkManager.Instance.list_model_item[i].id == 30)
                        {
                            obj_item.transform.SetAsFirstSibling();
                        }
                    }
                }
                break;
        }

    }

    public void ExitShop()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        scroll.verticalNormalizedPosition = 1;
        // During the first tutorial, the fifth child of the tutorial object is moved under this
        // panel's first child. Tutorial is then pointed at the battle button, completion is saved
        // to PlayerPrefs, and the first three slot colliders are re-enabled. This loop assumes
        // list_slot has at least three entries.
        if (NetWorkManager.Instance.isTutorial)
        {
            TowerMain.Instance.obj_tutorial.transform.GetChild(4).SetParent(this.transform.GetChild(0));

            TowerMain.Instance.Tutorial(new Vector3(-474, -193, 0), new Vector3(-1, 1, 1), new Vector3(194, -29, 0), new Vector3(482, -156, 0), new Vector3(0, 0, -137), TowerMain.Instance.btn_battle, "Bring the monsters on!");
            PlayerPrefs.SetInt("isTutorial", 1);
            NetWorkManager.Instance.isTutorial = false;
            GameManager.Instance.isSpeedEnemy = false;
            for (int i = 0; i < 3; i++)
            {
                TowerMain.Instance.list_slot[i].GetComponent<BoxCollider2D>().enabled = true;
            }
        }
        // This check does not depend on the branch above. Both branches can run in one call if
        // both conditions hold.
        if (GameManager.Instance.check_tutorial == CheckTutorial.AfterTutorial)
        {
            TowerMain.Instance.obj_tutorial.transform.GetChild(4).SetParent(this.transform.GetChild(0));
            TowerMain.Instance.Tutorial(new Vector3(474, -193, 0), new Vector3(1, 1, 1), new Vector3(-50, -29, 0), new Vector3(-300, 150, 0), new Vector3(180, 0, 135), TowerMain.Instance.obj_tokingdom, "You can get materials to skill up here");
        }
        for (int i = 0; i < TowerMain.Instance.list_slot.Length; i++)
        {
            TowerMain.Instance.list_slot[i].GetComponent<SpriteRenderer>().sortingLayerName = "Character";
        }
        // Deactivating the panel fires OnDisable, which shrinks the first child to 0.7 so the next
        // OnEnable tween grows it back from there.
        this.gameObject.SetActive(false);
        TowerMain.Instance.isActivedShop = false;
        TowerMain.Instance.obj_detail_item.SetActive(false);
    }

    private void OnEnable()
    {
        this.transform.GetChild(0).DOScale(new Vector3(1, 1, 1), 0.25f).SetEase(Ease.OutBack);
    }

    private void OnDisable()
    {
        this.transform.GetChild(0).localScale = new Vector3(0.7f, 0.7f, 1);
    }

    public void Btn_Cancel_Click()
    {
    }

    public void Btn_Save_Click()
    {
    }
}
