/*
 * Each instance shows one news or event card. LoadData stores the model, converts its millisecond
 * times to seconds and loads the picture from Resources/News. Update first counts down start_time.
 * Once that reaches zero it shows the state of end_time: 0 means ended, -1 hides the countdown's
 * parent object, and a positive value counts down and stops at zero. A click hands the stored
 * model and image to NCController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemNCHandler : MonoBehaviour
{
    public RawImage img_item;
    public Text txt_title;
    public int id;
    public GameObject prb_detail_item;
    private ModelItemDetailNews model_news;
    public Text txt_start_time;
    public Text txt_end_time;
    public float end_time;
    public float start_time;
    int seconds;
    int minutes;
    int hours;
    int day;
    int seconds_start;
    int minutes_start;
    int hours_start;
    int day_start;
    int version;
    public void LoadData(ModelItemDetailNews model)
    {
        model_news = model;
        id = model._id;
        txt_title.text = model.title;
        // Millisecond values become seconds, for example 90061000 becomes 90061.
        end_time = model.time_event / 1000;
        start_time = model.start_time / 1000;
        img_item.texture = Resources.Load<Texture>("News/" + model.target);
    }
    public string AssetName;
    private GameObject mBundleInstance;
    private bool mAttached = false;
    /// <summary>
    /// Waits for the end of the frame, downloads the URL with WWW, and loads the result into a new
    /// texture assigned to the given RawImage.
    /// </summary>
    public IEnumerator DownloadImage(string downloadUrl, RawImage img)
    {
        yield return new WaitForEndOfFrame();
        Texture2D tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
        WWW www = new WWW(downloadUrl);
        yield return www;
        www.LoadImageIntoTexture(tex);
        img.texture = tex;
    }
    public void Btn_Item_Click()
    {
        NCController.Instance.Btn_Item_Click(model_news, img_item);
        GameManager.Instance.Event_News_Click(1);
    }
    void Update()
    {
        // end_time does not change while the start countdown runs, so the end countdown only
        // begins after start_time drops to zero or below.
        if (start_time > 0)
        {
            start_time -= Time.deltaTime;
            seconds_start = (int)start_time % 60;
            minutes_start = (int)(start_time / 60) % 60;
            // Traced with start_time 90061: 90061 / 60 = 1501.02 minutes. 1501.02 % 1440 = 61.02,
            // so hours = 61 / 60 = 1, and day = 1. Since day > 0, the text reads "Starts in: 1
            // day(s)".
            hours_start = (int)((start_time / 60) % 1440) / 60;
            day_start = (int)((start_time / 60) / 1440);
            if (day_start > 0)
            {
                txt_end_time.text = "Starts in: " + day_start + " day(s)";
            }
            else txt_end_time.text = "Starts in: " + string.Format("{0:00}:{1:00}:{2:00}", hours_start, minutes_start, seconds_start);
        }
        else if (end_time == 0)
        {
            txt_end_time.text = "Event has ended!";
        }
        else if (end_time == -1)
        {
            txt_end_time.transform.parent.gameObject.SetActive(false);
        }
        else if (end_time > 0)
        {
            // Clamping at 0 means the next frame takes the "Event has ended!" branch instead of
            // going negative.
            end_time = Mathf.Max(0f, end_time - Time.deltaTime);
            seconds = (int)end_time % 60;
            minutes = (int)(end_time / 60) % 60;
            hours = (int)((end_time / 60) % 1440) / 60;
            day = (int)((end_time / 60) / 1440);
            if (day > 0)
            {
                txt_end_time.text = "Ends in: " + day + " day(s)";
            }
            else txt_end_time.text = "Ends in: " + string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
        }
    }
}
