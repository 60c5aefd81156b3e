/*
 * Holds UI references for a leaderboard reward entry: dates, remaining time, rank, collect button,
 * highlight and top-ranked rows.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using GameSparks.Api.Requests;
using UnityEngine;
using UnityEngine.UI;

public class ItemDetailRewardTopHandler : MonoBehaviour
{
    public Text txtdaystart;
    public Text txtdayend;
    public Text txtRemaining;
    public Text txtyourank;
    public Button btncollect;
    public Transform highlight;
    public Transform[] TopList=new Transform[5];
    

    /// <summary>
    /// Wraps a Text array so that Unity can serialise a list of arrays.
    /// </summary>
    [Serializable]
    public struct listText
    {
        public Text[] arr_text;
    }

    public List<listText> listTop=new List<listText>();
}
