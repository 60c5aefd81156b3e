/*
 * Shows a popup listing every PvP league name from the PvP handler, highest index first, with a
 * scale-in tween. The player's current league gets white text and its icon.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InfoLeagueHandler : MonoBehaviour {
    public GameObject prb_item;
    public PvPHandler pvpHandler;
    public Transform grid;
    void Start () {
		transform.GetChild(0).DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        InitItem();
    }

    private void InitItem()
    {
        // Counting down from Length-1 to 0 puts the last league at the top of the grid.
        for (int i=pvpHandler.list_league.Length-1; i>-1; i--)
        {
            GameObject item = Instantiate(prb_item, grid);
            item.GetComponent<Text>().text = pvpHandler.list_league[i];
            // Only the entry whose index equals the player's league shows its child icon, loaded
            // from "PvP/" plus that index.
            if (NetWorkManager.Instance.league == i)
            {
                item.GetComponent<Text>().color=new Color32(255,255,255,255);
                item.transform.GetChild(0).gameObject.SetActive(true);
                item.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("PvP/" + i);
            }
        }
    }
    public void Btn_Exit_Click()
    {
        Destroy(this.gameObject);
    }
}
