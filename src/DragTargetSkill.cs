/*
 * Lets the player aim a skill by clicking or dragging, then casts it on release. Update reads the
 * mouse in world space while auto mode is off and moves the first child marker there, with limits
 * on its position. On release, once at least one click or drag has been counted, it spawns the
 * effect prefab at the marker, restores the saved game speed, removes itself and the hint text,
 * and sets how long the effect lives by id. OnDrag has no position of its own and reuses the
 * mousePos that Update computed on the last frame.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragTargetSkill : MonoBehaviour, IDragHandler
{
    /// <summary>
    /// World-space pointer position, written by Update and read by OnDrag.
    /// </summary>
    private Vector2 mousePos;
    public GameObject obj_effect_skill;
    //đếm vị trí kéo skill đến mục tiêu có khác
    public int countClick;
    public int id;

    private void Start()
    {
        NetWorkManager.Instance.ShowTextHint("Tap the enemies to cast skill");
        TowerMain.Instance.obj_txt_hint.transform.localPosition = new Vector3(0f, 180f, 0f);
    }
    void Update()
    {
            if (!TowerMain.Instance.isAuto)
            {
                mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Clicks at x of -3 or lower are ignored.
                if (Input.GetMouseButtonDown(0) && mousePos.x > -3f)
                {
                    countClick = countClick + 1;
                    if (countClick > 0)
                    {
                        if (id == 17)
                        {
                            // For id 17 the marker can move vertically, with y kept in [-2.7, -1];
                            // for example, y = 0.5 becomes -1 and y = -3 becomes -2.7.
                            if (mousePos.y >= -1f)
                            {
                                mousePos.y = -1f;
                            }
                            if (mousePos.y <= -2.7f)
                            {
                                mousePos.y = -2.7f;
                            }
                            transform.GetChild(0).position = new Vector2(mousePos.x, mousePos.y);
                        }
                        else
                        {
                            if (NetWorkManager.Instance.isTutorial)
                            {
                                transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false).loop = true;
                            }
                            // Other skills keep the marker on the fixed row y = -2.
                            transform.GetChild(0).position = new Vector2(mousePos.x, -2f);
                        }
                    }
                    // The first valid click while a tutorial object exists moves this object under
                    // the main canvas and removes the tutorial.
                    if (TowerMain.Instance.obj_tutorial != null)
                    {
                        transform.SetParent(TowerMain.Instance.main_canvas);
                        Destroy(TowerMain.Instance.obj_tutorial);
                        GameManager.Instance.isStunTutorial = false;
                    }
                }
                //ngăn kéo quá giới hạn
                Vector3 pos = transform.GetChild(0).position;
                // Keeps the marker at x of -1.6 or more on every frame, including after a drag.
                if (pos.x < -1.6f)
                {
                    transform.GetChild(0).position = new Vector2(-1.6f, transform.GetChild(0).position.y);
                }

                // khi nhả chuột ra sẽ active skill lên mục tiêu
                if (Input.GetMouseButtonUp(0) && countClick > 0)
                {
                    
                    // Only saved speeds of 1 or 2 set the time scale; any other value leaves it
                    // unchanged.
                    if (PlayerPrefs.GetInt("x2_speed") == 1)
                    {
                        Time.timeScale = 1f;
                    }
                    else if (PlayerPrefs.GetInt("x2_speed") == 2)
                    {
                        Time.timeScale = 2f;
                    }
                    var effect = Instantiate(obj_effect_skill, (transform.GetChild(0).position), Quaternion.identity);
                    effect.GetComponent<Sound_Skill>().id = id;
                    // Destroy takes effect at the end of the frame, so the lines below can still
                    // read the child marker's position.
                    Destroy(gameObject);
                    if (NetWorkManager.Instance.isTutorial)
                    {
                        GameManager.Instance.isSpeedEnemy = false;
                    }
                    Destroy(TowerMain.Instance.obj_txt_hint);
                    if (id == 4)
                    {
                        if (NetWorkManager.Instance.isTutorial)
                        {
                            effect.transform.position = new Vector3(5f,transform.GetChild(0).position.y,0f);
                        }
                    // Lifetime in seconds is stat + stat_level * level_skill_1 of entry 4; for
                    // example, 3 + 1 * 2 gives 5.
                    Destroy(effect,(NetWorkManager.Instance.list_model_item[4].stat + NetWorkManager.Instance.list_model_item[4].stat_level * (int)NetWorkManager.Instance.list_model_state[4].level_skill_1));
                    }
                    else if (id == 8)
                    {
                        Destroy(effect, 5f);
                    }
                    else if (id == 17)
                    {
                        effect.transform.position = new Vector3(-1.5f, transform.GetChild(0).position.y, 0f);
                        // The effect slides to x = 8 over 2 seconds and is destroyed just as that
                        // tween ends.
                        effect.transform.DOMoveX(8f, 2f);
                        Destroy(effect, 2f);
                    }
                    else if (id == 18)
                    {
                        Destroy(effect, 0.5f);
                    }
                    else if (id == 19)
                    {
                    Destroy(effect, 3f);
                    }
                }
            }
    }

    public void OnDrag(PointerEventData eventData)
    {
        countClick = countClick + 1;
        if (NetWorkManager.Instance.isTutorial)
        {
            transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false).loop = true;
        }
        // Uses the same limits as a click.
        if (id == 17)
        {
            if (mousePos.y >= -1f)
            {
                mousePos.y = -1f;
            }
            if (mousePos.y <= -2.7f)
            {
                mousePos.y = -2.7f;
            }
            transform.GetChild(0).position = new Vector2(mousePos.x, mousePos.y);
        }
        else
        {
            transform.GetChild(0).position = new Vector2(mousePos.x, -2f);
        }
    }
}
