/*
 * Shows one owned hero record as a costume entry. Initial stores the record, shows the selected
 * mark when its role code equals the local current team's captain, then sets the label from that
 * character's language file.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Packet;

public class UICostumeButton : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public UserRole heroData;

    [Header("Editor Ref.")]
    public RectTransform rectTransform;
    public Button buttonComponent;
    public Text titleTextComponent;

    public GameObject selectedMarkObject;

    public void Initial(UserRole _heroData)
    {
        heroData = _heroData;

        InitialSelectedMark();
        InitialTitle();
    }

    void InitialSelectedMark()
    {
        selectedMarkObject.SetActive(MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.captain == heroData.role_code);
    }

    void InitialTitle()
    {
        try
        {
            string path = "/Character/";

            string Id = IDConverter.GetStringID(heroData.role_code);

            Dictionary<string, string> characterDic = LanguageParser.LoadLangXML(path + Id);

            // If loading or the lookup throws, for example when the key is absent, the exception
            // is swallowed and the label keeps its previous text.
            titleTextComponent.text = characterDic["CostumeName"];
        }
        catch (Exception)
        {

        }
    }

    public void Select()
    {
    }
}
