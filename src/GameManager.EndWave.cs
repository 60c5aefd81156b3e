/*
 * Moves the game out of a finished wave. EndWave restores the tower's health, mana and archer
 * speed, swaps the play UI for the menu and stops non-event sounds. It then decides which gift
 * popup, tutorial pointer or automatic next wave follows. Each gift runs in two stages: a popup
 * button sends a GameSparks LogEventRequest, and only a response without errors destroys the popup
 * and starts a coroutine that animates the reward and writes the server's values into
 * NetWorkManager. The auto-wave gift leads into the hyperloop gift, which ends with a tutorial
 * pointer at the replay button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GameSparks.Api.Responses;
using Spine.Unity;
using DG.Tweening;
using GameSparks.Api.Requests;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using Facebook.Unity;
using UnityEngine.SceneManagement;
using GameSparks.Core;

public partial class GameManager : MonoBehaviour
{
    private void EndWave()
    {
        this.isPlay = false;
        TowerMain.Instance.speedAttack_archer = 1;
        TowerMain.Instance.ReturnDataSkillTree();
        // The third child of each buy button is shown again and its ScaleButton re-enabled,
        // putting both shop buttons back into their menu state.
        this.btn_buy_gold.transform.GetChild(2).gameObject.SetActive(true);
        this.btn_buy_gem.transform.GetChild(2).gameObject.SetActive(true);
        this.btn_buy_gold.GetComponent<ScaleButton>().enabled = true;
        this.btn_buy_gem.GetComponent<ScaleButton>().enabled = true;
        TowerMain.Instance.UI_Menu.SetActive(true);
        TowerMain.Instance.UI_Play.SetActive(false);
        TowerMain.Instance.ChangeStateSlot(true);
        // Called at every wave end so the skill point badge matches the points held after the
        // wave.
        SetPopupSkillPoint();
        #region Custom
        // In tutorial mode the pointer targets trans_skilltree and the first three slots lose
        // their colliders while it is shown.
        if (NetWorkManager.Instance.isTutorial)
        {
            TowerMain.Instance.Tutorial(new Vector3(-460, -240, 0), new Vector3(-1, 1, 1), new Vector3(-150, 140, 0), new Vector3(100, 0, 0), new Vector3(0, 0, -90), this.trans_skilltree, "You can level up your skills here");
            for (int i = 0; i < 3; i++)
            {
                TowerMain.Instance.list_slot[i].GetComponent<BoxCollider2D>().enabled = false;
            }
        }
        #region gift autowave
        // Offered only while isgiftauto is set and the wave index is 2. GiftAutoWave clears the
        // flag, so the popup is not created again on later wave ends.
        if (NetWorkManager.Instance.isgiftauto && wavecurrent.waveindex == 2)
        {
            GameObject go = Instantiate(this.prb_popup_gift, TowerMain.Instance.main_canvas);
            go.transform.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(() =>
            {
                StartCoroutine(GiftAutoWave(go));
            });
            for (int i = 0; i < 3; i++)
            {
                TowerMain.Instance.list_slot[i].GetComponent<BoxCollider2D>().enabled = false;
            }
        }
        #endregion
        // Health and mana are reset to their maximums and both bars are redrawn, so the tower
        // starts every wave full.
        TowerMain.Instance.current_hp = TowerMain.Instance.hp;
        TowerMain.Instance.current_mana = TowerMain.Instance.mana;
        TowerMain.Instance.SetHealthTower();
        TowerMain.Instance.SetManaTower(TowerMain.Instance.mana);
        // All audio sources except the one named "Event" are stopped and unmuted. Event sounds
        // such as the chest, gem and gold effects keep playing through the reward coroutines
        // started after this.
        for (int i = 0; i < SoundManager.Instance.audioSourceSounds.Count; i++)
        {
            if (SoundManager.Instance.audioSourceSounds[i].name != "Event")
            {
                SoundManager.Instance.audioSourceSounds[i].audio.Stop();
                SoundManager.Instance.audioSourceSounds[i].audio.mute = false;
            }
        }
        // The wave-20 gift is checked only while obj_tokingdom is inactive. Activating it at the
        // end of the branch stops the gift from firing again. Unlike the other popups, this branch
        // turns off the colliders of every slot, not only the first three.
        if (!TowerMain.Instance.obj_tokingdom.activeSelf)
        {
            if ((int)NetWorkManager.Instance.wave == 20 && (int)NetWorkManager.Instance.list_state_mine[0].state == -1)
            {
                // isAuto is cleared here before the auto check below, so a wave-20 gift never
                // starts the next wave automatically.
                TowerMain.Instance.isAuto = false;
                check_tutorial = TUTORIAL.TOWER_TURORIAL;
                GameObject go = Instantiate(Resources.Load<GameObject>("SpawnEffect/PanelNotMaterial"), TowerMain.Instance.main_canvas);
                go.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "You got a special gift";
                go.transform.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
                {
                    ShowGiftWave20(go);
                });
                for (int i = 0; i < TowerMain.Instance.list_slot.Length; i++)
                {
                    TowerMain.Instance.list_slot[i].GetComponent<BoxCollider2D>().enabled = false;
                }
                TowerMain.Instance.obj_tokingdom.SetActive(true);
            }
        }
        // With auto above 0 and isAuto still true, NextWave runs one second later through
        // InvokeAuto. With auto at 0 or below, isAuto is forced off.
        if ((int)NetWorkManager.Instance.auto > 0)
        {
            if (TowerMain.Instance.isAuto)
            {
                Invoke("InvokeAuto", 1);
            }
        }
        else
        {
            TowerMain.Instance.isAuto = false;
        }
        #region Rate
        // The rating popup is created whenever the "rate" key holds 5. The key is not changed
        // here, so the popup appears on every wave end while the key stays 5.
        if (PlayerPrefs.HasKey("rate") && PlayerPrefs.GetInt("rate") == 5)
        {
            this.obj_rate = Instantiate(Resources.Load<GameObject>("SpawnEffect/Popup_Rate"), TowerMain.Instance.main_canvas);
        }
        #endregion

        #endregion
    }

    public void ShowGiftWave20(GameObject go)
    {
        // On success the popup is destroyed and the reward animation gets the response's
        // ScriptData. On error the response is only logged and the popup stays open, so its button
        // can be pressed again.
        new LogEventRequest().SetEventKey("GIFT_WAVE20")
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Destroy(go);
                    StartCoroutine(EffectGiftWave20(response.ScriptData));
                }
                else
                {
                    Debug.Log(response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Plays the chest reward in timed steps of 2 s and then three steps of 1.2 s, applying server
    /// values along the way: control, then gems, then gold. The "+" amounts shown come from "gem"
    /// and "gold", but the stored balances are replaced with "gemAll" and "goldAll", so the client
    /// takes the server's totals instead of adding the amounts itself.
    /// </summary>
    IEnumerator EffectGiftWave20(GSData response)
    {
        // vec is the camera position moved 10 units along z, and the reward texts spawn 3 units
        // below it. For example, a camera at (0, 0, -10) gives vec = (0, 0, 0) and texts at (0,
        // -3, 0).
        Vector3 vec = (Camera.main.transform.position + new Vector3(0, 0, 10));
        GameObject panel = Instantiate(Resources.Load<GameObject>("SpawnEffect/Panel_PackHero"), TowerMain.Instance.main_canvas);
        GameObject effect = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Pack"), TowerMain.Instance.main_canvas);
        SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_open");
        yield return new WaitForSeconds(2);
        SoundManager.Instance.PlaySound("Event", "SoundEvent/chest_fly");
        NetWorkManager.Instance.control_book_1 = (ObscuredInt)response.GetInt("control").Value;
        GameObject material = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Material"), new Vector3(0, 0, 0), Quaternion.identity, TowerMain.Instance.main_canvas);
        material.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "2", false);
        yield return new WaitForSeconds(1.2f);
        IAPManager.Instance.anim_buy_gem.state.SetAnimation(0, "gem1", false);
        SoundManager.Instance.PlaySound("Event", "SoundEvent/gem_add");
        IAPManager.Instance.obj_effect_buy_gem.SetActive(true);
        GameObject obj_gem = Instantiate(IAPManager.Instance.obj_txt_gold, vec + new Vector3(0, -3, 0), Quaternion.identity);
        obj_gem.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber(response.GetInt("gem").Value);
        obj_gem.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        Destroy(obj_gem, 1.2f);
        NetWorkManager.Instance.gem = (ObscuredInt)response.GetInt("gemAll").Value;
        TowerMain.Instance.txt_gem.text = TowerMain.Instance.SubstringNumber((int)NetWorkManager.Instance.gem);
        yield return new WaitForSeconds(1.2f);
        IAPManager.Instance.obj_effect_buy_gem.SetActive(false);
        IAPManager.Instance.anim_buy_gold.state.SetAnimation(0, "gold2", false);
        SoundManager.Instance.PlaySound("Event", "SoundEvent/gold_add");
        IAPManager.Instance.obj_effect_buy.SetActive(true);
        GameObject obj_gold = Instantiate(IAPManager.Instance.obj_txt_gold, vec + new Vector3(0, -3, 0), Quaternion.identity);
        obj_gold.GetComponent<TextMesh>().text = "+ " + TowerMain.Instance.SubstringNumber(response.GetInt("gold").Value);
        obj_gold.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        // The gold total is read with GetInt and widened into the long-based money field.
        NetWorkManager.Instance.money = (ObscuredLong)response.GetInt("goldAll").Value;
        TowerMain.Instance.txt_money.text = TowerMain.Instance.SubstringNumber((long)NetWorkManager.Instance.money);
        Destroy(obj_gold, 1.2f);
        yield return new WaitForSeconds(1.2f);
        IAPManager.Instance.obj_effect_buy.SetActive(false);
        Destroy(panel);
        Destroy(effect);
        #region custom
        // After the panels are removed, the tutorial points at the first slot. That slot moves to
        // the "Tutorial" sorting layer and gets its collider back, the only slot re-enabled after
        // EndWave turned them all off.
        TowerMain.Instance.Tutorial(new Vector3(460, -240, 0), new Vector3(1, 1, 1), new Vector3(60, -50, 0), new Vector3(-380, 90, 0), new Vector3(0, 0, 180), null, "Tap here to choose a hero");
        TowerMain.Instance.list_slot[0].GetComponent<SpriteRenderer>().sortingLayerName = "Tutorial";
        TowerMain.Instance.list_slot[0].GetComponent<BoxCollider2D>().enabled = true;
        #endregion
    }


    /// <summary>
    /// Gives Invoke a method it can call by name after a delay.
    /// </summary>
    void InvokeAuto()
    {
        NextWave();
    }

    /// <summary>
    /// Tweens the badge image's alpha to 0.2 when fadeIn is false, or to 1 when it is true, over
    /// 0.25 s. On completion it calls itself with the opposite flag, so starting with false pulses
    /// 0.2 → 1 → 0.2 with no end. The tween is targeted at obj_skill_point so that DOTween.Kill on
    /// that object stops the loop.
    /// </summary>
    void EffectSkillPoint(bool fadeIn)
    {
        float alpha = 1;
        if (!fadeIn)
        {
            alpha = 0.2f;
        }
        DOTween.ToAlpha(() => this.obj_skill_point.GetComponent<Image>().color,
                X => this.obj_skill_point.GetComponent<Image>().color = X, alpha, 0.25f).SetTarget(obj_skill_point).OnComplete(() =>
                {
                    this.EffectSkillPoint(!fadeIn);
                });
    }

    public void SetPopupSkillPoint()
    {
        // Killing first keeps repeated calls from stacking pulse loops. The badge is shown with
        // its count only when skill_point is above 0; zero or less hides it.
        DOTween.Kill(obj_skill_point);
        if ((int)NetWorkManager.Instance.skill_point > 0)
        {
            obj_skill_point.SetActive(true);
            EffectSkillPoint(false);
            txt_skill_point.text = NetWorkManager.Instance.skill_point.ToString();
        }
        else
        {
            obj_skill_point.SetActive(false);
        }
    }

    public void Exit_Reward_Video()
    {
        SoundManager.Instance.PlaySound("Event", "SoundEvent/click");
        this.obj_reward_video.SetActive(false);
    }

    public void WatchVideoReward()
    {
        AdsManager.Instance.ShowAd();
    }

    /// <summary>
    /// Grants the gift through EventAuto(5), clears isgiftauto and records isGiftAuto = 1 in
    /// PlayerPrefs, then destroys the popup. The 1.2 s wait matches the effect's lifetime. After
    /// it, the same popup prefab is reused with the Hyper sprite, and its button calls GiftHyper
    /// with id 1.
    /// </summary>
    private IEnumerator GiftAutoWave(GameObject go)
    {
        GameObject effect_auto = Instantiate(Resources.Load<GameObject>("SpawnEffect/EffectAuto"), Vector3.zero, Quaternion.identity);
        Destroy(effect_auto, 1.2f);
        NetWorkManager.Instance.EventAuto(5);
        NetWorkManager.Instance.isgiftauto = false;
        PlayerPrefs.SetInt("isGiftAuto", 1);
        Destroy(go);
        yield return new WaitForSeconds(1.2f);
        GameObject obj_hyper = Instantiate(this.prb_popup_gift, TowerMain.Instance.main_canvas);
        obj_hyper.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "You got a special gift";
        obj_hyper.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("CashIn/Hyper");
        obj_hyper.transform.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(() =>
        {
            GiftHyper(obj_hyper, 1);
        });
    }

    public void GiftHyper(GameObject go, int id)
    {
        // On success the popup is destroyed, the hyperloop count is set from the server's "hyper"
        // value, and the animation starts. Errors are not handled, so the popup stays open.
        new LogEventRequest().SetEventKey("GIFT_HYPER")
            .SetEventAttribute("ID", id)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Destroy(go);
                    NetWorkManager.Instance.hyperloop = (ObscuredInt)response.ScriptData.GetInt("hyper").Value;
                    StartCoroutine(EffectGiftHyper(response.ScriptData));
                }
            });
    }

    IEnumerator EffectGiftHyper(GSData res)
    {
        GameObject go = Instantiate(Resources.Load<GameObject>("SpawnEffect/Effect_Hyperloop"), TowerMain.Instance.main_canvas);
        SoundManager.Instance.PlaySound("Event", "SoundEvent/gem_add");
        GameObject txt = Instantiate(Resources.Load<GameObject>("SpawnEffect/txt_gold"), new Vector3(0, -3, 0), Quaternion.identity);
        // The "+ 5" text is fixed and does not read res.
        txt.GetComponent<TextMesh>().text = "+ " + 5;
        txt.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        Destroy(go, 1.2f);
        Destroy(txt, 1.2f);
        yield return new WaitForSeconds(1.2f);
        // check_hyper is set only after the animation wait, just before the tutorial pointer is
        // aimed at the replay button.
        check_hyper = 1;
        TowerMain.Instance.Tutorial(new Vector3(-474, -193, 0), new Vector3(-1, 1, 1), new Vector3(-40, -150, 0), new Vector3(450, -130, 0), new Vector3(0, 0, 180), TowerMain.Instance.trans_replay.gameObject, "Hyperloop pass is used to win a replay wave immediately");
    }
}
