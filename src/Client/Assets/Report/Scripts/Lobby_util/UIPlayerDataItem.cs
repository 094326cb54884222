/*
 * Shows one player item's name and owned count. Every OnEnable looks up the matching entry in the
 * player's remote item list again, so the labels are refreshed each time the object is shown. The
 * lookup must run before the count, because the count reads propData.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerDataItem : MonoBehaviour 
{
	[Header("Runtime Ref.")]
	public Packet.UserItem		propData;

	[Header("Editor Ref.")]
	public Text					propNameTextComponent;
	public Text					propCountTextComponent;

	[Header("Editor Param.")]
	public string				propID;

	private void Awake()
	{
	}

	private void OnEnable()
	{
		AwakePropRef();
		AwakePropName();
		AwakePropCount();
	}

	private void AwakePropRef ()
	{
		var _PropNumricID = IDConverter.GetNumericID(this.propID);
		// Find returns the first item with the same numeric code, or null when the player owns
		// none.
		propData = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find((x) => x.item_code == _PropNumricID);
	}

	private void AwakePropName()
	{
		try
		{
			// The first letter picks the table: 'D' reads dice data and 'I' reads item info, and
			// any other letter leaves the text unchanged. An empty propID throws here and is
			// caught and logged.
			switch (propID[0])
			{
			case 'D':
				LanguageParser.GetCurrentFont(propNameTextComponent);
				propNameTextComponent.text = LanguageParser.GetDiceData(propID)[0];
				break;

			case 'I':
				LanguageParser.GetCurrentFont(propNameTextComponent);
				propNameTextComponent.text = LanguageParser.GetItemInfo(propID)[0];
				break;
			}
		}
		catch (System.Exception _Exception)
		{
			Debug.Log(DebugTool.GetTimestamp() + "[UIPlayerDataItem]Error: " + _Exception);
		}
	}

	private void AwakePropCount()
	{
		if (propData != null)
			propCountTextComponent.text = "x " + propData.item_amount;
		else
			propCountTextComponent.text = "x 0";
	}

	public void PurchaseProp()
	{
	}
}
