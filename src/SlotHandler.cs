/*
 * A click spawns the buy-slot prefab under the main canvas and calls LoadData with this slot's id.
 * It only sets the prefab's id field after that call.
 */
using UnityEngine;
using UnityEngine.UI;
public class SlotHandler : MonoBehaviour {
    public int id;
	void Start () {
    
	}
	public void Btn_Slot_Click() {
        var _spawnObj = Instantiate(Resources.Load<GameObject>("SpawnEffect/Buy_Slot_Mine"), TowerMain.Instance.main_canvas);
        var _buySlot = _spawnObj.GetComponent<BuySlotMineHandler>();
        _buySlot.LoadData(id);
        _buySlot.id = id;
    }
}
