/*
 * Drives one leaderboard row. Properties read and write the rank, score, name, title and place
 * texts, SetupImage and SetupFlag fill the portrait and flag asynchronously, and the mine-mode
 * methods show or hide the arrow and edge marks together. The scroll view stores the row's data
 * index in index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIIconRank : ScrollViewDataProvider
{
    [SerializeField]
    Text _rank;
    public string Title
    {
        get { return _title.text; }
        set { _title.text = value; }
    }
    public string Name
    {
        get { return _name.text; }
        set { _name.text = value; }
    }
    /// <summary>
    /// Rank and Score parse the displayed text, so they throw if it is not a plain integer.
    /// </summary>
    public int Rank
    {
        get { return int.Parse(_rank.text); }
        set { _rank.text = value.ToString(); }
    }
    public int Score
    {
        get { return int.Parse(_score.text); }
        set { _score.text = value.ToString(); }
    }
    /// <summary>
    /// Place reads "---" as 0, e.g. after setPlaceWithString("---"); any other non-integer text
    /// throws.
    /// </summary>
    public int Place
    {
        get { return parseStringToInt(_place.text); }
        set { _place.text = value.ToString(); }
    }
    [SerializeField]
    Text _score;
    [SerializeField]
    Text _name;
    [SerializeField]
    Text _title;
    [SerializeField]
    Image _image;
    [SerializeField]
    Image defaultPortrait;
    [SerializeField]
    Image _flag;
    [SerializeField]
    Text _place;
  
    [SerializeField]
    GameObject _mineArrow;
    [SerializeField]
    GameObject _mineEdge;

    /// <summary>
    /// Data index this row shows; the scroll view reads it when recycling and never moves a row
    /// with index 0 or below to the head.
    /// </summary>
    public int index;
    private int parseStringToInt(string value)
    {
        if (value.Equals("---"))
        {
            return 0;
        }
        return int.Parse(value);
    }
    
    public void initPortrait()
    {
        _image.sprite = defaultPortrait.sprite;
    }
    public void SetupImage( string FBID)
    {
        StartCoroutine(getFBPicture(_image, FBID));
    }
    /// <summary>
    /// Downloads the small profile picture for the ID from the Facebook Graph API; on a request
    /// error the default portrait is shown instead.
    /// </summary>
    IEnumerator getFBPicture(Image _image, string fbID)
    {
        string url = "http://graph.facebook.com/" + fbID + "/picture?type=small";
        WWW www = new WWW(url);
        yield return www;

        Sprite sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
        if (www.error == null)
        {
            _image.sprite = sprite;
        }
        else
        {
            _image.sprite = defaultPortrait.sprite;
        }
    }
    /// <summary>
    /// For "JP" this loads UI/Flag/Flag-JP.prefab and copies its Image sprite; a null prefab or a
    /// prefab without an Image leaves the flag unchanged.
    /// </summary>
    public void SetupFlag(string flagName)
    {
        string FlagPrefabFileName = string.Format("UI/Flag/Flag-{0}.prefab", flagName);

        ResourceManager.Instance.LoadAssetAsyc(FlagPrefabFileName,
            prefab =>
            {
                if (prefab == null)
                    return;

                Image img = (prefab as GameObject).GetComponent<Image>();
                if(img == null
                    ){
                    Debug.Log("無法讀取國旗image component = " + FlagPrefabFileName);
                    return;
                }
                _flag.sprite = img.sprite;
            });
    }

    public void setPlaceWithString(string value)
    {
        _place.text = value;
    }
    public void turnOnMineMode()
    {
        _mineArrow.SetActive(true);
        _mineEdge.SetActive(true);
    }

    public void turnOffMineMode()
    { 
        _mineArrow.SetActive(false);
        _mineEdge.SetActive(false);
    }
}
