/*
 * Fills one leaderboard row from an ItemLeaderboard and the board code passed in by the
 * controller. It decodes escaped characters in the player name and picks and formats the value
 * label by board. It also highlights the local player's row and swaps rank icon, frame and
 * background sprites for ranks 1 to 3 versus all others. SubstringNumber shortens large values to
 * K, M, B or KB forms by trimming the culture-formatted number string.
 */
using DG.Tweening;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System.Globalization;

/// <summary>
/// One view reused by the scroller for many data rows, so LoadData sets the highlight, rank icon,
/// frames and, for board codes 0 to 5, the value label on every call.
/// </summary>
public class LeaderboardHandler : EnhancedScrollerCellView
{
    public Text txt_id;
    public Text txt_name;
    public Text txt_wave;
    public RawImage avatar;
    public Image icon_rank;

    public GameObject obj_highlight;

    public Image frameAva;
    public Image frameBG;
    public Image frameTitleRank;

    /// <summary>
    /// Matches a literal backslash, "u" and four hex digits, the escaped form in which names are
    /// decoded.
    /// </summary>
    Regex regexp = new Regex(@"\\u(?<Value>[a-fA-F0-9]{4})");

    // Use this for initialization
    void Start()
    {

    }

    private string Decode(string value)
    {
        return regexp.Replace(
           value,
           m => ((char)int.Parse(m.Groups["Value"].Value, NumberStyles.HexNumber)).ToString());
    }

    /// <summary>
    /// Shortens a number by cutting its formatted string. The lengths checked below count group
    /// separators and any minus sign as characters.
    /// </summary>
    public string SubstringNumber(long number)
    {
        // "n0" adds the current culture's group separators and no decimals. The branches assume
        // one separator character every three digits, as in "12,345".
        string tempString = string.Format("{0:n0}", number);

        // Five characters means four digits: 1234 becomes "1,234", keeps "1,2" and ends as "1,2
        // K". Strings under five characters (0 to 999) are returned unchanged.
        if (tempString.Length == 5)
        {
            tempString = tempString.Substring(0, tempString.Length - 2);
            tempString = tempString + " K";
        }
        else if (tempString.Length > 5 && tempString.Length < 9)
        {
            // Six or seven characters: 12345 gives "12,345", and cutting four leaves "12 K".
            // 123456 gives "123 K".
            tempString = tempString.Substring(0, tempString.Length - 4);
            tempString = tempString + " K";
        }
        else if (tempString.Length == 9)
        {
            // Nine characters, seven digits: 1234567 becomes "1,2 M".
            tempString = tempString.Substring(0, tempString.Length - 6);
            tempString = tempString + " M";
        }
        else if (tempString.Length > 9 && tempString.Length < 13)
        {
            // 12345678 becomes "12 M", and 123456789 becomes "123 M".
            tempString = tempString.Substring(0, tempString.Length - 8);
            tempString = tempString + " M";
        }
        else if (tempString.Length == 13)
        {
            // Thirteen characters, ten digits: 1234567890 becomes "1,2 B".
            tempString = tempString.Substring(0, tempString.Length - 10);
            tempString = tempString + " B";

        }
        else if (tempString.Length > 13 && tempString.Length < 17)
        {
            tempString = tempString.Substring(0, tempString.Length - 12);
            tempString = tempString + " B";
        }
        else if (tempString.Length == 17)
        {
            // Seventeen characters, thirteen digits, keep three characters and end in " KB", for
            // example "1,2 KB".
            tempString = tempString.Substring(0, tempString.Length - 14);
            tempString = tempString + " KB";
        }
        else if (tempString.Length > 17)
        {
            // Every longer string drops sixteen characters. So a 21-character
            // "1,234,567,890,123,456" keeps "1,234" and becomes "1,234 KB".
            tempString = tempString.Substring(0, tempString.Length - 16);
            tempString = tempString + " KB";
        }
        return tempString;
    }

    public void LoadData(ItemLeaderboard model, int type_top)
    {
        txt_id.text = model.id.ToString();
        txt_name.text = Decode(model.name_player);




        // Codes 0, 2 and 3 print the raw value, and codes 1, 4 and 5 print it shortened. Any other
        // code leaves txt_wave holding the text from the view's previous use.
        if (type_top == 0)
        {
            txt_wave.text = "Wave" + '\n' + model.wave;
        }

        if (type_top == 1)
        {
            txt_wave.text = "Total" + '\n' + SubstringNumber(model.wave);
        }

        if (type_top == 2)
        {
            txt_wave.text = "Wave(s)" + '\n' + model.wave;
        }

        if (type_top == 3)
        {
            txt_wave.text = "Level(s)" + '\n' + model.wave;
        }

        if (type_top == 4)
        {
            txt_wave.text = "Gold(s)" + '\n' + SubstringNumber(model.wave);
        }

        if (type_top == 5)
        {
            txt_wave.text = "Gold(s)" + '\n' + SubstringNumber(model.wave);
        }


        // The highlight is set both on and off because the view is reused. It is on only for the
        // row whose userID equals the local player's ID.
        if (model.userID == NetWorkManager.Instance.ID_Player)
        {
            obj_highlight.SetActive(true);
        }
        else
        {
            obj_highlight.SetActive(false);
        }

        // Rank is compared as text "1", "2" or "3". Only these three get the special rank icon and
        // frame, with the avatar frame's pivot raised to 0.55.
        if (model.id == "1")
        {
            icon_rank.sprite = Resources.Load<Sprite>("ImageLeaderboard/rank1");

            // Board code 1 uses per-rank "Cash in N" frames and backgrounds. Every other board
            // gives ranks 1 to 3 their own box sprite but the shared "in 10" background and title.
            if (type_top != 1)
            {
                frameAva.sprite = Resources.Load<Sprite>("ImageLeaderboard/box1");
                frameAva.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.55f);
                frameAva.SetNativeSize();

                frameBG.sprite = Resources.Load<Sprite>("ImageLeaderboard/CashF in 10");
                frameTitleRank.sprite = Resources.Load<Sprite>("ImageLeaderboard/CashP in 10");
            }
            else
            {
                // Code 1 rank 1 art, sized to the sprite after the pivot change.
                frameAva.sprite = Resources.Load<Sprite>("ImageLeaderboard/Cash in 1");
                frameAva.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.55f);
                frameAva.SetNativeSize();

                frameBG.sprite = Resources.Load<Sprite>("ImageLeaderboard/CashF in 1");
                frameTitleRank.sprite = Resources.Load<Sprite>("ImageLeaderboard/CashP in 1");
            }
        }
        else
        if (model.id == "2")
        {
            icon_rank.sprite = Resources.Load<Sprite>("ImageLeaderboard/rank2");

            if (type_top != 1)
            {
                frameAva.sprite = Resources.Load<Sprite>("ImageLeaderboard/box2");
                frameAva.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.55f);
                frameAva.SetNativeSize();

                frameBG.sprite = Resources.Load<Sprite>("ImageLeaderboard/CashF in 10");
                frameTitleRank.sprite = Resources.Load<Sprite>("ImageLeaderboard/CashP in 10");
            }
            else
            {
                frameAva.sprite = Resources.Load<Sprite>("ImageLeaderboard/Cash in 2");
                frameAva.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.55f);
                frameAva.SetNativeSize();

                frameBG.sprite = Resources.Load<Sprite>("ImageLeaderboard/CashF in 2");
                frameTitleRank.sprite = Resources.Load<Sprite>("ImageLeaderboard/CashP in 2");
            }
        }
        else
        if (model.id == "3")
        {
            icon_rank.sprite = Resources.Load<Sprite>("ImageLeaderboard/rank3");

            if (type_top != 1)
            {
                frameAva.sprite = Resources.Load<Sprite>("ImageLeaderboard/box3");
                frameAva.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.55f);
                frameAva.SetNativeSize();

                frameBG.sprite = Resources.Load<Sprite>("ImageLeaderboard/CashF in 10");
                frameTitleRank.sprite = Resources.Load<Sprite>("ImageLeaderboard/CashP in 10");
            }
            else
            {
                frameAva.sprite = Resources.Load<Sprite>("ImageLeaderboard/Cash in 3");
                frameAva.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.55f);
                frameAva.SetNativeSize();

                frameBG.sprite = Resources.Load<Sprite>("ImageLeaderboard/CashF in 3");
                frameTitleRank.sprite = Resources.Load<Sprite>("ImageLeaderboard/CashP in 3");
            }
        }
        else
        {
            // Ranks other than 1 to 3 get the common art. The pivot is reset to 0.5 so a reused
            // view does not keep the 0.55 set for a top rank.
            icon_rank.sprite = Resources.Load<Sprite>("ImageLeaderboard/rank10");
            frameAva.sprite = Resources.Load<Sprite>("ImageLeaderboard/box10");
            frameAva.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            frameAva.SetNativeSize();

            frameBG.sprite = Resources.Load<Sprite>("ImageLeaderboard/CashF in 10");
            frameTitleRank.sprite = Resources.Load<Sprite>("ImageLeaderboard/CashP in 10");
        }

        // Resizes the icon and title to their new sprites. frameAva was already resized in each
        // branch.
        icon_rank.SetNativeSize();
        frameTitleRank.SetNativeSize();
    }
}
