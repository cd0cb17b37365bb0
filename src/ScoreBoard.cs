/*
 * Shows one page of up to max nonzero local high scores from ScoreManager as rank and score text
 * pairs under this object. It pages when a logic event targets the object named DownTarget or
 * UpTarget. Setting ShowingLocal or StartIndex rebuilds the page through Init, which fades out the
 * previous texts and forgets them before spawning new ones. Row positions come from each index
 * relative to the page start, and every row except rank one gets an extra vertical offset.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using AM;

public class ScoreBoard : LogicListener {
    public Vector3 NameOffset;

    /// <summary>
    /// Added to the y of every row except the overall first score, which leaves a gap below rank
    /// one.
    /// </summary>
    public float FirstPlaceYBuffer = 5;
    public float IconXPosition = 10;
    public float ScoreYPosition = 10;
    /// <summary>
    /// Layout example with the defaults: for relative row 2, y = -7*2 + 10 = -4, then +5 buffer
    /// gives 1. The rank sits at x -21 and the score at x -16.
    /// </summary>
    public float ScoreXPosition = -21;
    public float ScoreYSize = -7;
    public float ScoreXDistanceFromRank = 5;
    public GameObject FirstPlaceUnderline;

    public GameObject textPrefab;
    public Material topScoreMaterial;
    public Material topScoreIconMaterial;

    int startIndex = 0;
    /// <summary>
    /// Page size and paging step. At 0, no rows are shown and paging does not move.
    /// </summary>
    public int max = 0;

    public string DownTarget = "IconDown";
    public string UpTarget = "IconUp";

    bool showingLocal = true;
    List<GameObject> Spawned = new List<GameObject>();

    /// <summary>
    /// Writes the field directly, bypassing StartIndex's clamping, then rebuilds the page from the
    /// top.
    /// </summary>
    public bool ShowingLocal
    {
        get { return showingLocal; }
        set
        {
            showingLocal = value;
            startIndex = 0;
            Init();
        }
    }
    private delegate void FacebookListHandler(List<KeyValuePair<string, ScoreManager.LamperScore>> sortedScores);
    /// <summary>
    /// The getter is true only on the first page. ShowScore assigns this property to itself, so the
    /// underline appears only when the page starts at index 0.
    /// </summary>
    public bool ShowingFirstPlace
    {
        get
        {
            return StartIndex == 0;
        }
        set
        {
            FirstPlaceUnderline.SetActive(value);
        }
    }

    /// <summary>
    /// Builds the first page immediately. This requires ScoreManager.instance to be set already,
    /// because Scores reads it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        
        Init();
    }
    /// <summary>
    /// Copies the manager's array into a new list and drops zero-score slots, so empty table
    /// entries never show.
    /// </summary>
    public List<ScoreManager.LamperScore> Scores
    {
        get {
            var tempscores = new List<ScoreManager.LamperScore>(ScoreManager.instance.GetAllScores());

            tempscores.RemoveAll((scr) => scr.Score == 0);

            return tempscores;
        }
    }
    /// <summary>
    /// The setter clamps and rebuilds. Example: with 7 scores and max 5, paging down from 5 gives
    /// 10 &gt;= 7, so the page starts at 2 and shows indices 2 to 6. Paging up from 2 gives -3,
    /// which is clamped to 0. A negative result from fewer scores than max also clamps to 0.
    /// </summary>
    int StartIndex
    {
        get
        {
            return startIndex;
        }
        set
        {
            startIndex = value;
            if (ShowingLocal)
            {
                var scores = Scores;

                if (startIndex >= scores.Count)
                    startIndex = scores.Count - max;
            }
            if (startIndex < 0)
                startIndex = 0;

            Init();
        }
    }
	
    void InitLocalScores()
    {
        Clear();
        var scores = Scores;
        int i = 0;
        // Stops at max rows or at the end of the list, whichever comes first.
        for (int j = StartIndex, k = scores.Count; j < k && i < max; j++, i++)
        {
            ShowScore(j, StartIndex, scores[j].Score.ToString());
        }
    }
    /// <summary>
    /// Adds FadeToDeath to each spawned text and then drops the references, so removing them is
    /// left to that component.
    /// </summary>
    void Clear()
    {
        for (int i = 0, j = Spawned.Count; i < j; i++)
            Spawned[i].AddComponent<FadeToDeath>();

        Spawned.Clear();
    }
    public override void LogicEventHandler(CustomEvent logicEvent)
    {
        if (logicEvent.ContainsKey("Target") && logicEvent["Target"] != null)
        {
            var receivedTarget = (GameObject)logicEvent["Target"];
            // Each match also reports a design event before moving one page (max entries) in its
            // direction.
            if (receivedTarget.name == DownTarget)
            {
               
                AnalysisManager.ReportDesign("hsscroll_up_button_confirm");
                StartIndex += max;
            }
            else if (receivedTarget.name == UpTarget)
            {
                
                AnalysisManager.ReportDesign("hsscroll_down_button_confirm");
                StartIndex -= max;
            }
        }
    }
	
    void Init()
    {

        if (ShowingLocal)
        {
            InitLocalScores();
        }
    }
	
    /// <summary>
    /// index is the absolute rank position and startIndex is the page start. Their difference picks
    /// the row slot.
    /// </summary>
    void ShowScore(float index, float startIndex, string text, bool showName = false, string nameStr = "John Doe")
    {
        var relativeIndex = index - startIndex;
        var rankTextInstance = Instantiate(textPrefab);
        var textInstance = Instantiate(textPrefab);
        textInstance.transform.parent = transform;
        rankTextInstance.transform.parent = transform;
        rankTextInstance.transform.localRotation = textInstance.transform.localRotation = Quaternion.identity;
        // Puts rank and score at the same point, then moves the score right by
        // ScoreXDistanceFromRank.
        var textPosition = rankTextInstance.transform.localPosition = textInstance.transform.localPosition = new Vector3(ScoreXPosition, ScoreYSize * relativeIndex + ScoreYPosition, 0);
        textInstance.transform.localPosition = textPosition + new Vector3(ScoreXDistanceFromRank, 0);
        textInstance.transform.localScale = rankTextInstance.transform.localScale = Vector3.one;
        if (showName)
        {
            var nameInstance = Instantiate(textPrefab);
            nameInstance.transform.parent = transform;
            nameInstance.transform.localRotation = Quaternion.identity;
            nameInstance.transform.localPosition = textInstance.transform.localPosition + NameOffset;
            nameInstance.transform.localScale = Vector3.one;
            var namingTextMesh = nameInstance.GetComponent<TextMesh>();
            namingTextMesh.text = nameStr;
            namingTextMesh.fontSize = 35;
            // The name for rank one gets topScoreMaterial. All other names are tinted yellow.
            if (index == 0)
                namingTextMesh.GetComponent<Renderer>().material = topScoreMaterial;
            else namingTextMesh.color = Color.yellow;
            Spawned.Add(nameInstance);
        }

        var textMesh = textInstance.GetComponent<TextMesh>();
        var rankMesh = rankTextInstance.GetComponent<TextMesh>();
        // Inserts a comma every three digits from the right. For "1234567", i=4 gives "1234,567",
        // i=1 gives "1,234,567", and i=-2 ends the loop.
        for (int i = text.Length - 3; i > 0; i -= 3)
            text = text.Insert(i, ",");

        textMesh.text = text;
        // Ranks are shown 1-based.
        rankMesh.text = (index + 1).ToString();

        if (index != 0)
        {
            rankTextInstance.transform.localPosition += new Vector3(0, FirstPlaceYBuffer);
            textInstance.transform.localPosition += new Vector3(0, FirstPlaceYBuffer);
        }
        else
        {
            
        }

        rankMesh.color = textMesh.color =  Color.white;
        Spawned.Add(rankTextInstance);
        Spawned.Add(textInstance);
        ShowingFirstPlace = ShowingFirstPlace;

        // The rank text gets a LogicSpeaker whose LogicTarget is this board.
        var myLogicSpeaker = rankTextInstance.AddComponent<LogicSpeaker>();
        myLogicSpeaker.LogicTarget = gameObject;

    }
}
