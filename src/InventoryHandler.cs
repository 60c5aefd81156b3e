/*
 * Builds the inventory panel's item grid from counts held on NetWorkManager.Instance, with two
 * tabs: InitItem lists the eleven material entries whose count is above zero, and InitItemBG lists
 * one entry per name in list_nameBG. Start plays an opening scale tween and shows the material
 * tab, and if that comes out empty the background tab is shown instead. Each entry is an instance
 * of the item prefab whose ItemInventoryHandler gets an icon, a numeric id and the shared
 * obj_detail panel. The id ranges used here (0 to 10 for materials, higher for backgrounds) match
 * the branches in ItemDetailInventoryHandler.LoadData.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using GameSparks.Api.Requests;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class InventoryHandler : MonoBehaviour
{

    /// <summary>
    /// Parent of the generated entries; both tabs clear it before refilling it.
    /// </summary>
    public Transform grid;
    /// <summary>
    /// Entry prefab; the code expects child 1 to hold a Text for the count and the root to carry an
    /// ItemInventoryHandler.
    /// </summary>
    public GameObject item;
    public GameObject obj_detail;
    /// <summary>
    /// Tab buttons: the active tab is drawn at full alpha (255) and the other at half (128), and
    /// TabMaterial is hidden when no material has a positive count.
    /// </summary>
    public GameObject TabMaterial;
    public GameObject TabSetup;
    
    // Start is called before the first frame update
    void Start()
    {
        // Tweens the first child's scale to one over 0.25 s with OutBack, which overshoots
        // slightly before settling.
        transform.GetChild(0).DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        InitItem();
    }


    public void InitItem()
    {
        TabMaterial.GetComponent<Image>().color=new Color32(255,255,255,255);
        
        TabSetup.GetComponent<Image>().color=new Color32(255,255,255,128);
        // Children are removed from the last index down, so the indices still to be visited stay
        // valid.
        for (int i = grid.childCount - 1; i >= 0; i--)
        {
            Destroy(grid.GetChild(i).gameObject);
        }
        // Destroy only takes effect at the end of the frame, so detaching here makes the
        // grid.childCount check below count only the entries created in this call.
        grid.DetachChildren();
        
        // Each block below adds one entry when its count is positive and shows the raw count; ids
        // 0 to 9 follow this block order from Ancient Book to Topaz Ore.
        if (NetWorkManager.Instance.ancient_book_1 > 0)
        {
            var obj = Instantiate(item, grid);            
            obj.transform.GetChild(1).GetComponent<Text>().text = NetWorkManager.Instance.ancient_book_1 + "";
            var itemHandler = obj.GetComponent<ItemInventoryHandler>();
            itemHandler.img_icon.sprite = Resources.Load<Sprite>("Upgrade_Skill/Ancient Book 1");
            itemHandler.detail = obj_detail;
            itemHandler.id = 0;
        }

        if (NetWorkManager.Instance.archery_book_1 > 0)
        {
            var obj = Instantiate(item, grid);
            obj.transform.GetChild(1).GetComponent<Text>().text = NetWorkManager.Instance.archery_book_1 + "";
            
            var itemHandler = obj.GetComponent<ItemInventoryHandler>();
            itemHandler.img_icon.sprite = Resources.Load<Sprite>("Upgrade_Skill/Archery Book 1");
            itemHandler.id = 1;
            itemHandler.detail = obj_detail;
        }

        if (NetWorkManager.Instance.control_book_1 > 0)
        {
            var obj = Instantiate(item, grid);
            obj.transform.GetChild(1).GetComponent<Text>().text = NetWorkManager.Instance.control_book_1 + "";
            var itemHandler = obj.GetComponent<ItemInventoryHandler>();
            itemHandler.img_icon.sprite = Resources.Load<Sprite>("Upgrade_Skill/Control Book 1");
            itemHandler.id = 2;
            itemHandler.detail = obj_detail;
        }

        if (NetWorkManager.Instance.guardian_book_1 > 0)
        {
            var obj = Instantiate(item, grid);
            obj.transform.GetChild(1).GetComponent<Text>().text = NetWorkManager.Instance.guardian_book_1 + "";
            var itemHandler = obj.GetComponent<ItemInventoryHandler>();
            itemHandler.img_icon.sprite = Resources.Load<Sprite>("Upgrade_Skill/Guardian Book 1");
            itemHandler.id = 3;
            itemHandler.detail = obj_detail;
        }

        if (NetWorkManager.Instance.sealed_book_1 > 0)
        {
            var obj = Instantiate(item, grid);
            obj.transform.GetChild(1).GetComponent<Text>().text = NetWorkManager.Instance.sealed_book_1 + "";
            var itemHandler = obj.GetComponent<ItemInventoryHandler>();
            itemHandler.img_icon.sprite = Resources.Load<Sprite>("Upgrade_Skill/Sealed Book 1");
            itemHandler.id = 4;
            itemHandler.detail = obj_detail;
        }

        if (NetWorkManager.Instance.opal_ore_1 > 0)
        {
            var obj = Instantiate(item, grid);
            obj.transform.GetChild(1).GetComponent<Text>().text = NetWorkManager.Instance.opal_ore_1 + "";
            var itemHandler = obj.GetComponent<ItemInventoryHandler>();
            itemHandler.img_icon.sprite = Resources.Load<Sprite>("Upgrade_Skill/Opal Ore 1");
            itemHandler.id = 5;
            itemHandler.detail = obj_detail;
        }

        if (NetWorkManager.Instance.garnet_ore_1 > 0)
        {
            var obj = Instantiate(item, grid);
            obj.transform.GetChild(1).GetComponent<Text>().text = NetWorkManager.Instance.garnet_ore_1 + "";
            var itemHandler = obj.GetComponent<ItemInventoryHandler>();
            itemHandler.img_icon.sprite = Resources.Load<Sprite>("Upgrade_Skill/Garnet Ore 1");
            itemHandler.id = 6;
            itemHandler.detail = obj_detail;
        }

        if (NetWorkManager.Instance.emerald_ore_1 > 0)
        {
            var obj = Instantiate(item, grid);
            obj.transform.GetChild(1).GetComponent<Text>().text = NetWorkManager.Instance.emerald_ore_1 + "";
            var itemHandler = obj.GetComponent<ItemInventoryHandler>();
            itemHandler.img_icon.sprite = Resources.Load<Sprite>("Upgrade_Skill/Emerald Ore 1");
            itemHandler.id = 7;
            itemHandler.detail = obj_detail;
        }

        if (NetWorkManager.Instance.saphire_ore_1 > 0)
        {
            var obj = Instantiate(item, grid);
            obj.transform.GetChild(1).GetComponent<Text>().text = NetWorkManager.Instance.saphire_ore_1 + "";
            var itemHandler = obj.GetComponent<ItemInventoryHandler>();
            itemHandler.img_icon.sprite = Resources.Load<Sprite>("Upgrade_Skill/Saphire Ore 1");
            itemHandler.id = 8;
            itemHandler.detail = obj_detail;
        }

        if (NetWorkManager.Instance.topaz_ore_1 > 0)
        {
            var obj = Instantiate(item, grid);
            obj.transform.GetChild(1).GetComponent<Text>().text = NetWorkManager.Instance.topaz_ore_1 + "";
            var itemHandler = obj.GetComponent<ItemInventoryHandler>();
            itemHandler.img_icon.sprite = Resources.Load<Sprite>("Upgrade_Skill/Topaz Ore 1");
            itemHandler.id = 9;
            itemHandler.detail = obj_detail;
        }

        // Hyperloop takes id 10, and its icon comes from Icon_Shop rather than Upgrade_Skill,
        // matching the id 10 case in ItemDetailInventoryHandler.LoadData.
        if (NetWorkManager.Instance.hyperloop > 0)
        {
            var obj = Instantiate(item, grid);
            obj.transform.GetChild(1).GetComponent<Text>().text = NetWorkManager.Instance.hyperloop + "";
            var itemHandler = obj.GetComponent<ItemInventoryHandler>();
            itemHandler.img_icon.sprite = Resources.Load<Sprite>("Icon_Shop/hyperloop");
            itemHandler.id = 10;
            itemHandler.detail = obj_detail;
        }
        
        
        
        
        // With every material count at zero, the material tab is hidden and the background list is
        // built instead, so the panel does not open on an empty material grid.
        if (grid.childCount <= 0)
        {
            TabMaterial.SetActive(false);
            InitItemBG();
            
        }
    }
    /// <summary>
    /// Fills the grid with one entry per background name in list_nameBG, with an empty count label.
    /// </summary>
    public void InitItemBG()
    {
        TabSetup.GetComponent<Image>().color=new Color32(255,255,255,255);
        TabMaterial.GetComponent<Image>().color=new Color32(255,255,255,128);
        for (int i = grid.childCount - 1; i >= 0; i--)
        {
            Destroy(grid.GetChild(i).gameObject);
        }
        
        if (NetWorkManager.Instance.list_nameBG.Count > 0)
        {
            for (int i = 0; i < NetWorkManager.Instance.list_nameBG.Count ; i++)
            {
                var obj = Instantiate(item, grid);            
                obj.transform.GetChild(1).GetComponent<Text>().text =""  ;
                var itemHandler = obj.GetComponent<ItemInventoryHandler>();
                itemHandler.img_icon.sprite = Resources.Load<Sprite>("BackGround/" + NetWorkManager.Instance.list_nameBG[i]);

                // Centres the icon on its parent, a step the material entries skip.
                itemHandler.img_icon.transform.position = itemHandler.img_icon.transform.parent.transform.position;
                // The id becomes the position of the matching name in list_model_inv, so the
                // detail panel can index that list. A later match overwrites an earlier one, and
                // with no match the id stays 11, which still falls in the id > 10 background
                // branch. Example: if list_nameBG[i] equals list_model_inv[14].name, the id is 14.
                var index = 11;
                for (int j = 0; j < NetWorkManager.Instance.list_model_inv.Count; j++)
                {
                    if (NetWorkManager.Instance.list_model_inv[j].name == NetWorkManager.Instance.list_nameBG[i])
                    {
                        index = j;
                    }
                }
                
                itemHandler.id =index ;
                itemHandler.detail = obj_detail;
            }
        }
        
        
        
    }


    /// <summary>
    /// Plays the click sound, then destroys this panel's GameObject.
    /// </summary>
    public void Btn_Exit_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        Destroy(this.gameObject);
    }
    
    
}
