/*
 * Drives the news detail popup: LoadData copies one item's text, button label, action target, link
 * and already loaded image. Btn_Click then acts on the target by opening a shop tab, the VIP
 * panel, the kingdom view or a web page, or by claiming a reward from the server. Navigation
 * targets destroy the news panel held in TowerMain.Instance.obj_nc at once, while the two reward
 * targets leave it open until GiftReward has played its effects. Reward claims send a GameSparks
 * event, read the granted amounts from the response's script data and update local counters.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GameSparks.Api.Requests;
using UnityEngine;
using UnityEngine.UI;

public class ItemDetailNewsHandler : MonoBehaviour
{

    public Text txt_des;
    public Text txt_name_btn;
    public RawImage img_item;
    private string target;
    private string url_web;

    public void LoadData(ModelItemDetailNews model,RawImage img)
    {

        txt_des.text = model.content;
        txt_name_btn.text = model.btn;
        target = model.target;
        // Reuses the texture object already shown by img, so no second download is needed.
        img_item.texture = img.texture;
        url_web = model.url;
    }

    public void Btn_Click()
    {
        // A null or unrecognised target does nothing and leaves the popup open.
        if (target!=null)
        {
            switch (target)
            {
                // Both gold targets call Btn_GoToShop_Click with 2, gem uses 3 and pack uses 1.
                case "gold200":
                    TowerMain.Instance.Btn_GoToShop_Click(2);
                    Destroy(TowerMain.Instance.obj_nc);
                    break;
                case "gold300":
                    TowerMain.Instance.Btn_GoToShop_Click(2);
                    Destroy(TowerMain.Instance.obj_nc);
                    break;
                case "gem":
                    TowerMain.Instance.Btn_GoToShop_Click(3);
                    Destroy(TowerMain.Instance.obj_nc);
                    break;
                
                case "pack":
                    TowerMain.Instance.Btn_GoToShop_Click(1);
                    Destroy(TowerMain.Instance.obj_nc);
                    break;
                case "vip":
                    TowerMain.Instance.type_shop = TYPE_SHOP.VIP;
                    // The VIP panel is created only if none exists, so repeated clicks do not
                    // stack copies.
                    if (TowerMain.Instance.obj_vip == null)
                        TowerMain.Instance.obj_vip = Instantiate(TowerMain.Instance.prb_vip,TowerMain.Instance.main_canvas);
                    Destroy(TowerMain.Instance.obj_nc);
                    break;
                
                case "kingdom":
                    TowerMain.Instance.Openkingdom();
                    Destroy(TowerMain.Instance.obj_nc);
                    break;
                case "url":
                    Application.OpenURL(url_web);
                    Destroy(TowerMain.Instance.obj_nc);
                    break;
                // Reward targets do not close the news panel here; GiftReward destroys it once its
                // effects finish.
                case "happyhour":
                    AddRewardHappyHour();
                    break;
                case "gift":
                    AddRewardGift();
                    break;
                
            }
            
            
        }
        
    }
    
    /// <summary>
    /// Waits until the end of the frame, downloads downloadUrl and puts the image into img. The 4×4
    /// DXT1 texture is only a starting object, since LoadImageIntoTexture resizes it and fills it
    /// with the downloaded image.
    /// </summary>
    public IEnumerator DownloadImage(string downloadUrl,RawImage img){
        yield return new WaitForEndOfFrame();
        Texture2D tex = new Texture2D(4, 4, TextureFormat.DXT1, false);

        WWW www = new WWW(downloadUrl);
        yield return www;
        
        www.LoadImageIntoTexture(tex);
        img.texture = tex;
    }



    /// <summary>
    /// Claims the gift reward: on a response without errors it reads addgold, addgem, addauto and
    /// addhyper, starts the effect sequence, refreshes player info, and adds auto and hyperloop to
    /// the local counters. An error response is ignored, so the panel stays open.
    /// </summary>
    public void AddRewardGift()
    {
        new LogEventRequest().SetEventKey("ADD_REWARDS_GIFT").Send((response) => {
            if (!response.HasErrors)
            {
                int gold = (int)response.ScriptData.GetInt("addgold");
                int gem = (int)response.ScriptData.GetInt("addgem");
                int auto = (int)response.ScriptData.GetInt("addauto");
                int hyper = (int) response.ScriptData.GetInt("addhyper");
                StartCoroutine(GiftReward(gold, gem, auto, hyper));
                NetWorkManager.Instance.UpdataInfoPlayer();
                
                NetWorkManager.Instance.auto += auto;
                NetWorkManager.Instance.hyperloop += hyper;
                NetWorkManager.Instance.CheckRewardsNews();
            }
        });
    }
    /// <summary>
    /// Same flow as AddRewardGift, but under the ADD_REWARDS_HAPPY_HOUR event key.
    /// </summary>
    public void AddRewardHappyHour()
    {
        new LogEventRequest().SetEventKey("ADD_REWARDS_HAPPY_HOUR").Send((response) => {
            if (!response.HasErrors)
            {
                int gold = (int)response.ScriptData.GetInt("addgold");
                int gem = (int)response.ScriptData.GetInt("addgem");
                int auto = (int)response.ScriptData.GetInt("addauto");
                int hyperloop = (int)response.ScriptData.GetInt("addhyper");
                StartCoroutine(GiftReward(gold, gem, auto, hyperloop));
                NetWorkManager.Instance.UpdataInfoPlayer();
                
                NetWorkManager.Instance.auto += auto;
                NetWorkManager.Instance.hyperloop += hyperloop;
                NetWorkManager.Instance.CheckRewardsNews();
            }
        });
    }
    /// <summary>
    /// Plays one effect for each positive amount in the order gold, gem, auto, hyperloop, waiting
    /// before each cleanup, then closes the news panel. Example: gold 100 and hyperloop 2, with gem
    /// and auto at 0, take 1 s plus 1.2 s, so the panel closes after about 2.2 s. With every amount
    /// at zero it closes at once.
    /// </summary>
    private IEnumerator GiftReward(int gold, int gem, int auto, int hyperloop)
    {
        if (gold > 0)
        {
            IAPManager.Instance.obj_effect_buy.SetActive(true);
            var go = Instantiate(IAPManager.Instance.obj_txt_gold, new Vector3(0, -3, 0), Quaternion.identity);
            IAPManager.Instance.anim_buy_gold.state.SetAnimation(0, "gold2", false);
            go.GetComponent<TextMesh>().text = "+ " + gold;
            go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1f);
            IAPManager.Instance.obj_effect_buy.SetActive(false);
            Destroy(go);
        }

        if (gem > 0)
        {
            IAPManager.Instance.obj_effect_buy_gem.SetActive(true);
            var go = Instantiate(IAPManager.Instance.obj_txt_gold, new Vector3(0, -3, 0), Quaternion.identity);
            IAPManager.Instance.anim_buy_gem.state.SetAnimation(0, "gem2", false);
            go.GetComponent<TextMesh>().text = "+ " + gem;
            go.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1f);
            IAPManager.Instance.obj_effect_buy_gem.SetActive(false);
            Destroy(go);
        }

        if (auto > 0)
        {
            var go = Instantiate(Resources.Load<GameObject>("SpawnEffect/EffectAuto"), Vector3.zero, Quaternion.identity);
            var txt = Instantiate(IAPManager.Instance.obj_txt_gold, new Vector3(0, -3, 0), Quaternion.identity);
            txt.GetComponent<TextMesh>().text = "+ " + auto;
            txt.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1.2f);
            Destroy(go);
            Destroy(txt);
        }
        
        
        if (hyperloop > 0)
        {
            // The hyperloop effect is a UI SkeletonGraphic, so it is parented to the main canvas
            // and centred at local zero, unlike the world-space effects above.
            var go = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Hyperloop"),TowerMain.Instance.main_canvas);
            go.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "hyperloop", false);
            go.transform.localPosition = Vector3.zero;
            var txt = Instantiate(IAPManager.Instance.obj_txt_gold, new Vector3(0, -3, 0), Quaternion.identity);
            txt.GetComponent<TextMesh>().text = "+ " + hyperloop;
            txt.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(1.2f);
            Destroy(go);
            Destroy(txt);
        }
        Destroy(TowerMain.Instance.obj_nc);

    }
}
