/*
 * Each instance is one hero or tower entry in a list: LoadData fills its icons, name, price and
 * level, and a click opens the shared detail panel for that id. Highlighting works through the
 * static OnUpdateHightLightItem event. A click stores the id in TowerMain.hero_id and raises the
 * event, and every enabled entry then compares its own id and toggles its highlight. OnEnable and
 * OnDisable also tie the entry to DetailHeroHandler events that refresh price visibility, level
 * text and the equip tick. Reads index NetWorkManager.list_model_state and list_model_item by id,
 * so id must be a valid index in both.
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemHeroHandler : MonoBehaviour
{
    public delegate void EventHighLight();
    /// <summary>
    /// Static, so one invocation list is shared by every entry; each enabled entry adds
    /// SetHighLight to it.
    /// </summary>
    public static event EventHighLight OnUpdateHightLightItem;
    /// <summary>
    /// Used as the index into the NetWorkManager lists and as the suffix of the PlayerPrefs key
    /// read in SetTick.
    /// </summary>
    public int id;
    public Image img_avt;
    public Image img_skill;
    public Text txt_name;
    public Text txt_price;
    public Text txt_level;
    public GameObject obj_highlight_item;
    public GameObject obj_price;
    public GameObject obj_check;
    void Start()
    {
        SetHighLightStart();
        SetTick();
    }
    public void SetHighLightStart()
    {
        // The initial highlight compares TowerMain.id_hero_slot, while highlights after a click
        // compare TowerMain.hero_id in SetHighLight.
        if (TowerMain.Instance.id_hero_slot == id)
        {
            obj_highlight_item.SetActive(true);
        }
        else
        {
            obj_highlight_item.SetActive(false);
        }
    }
    public void UpdateHighLightItem()
    {
        // With no subscribers the event is null, and invoking it would throw a
        // NullReferenceException.
        if (OnUpdateHightLightItem != null)
        {
            OnUpdateHightLightItem();
        }
    }
    public void LoadStateItem()
    {
        // States of -1 and above hide the price; anything lower, such as -2, shows it.
        if (NetWorkManager.Instance.list_model_state[id].state >= -1)
        {
            obj_price.SetActive(false);
        }
        else obj_price.SetActive(true);
    }
    public void SetLevelHeroTower()
    {
        txt_level.text = "Lv: " + NetWorkManager.Instance.list_model_state[id].level_hero;
    }
    public void LoadData(ModelItemHero model, ModelStateHero model_state)
    {
        // Resources.Load returns null when no sprite exists at the path, so the generic icon_hero
        // sprite is used instead.
        img_avt.sprite = Resources.Load<Sprite>("Hero_Icon/" + model.avatar.ToLower());
        if (img_avt.sprite == null)
        {
            img_avt.sprite = Resources.Load<Sprite>("Hero_Icon/" + "icon_hero");
        }
        img_skill.sprite = Resources.Load<Sprite>("Hero_Skill/" + model.skillimg);
        if (img_skill.sprite == null)
        {
            img_skill.sprite = Resources.Load<Sprite>("Hero_Skill/" + "icon_skill");
        }
        txt_name.text = model.name;
        txt_price.text = "<color=#FFE300FF>" + TowerMain.Instance.SubstringNumber(model.price) + "</color>" + " #";
        // A state of -2 with a price of -1 replaces the price text set just above with "???".
        if (model_state.state == -2 && model.price == -1)
        {
            txt_price.text = "<color=#E1BD14FF>???</color>";
        }
        // Ids 18 and 30 get the box_fire frame and id 29 gets box_frost; other ids keep the frame
        // they already have.
        if (model.id == 18 || model.id == 30)
        {
            this.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Hero_Icon/" + "box_fire");
        }
        if (model.id == 29)
        {
            this.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Hero_Icon/" + "box_frost");
        }
        if (model.id == 30)
        {
            this.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Hero_Icon/" + "box_fire");
        }
        txt_level.text = "Lv: " + model_state.level_hero;
    }
    private void InvokeShowTutorial()
    {
        // These two checks are independent, so both tutorial steps can run in one call; the second
        // points at skill_up instead of the detail panel's fifth child.
        if (NetWorkManager.Instance.isTutorial == true)
        {
            TowerMain.Instance.list_slot[0].GetComponent<SpriteRenderer>().sortingLayerName = "Character";
            TowerMain.Instance.Tutorial(new Vector3(460, -240f, 0), new Vector3(1, 1, 1), new Vector3(-40, -270, 0), new Vector3(-350, -114, 0), new Vector3(0, 0, -90),
                          TowerMain.Instance.obj_detail_item.transform.GetChild(4).gameObject, string.Empty);
        }
        if (GameManager.Instance.check_tutorial == GameManager.TUTORIAL.TOWER_TURORIAL)
        {
            TowerMain.Instance.list_slot[0].GetComponent<SpriteRenderer>().sortingLayerName = "Character";
            TowerMain.Instance.Tutorial(new Vector3(460, -240f, 0), new Vector3(1, 1, 1), new Vector3(-40, -270, 0), new Vector3(-300, 0, 0), new Vector3(0, 0, 180),
                         TowerMain.Instance.skill_up.gameObject, string.Empty);
        }
    }
    public void Item_Detail_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        // Ids 18, 29 and 30 in state -2 only show a hint and return before anything is selected.
        // Id 30 is checked only when the list has at least 31 entries, so index 30 exists.
        if (NetWorkManager.Instance.list_model_state[18].state == -2 && id == 18)
        {
            NetWorkManager.Instance.ShowTextHint("This hero is a gift in Starter Pack!");
            return;
        }
        else if (NetWorkManager.Instance.list_model_state[29].state == -2 && id == 29)
        {
            NetWorkManager.Instance.ShowTextHint("This tower is a gift in Advance Pack!");
            return;
        }
        else
        {
            if (NetWorkManager.Instance.list_model_state.Count >= 31)
            {
                if (NetWorkManager.Instance.list_model_state[30].state == -2 && id == 30)
                {
                    NetWorkManager.Instance.ShowTextHint("This tower is a gift in Blitzkrieg Pack!");
                    return;
                }
            }
        }
        // Store the selection before raising the event, so each SetHighLight call compares against
        // the new id.
        TowerMain.Instance.hero_id = id;
        UpdateHighLightItem();
        // Every slot's sorting layer is reset to "Character" before the panel opens.
        for (int i = 0; i < TowerMain.Instance.list_slot.Length; i++)
        {
            TowerMain.Instance.list_slot[i].GetComponent<SpriteRenderer>().sortingLayerName = "Character";
        }
        TowerMain.Instance.obj_detail_item.SetActive(true);
        DetailHeroHandler detail = TowerMain.Instance.obj_detail_item.GetComponent<DetailHeroHandler>();
        detail.LoadData(NetWorkManager.Instance.list_model_item[id], NetWorkManager.Instance.list_model_state[id]);
        detail.id_detail = id;
        // The cost shown is the state's price_upgrade_hero, cast to int, plus the item's
        // price_upgrade_hero, formatted by SubstringNumber and followed by " $".
        detail.txt_upgrade.text = (TowerMain.Instance.SubstringNumber((int)NetWorkManager.Instance.list_model_state[id].price_upgrade_hero + NetWorkManager.Instance.list_model_item[id].price_upgrade_hero)) + " $";
        detail.txt_level.text = "Lv: " + NetWorkManager.Instance.list_model_state[id].level_hero;
        detail.isLookUpgrade = (NetWorkManager.Instance.list_model_item[id].damage == 0) ? true : false;
        // A price of -1 hides the upgrade, take-off, equip and buy buttons.
        if (NetWorkManager.Instance.list_model_item[id].price == -1)
        {
            detail.obj_upgrade.SetActive(false);
            detail.obj_takeoff.SetActive(false);
            detail.obj_equid.SetActive(false);
            detail.obj_buy.SetActive(false);
        }
        if (NetWorkManager.Instance.list_model_item[id].mana == 0)
        {
            detail.txt_mana.gameObject.SetActive(false);
        }
        else detail.txt_mana.gameObject.SetActive(true);
        // When damage is 0, both the level and damage texts are hidden, matching isLookUpgrade set
        // above.
        if (NetWorkManager.Instance.list_model_item[id].damage == 0)
        {
            detail.txt_level.gameObject.SetActive(false);
            detail.txt_damage.gameObject.SetActive(false);
        }
        else
        {
            detail.txt_damage.gameObject.SetActive(true);
            detail.txt_level.gameObject.SetActive(true);
        }
        if (NetWorkManager.Instance.list_model_item[id].hit == 0)
        {
            detail.txt_hit.gameObject.SetActive(false);
        }
        else detail.txt_hit.gameObject.SetActive(true);
        detail.ChangeStateBuy(id);
        // Invoke looks the method up by its name string, so renaming InvokeShowTutorial breaks
        // this silently; the 0.26-second delay runs the tutorial after the panel is shown.
        Invoke("InvokeShowTutorial", 0.26f);
    }
    public void SetHighLight()
    {
        if (TowerMain.Instance.hero_id == id)
        {
            obj_highlight_item.SetActive(true);
        }
        else
        {
            obj_highlight_item.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
    void SetTick()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so for id 0 a missing key shows the
        // tick. A stored -1 hides it, and any other value leaves the tick as it was.
        if (PlayerPrefs.GetInt("hero" + id) == id)
        {
            obj_check.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("hero" + id) == -1)
        {
            obj_check.SetActive(false);
        }
    }
    /// <summary>
    /// Subscribing while enabled and unsubscribing on disable keeps the static events from calling
    /// entries that are inactive or destroyed.
    /// </summary>
    private void OnEnable()
    {
        DetailHeroHandler.OnUpdateState += LoadStateItem;
        DetailHeroHandler.OnUpdateLevelHeroTower += SetLevelHeroTower;
        OnUpdateHightLightItem += SetHighLight;
        DetailHeroHandler.OnUpdateTickHero += SetTick;
    }

    private void OnDisable()
    {
        DetailHeroHandler.OnUpdateState -= LoadStateItem;
        DetailHeroHandler.OnUpdateLevelHeroTower -= SetLevelHeroTower;
        OnUpdateHightLightItem -= SetHighLight;
        DetailHeroHandler.OnUpdateTickHero -= SetTick;
    }
}
