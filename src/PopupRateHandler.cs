/*
 * Rating prompt that pops in, opens the store page on OK, and stores a "rate" value in PlayerPrefs
 * for either choice: 6 after OK and -15 after cancel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupRateHandler : MonoBehaviour
{
    void Start()
    {
        transform.GetChild(0).DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);

    }

    public void Btn_Ok_Click()
    {
        Application.OpenURL("market://details?id=com.ralrera.castlewar");
        PlayerPrefs.SetInt("rate", 6);
        Destroy(gameObject);
    }
    public void Btn_Cancel_Click()
    {
        Destroy(gameObject);
        PlayerPrefs.SetInt("rate", -15);
    }
}
