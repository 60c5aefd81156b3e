/*
 * Each instance is one inventory slot. A click stores its id in TowerMain.id_inventory and raises
 * the static UpdateUI event, so every enabled slot toggles its selection marker. It then fills the
 * shared detail panel from list_model_inv. Slots with id above 10 show the panel's fifth child and
 * compare their name with NetWorkManager.nameCurrentBG to label the fourth child's button "Using"
 * (disabled) or "Change". Other slots hide the fifth child and label the button "Ok".
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInventoryHandler : MonoBehaviour
{
    public delegate void EventSelected();
    public static event EventSelected UpdateUI;
    public int id;
    public GameObject detail;
    public Image img_icon;
    public GameObject obj_selected;

    public void OnUpdateUI()
    {
        if (UpdateUI != null)
        {
            UpdateUI();
        }
    }
    public void Btn_Item_Click()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        TowerMain.Instance.id_inventory = id;
        // This must follow the assignment above, because SetSelected compares each slot's id
        // against TowerMain.id_inventory.
        OnUpdateUI();
        detail.SetActive(true);
        detail.GetComponent<ItemDetailInventoryHandler>().LoadData(NetWorkManager.Instance.list_model_inv[id]);
        // Ids 11 and up are the entries compared against nameCurrentBG; ids 10 and below always
        // get an enabled "Ok" button.
        if (id > 10)
        {
            detail.transform.GetChild(4).gameObject.SetActive(true);
            if (NetWorkManager.Instance.nameCurrentBG == NetWorkManager.Instance.list_model_inv[id].name)
            {
                detail.transform.GetChild(3).GetComponent<Button>().interactable = false;
                detail.transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "Using";
            }
            else
            {
                detail.transform.GetChild(3).GetComponent<Button>().interactable = true;
                detail.transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "Change";
            }

        }
        else
        {
            detail.transform.GetChild(3).GetComponent<Button>().interactable = true;
            detail.transform.GetChild(4).gameObject.SetActive(false);
            detail.transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "Ok";
        }
    }
    private void SetSelected()
    {
        if (TowerMain.Instance.id_inventory == id)
        {
            obj_selected.SetActive(true);
        }
        else
        {
            obj_selected.SetActive(false);
        }
    }
    private void OnEnable()
    {
        // The static event keeps references to subscribers, so OnDisable removes this one again.
        UpdateUI += SetSelected;
    }
    private void OnDisable()
    {
        UpdateUI -= SetSelected;
    }
}
