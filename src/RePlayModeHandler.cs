/*
 * Each replay-mode button records its choice on the GameManager singleton and then raises a static
 * event so that every enabled button updates its selection marker. Option 0 starts a normal replay
 * at once and destroys the mode panel 0.2 seconds later. Options 1 to 3 open a popup with 1, 5 or
 * 10 instead. Buttons subscribe in OnEnable and unsubscribe in OnDisable, so only active buttons
 * react.
 */
using UnityEngine;
using UnityEngine.UI;

public class RePlayModeHandler : MonoBehaviour
{
    public int id;
    public GameObject obj_selected;

    public delegate void ClickRePlay();
    /// <summary>
    /// The event is static and shared by all instances, so one click notifies every enabled button,
    /// the clicked one included.
    /// </summary>
    public static event ClickRePlay UpdateSelected;
    private void OnUpdateSelected()
    {
        if (UpdateSelected != null)
        {
            UpdateSelected.Invoke();
        }
    }

    public void Btn_RePlay_Click()
    {
        // An id outside 0 to 3 matches no case, so the click does nothing.
        switch (id) 
        {
            case 0:
                GameManager.Instance.type_replay = TYPE_REPLAY.NORMAL;
                // index_replay must be set before OnUpdateSelected runs, because EventSelected
                // compares against it.
                GameManager.Instance.index_replay = 0;
                GameManager.Instance.Replay_Normal();
                OnUpdateSelected();
                Destroy(GameManager.Instance.obj_replay_mode, 0.2f);
                break;
            case 1:
                GameManager.Instance.type_replay = TYPE_REPLAY.PASS1;
                GameManager.Instance.index_replay = 1;
                GameManager.Instance.ShowPopupReplay(1);
                OnUpdateSelected();
                break;
            case 2:
                GameManager.Instance.type_replay = TYPE_REPLAY.PASS5;
                GameManager.Instance.index_replay = 2;
                GameManager.Instance.ShowPopupReplay(5);
                OnUpdateSelected();
                break;
            case 3:
                GameManager.Instance.type_replay = TYPE_REPLAY.PASS10;
                GameManager.Instance.index_replay = 3;
                GameManager.Instance.ShowPopupReplay(10);
                OnUpdateSelected();
                break;
        }
    }

    private void EventSelected()
    {
        // Only the button whose id equals the stored index shows its marker, and all the others
        // hide theirs.
        if (GameManager.Instance.index_replay == id)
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
        UpdateSelected += EventSelected;
    }
    private void OnDisable()
    {
        UpdateSelected -= EventSelected;
    }
}
