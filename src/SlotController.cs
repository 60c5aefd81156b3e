/*
 * Handles taps on a build slot. It records the tapped slot in TowerMain, then, by slot type, opens
 * the hero or tower shop scrolled toward id_hero, or spawns a mining popup or a mine shop. It also
 * drives the tutorial step that points at a hero shop entry. Every enabled slot subscribes
 * SetSpriteClick to one static event, so each tap reaches all slots. The slot whose id matches
 * TowerMain.slot_id pulses its alpha, and the others settle at 0.75.
 */
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.EventSystems;

public class SlotController : MonoBehaviour {
    public delegate void SlotClick();
    /// <summary>
    /// The event is static, so one invocation list is shared by every slot instance.
    /// </summary>
    public static event SlotClick OnUpdateSpriteSlot;
    public ShopHeroHandler shophandler;
    private SpriteRenderer spr_slot;
    public bool isClick;
    /// <summary>
    /// Compared with TowerMain.slot_id to find the tapped slot. For mine slots, 20 and 21 choose
    /// which popup data loads.
    /// </summary>
    public int id;
    public TYPE_SLOT type;
    /// <summary>
    /// The value -1 means no scroll target; any other value sets the shop's normalizedPosition.
    /// </summary>
    public int id_hero;
    public void UpdateSpriteSlot () {
        // The null check avoids invoking the event when no slot is enabled and subscribed.
        if (OnUpdateSpriteSlot != null) {
            OnUpdateSpriteSlot ();
        }
    }
    void Start () {
        spr_slot = GetComponent<SpriteRenderer>();
    }
    /// <summary>
    /// Raycasts every UI raycaster at the current mouse position and reports whether anything was
    /// hit. It needs EventSystem.current to exist.
    /// </summary>
    public static bool IsPointerOverGameObject () {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;

        var results = new System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);

        return results.Count > 0;
    }
    /// <summary>
    /// Acts only under either tutorial flag. It lifts slot 0 to the Character layer, points the
    /// tutorial marker at a fixed entry of the hero shop list, and disables this slot's collider so
    /// it can't be tapped mid-step.
    /// </summary>
    void InvokeShowTutorial () {
        if (NetWorkManager.Instance.isTutorial || GameManager.Instance.check_tutorial == CheckTutorial.AfterTutorial) {
            TowerMain.Instance.list_slot[0].GetComponent<SpriteRenderer>().sortingLayerName = "Character";
            TowerMain.Instance.Tutorial (new Vector3 (-460f, -240f, 0f), new Vector3 (-1f, 1f, 1), new Vector3(50, -50, 0f), new Vector3(80f, -270f, 0f), new Vector3 (0f, 0f, -90f), TowerMain.Instance.ShopListHero.transform.GetChild (0).GetChild (0).GetChild (0).GetChild (17).gameObject, "Select the mighty Swordsman");
            TowerMain.Instance.obj_tutorial.transform.GetChild (4).transform.localPosition = new Vector3 (400f, -270f, 0f);
            GetComponent<BoxCollider2D> ().enabled = false;
        }
    }
      void OnMouseDown () {

        // A tap is ignored while any of these panels or popups is open or exists.
        if (TowerMain.Instance.obj_detail_item.activeInHierarchy || TowerMain.Instance.obj_tabskill != null
        || TowerMain.Instance.obj_leaderboard != null || TowerMain.Instance.go != null || TowerMain.Instance.obj_nc != null
        || TowerMain.Instance.obj_popup_buygold.activeSelf || TowerMain.Instance.obj_daily_reward != null
        || TowerMain.Instance.obj_vip != null
        || TowerMain.Instance.obj_shop_mine != null || TowerMain.Instance.obj_slot_mine != null
        || TowerMain.Instance.panelSetting.activeInHierarchy
        || GameManager.Instance.obj_replay_mode != null
        || TowerMain.Instance.obj_popup_advance != null
        || TowerMain.Instance.obj_inventory != null
        || GameManager.Instance.obj_rate != null || TowerMain.Instance.obj_popup_push != null
        ) {
            return;
        }
        if (!NetWorkManager.Instance.isTutorial && type != TYPE_SLOT.MINE && GameManager.Instance.check_tutorial != CheckTutorial.AfterTutorial) {
            for (int i = 0; i < TowerMain.Instance.list_slot.Length; i++) {
                TowerMain.Instance.list_slot[i].GetComponent<SpriteRenderer>().sortingLayerName = "Tutorial";
            }
        }
        SoundManager.Instance.PlaySound ("Event", "SoundEvent/click");
        // A non-mine slot with a child holds a placed Hero, and its id is recorded. The value -1
        // marks an empty slot or a mine slot.
        if (transform.childCount > 0 && type != TYPE_SLOT.MINE) {
            TowerMain.Instance.id_hero_slot = transform.GetChild (0).GetComponent<Hero> ().id;
        } else {
            TowerMain.Instance.id_hero_slot = -1;
        }
        // These two fields must be set before UpdateSpriteSlot. SetSpriteClick compares against
        // slot_id, and EffectSprite pulses only while isActivedShop is true.
        TowerMain.Instance.slot_id = id;
        TowerMain.Instance.isActivedShop = true;
        UpdateSpriteSlot ();

        switch (type) {
            case TYPE_SLOT.HERO:
                // Under either tutorial flag, slot 0's collider is disabled; it is re-enabled only
                // at the end of the tutorial, in the mine branch below.
                if (NetWorkManager.Instance.isTutorial) {
                    TowerMain.Instance.list_slot[0].GetComponent<BoxCollider2D> ().enabled = false;
                }
                if (GameManager.Instance.check_tutorial == CheckTutorial.AfterTutorial) {
                    TowerMain.Instance.list_slot[0].GetComponent<BoxCollider2D> ().enabled = false;
                }
                TowerMain.Instance.type_shop = TYPE_SHOP.HERO;
                TowerMain.Instance.ShopListHero.SetActive(true);
                shophandler.SpawnItemHero();
                // Invoke is called by method name, so renaming InvokeShowTutorial breaks it
                // silently. The method checks the tutorial flags itself.
                Invoke("InvokeShowTutorial", 0.5f);
                
                if (id_hero != -1) {
                    // Below 14, for example, id 13 gives 1 - 9/17 = 8/17 and id 8 gives 3/17. At
                    // 14 and above, 18 gives 1, 17 gives 8/17, and any other id such as 14 gives 1
                    // - 13/17 = 4/17.
                    if (id_hero < 14) {
                        shophandler.normalizedPosition = 1 - (23 - (id_hero + 1)) * (1f / 17f);
                    } else {
                        if (id_hero == 18) {
                            shophandler.normalizedPosition = 1f;
                        } else {
                            if (id_hero == 17) {
                                shophandler.normalizedPosition = 8f / 17f;
                            } else {
                                shophandler.normalizedPosition = 1 - (27 - id_hero) * (1f / 17f);
                            }
                        }
                    }
                    shophandler.isClickSlot = true;
                }
                break;
            case TYPE_SLOT.TOWER:
                TowerMain.Instance.ShopListHero.SetActive(true);
                TowerMain.Instance.type_shop = TYPE_SHOP.TOWER;
                shophandler.SpawnItemHero();
                if (id_hero != -1) {
                    if (id_hero == 30) {
                        shophandler.normalizedPosition = 1f;
                    } else {
                        // This equals 1 - (30 - id) * 0.5, so id 29 gives 0.5 and id 28 gives 0.
                        shophandler.normalizedPosition = 1 - (29 - id_hero + 1) * (0.5f);
                    }
                    shophandler.isClickSlot = true;
                }
                break;
            case TYPE_SLOT.MINE:
                // A mine slot with a child shows a spinning loading icon and the mining popup; an
                // empty mine slot opens the mine shop instead.
                if (transform.childCount > 0) {
                    TowerMain.Instance.icon_loading = Instantiate (TowerMain.Instance.prb_icon_loading, TowerMain.Instance.main_canvas.transform);
                    // The icon's first child turns 180° per second, and the -1 loop count makes it
                    // repeat with no end.
                    TowerMain.Instance.icon_loading.transform.GetChild (0).DORotate (new Vector3 (0, 0, 180), 1, RotateMode.FastBeyond360).SetLoops (-1, LoopType.Incremental);
                    // Assigning obj_slot_mine makes the guard at the top of OnMouseDown reject
                    // further taps while the popup exists.
                    TowerMain.Instance.obj_slot_mine = Instantiate(Resources.Load<GameObject>("SpawnEffect/Popup_Mining"), TowerMain.Instance.main_canvas);
                    PopupMiningHandler script_slot_mine = TowerMain.Instance.obj_slot_mine.GetComponent<PopupMiningHandler>();
                    script_slot_mine.id = id;
                    // Only ids 20 and 21 load data and set the label; any other mine id gets just
                    // its id assigned.
                    if (id == 20) {
                        script_slot_mine.LoadData(20);
                        TowerMain.Instance.obj_slot_mine.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "Next book";

                        // Ends the tutorial: removes the overlay, clears check_tutorial, returns
                        // list_slot[19] to the Character layer, and re-enables every slot's
                        // collider, including the ones disabled during the hero step.
                        if (GameManager.Instance.check_tutorial == CheckTutorial.AfterTutorial) {
                            Destroy(TowerMain.Instance.obj_tutorial);
                            GameManager.Instance.check_tutorial = 0;
                            TowerMain.Instance.list_slot[19].GetComponent<SpriteRenderer>().sortingLayerName = "Character";
                            for (int i = 0; i < TowerMain.Instance.list_slot.Length; i++) {
                                TowerMain.Instance.list_slot[i].GetComponent<BoxCollider2D>().enabled = true;
                            }
                        }
                        
                    } else if(id == 21) {
                        TowerMain.Instance.obj_slot_mine.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "Next ore";
                        script_slot_mine.LoadData(21);
                    }
                } else {
                    // Setting obj_shop_mine likewise blocks taps through the guard until the mine
                    // shop is gone.
                    TowerMain.Instance.obj_shop_mine = Instantiate(TowerMain.Instance.prb_shop_mine,TowerMain.Instance.main_canvas);
                    ShopMineController script = TowerMain.Instance.obj_shop_mine.GetComponent<ShopMineController>();
                    script.id = id;
                }
                break;
            // Leader and auxiliary slots still record the selection and raise the event above, but
            // open nothing.
            case TYPE_SLOT.LEADER:
                break;
            case TYPE_SLOT.AUXILIARY_WORKS:
                break;
        }
    }
    /// <summary>
    /// Runs on every subscribed slot for each tap. Only the slot matching slot_id starts a pulse, in
    /// place of the one it may already have.
    /// Any other slot that was pulsing stops at the end of its current tween, when EffectSprite
    /// sees isClick false and restores 0.75 alpha.
    /// </summary>
    void SetSpriteClick () {
        if (TowerMain.Instance.slot_id == id) {
            isClick = true;
            spr_slot.DOKill ();
            EffectSprite (false);
        } else {
            isClick = false;
        }
    }

    /// <summary>
    /// Fades the color's alpha over 0.25 s to 0.75 when istrans is true, or to 0.2 when false, then
    /// calls itself with the flag flipped. Started with false, this pulses 0.2, 0.75, 0.2 and so on
    /// until isClick or isActivedShop turns false, which sets 0.75 and ends the chain.
    /// </summary>
    void EffectSprite (bool istrans) {
        if (isClick) {
            if (TowerMain.Instance.isActivedShop) {
                float alpha = 0.75f;
                if (!istrans) {
                    alpha = 0.2f;
                }
                DOTween.ToAlpha (() => spr_slot.color, x => spr_slot.color = x, alpha, 0.25f).SetTarget (spr_slot).OnComplete (()=>{EffectSprite(!istrans);});
            } else {
                spr_slot.color = new Color (1f, 1f, 1f, 0.75f);
            }
        } else {
            spr_slot.color = new Color (1f, 1f, 1f, 0.75f);
        }
    }
    /// <summary>
    /// Pairing the subscription with removal in OnDisable keeps the static event from calling
    /// handlers of disabled or destroyed slots.
    /// </summary>
    void OnEnable () {
        OnUpdateSpriteSlot += SetSpriteClick;
    }

    void OnDisable () {
        OnUpdateSpriteSlot -= SetSpriteClick;
    }
}
