// 介面音效的別名, 都指向 FlowSEList.

public partial class AudioManager
{
	public enum FlowSE
	{
		SE_Mail = FlowSEList.UI_017
	}

	public enum FlowSoundID
	{
		/// <summary>
		/// MENU_SWITCH shares 17 with SE_Mail. USER_MENU_READY and BackButton share 24.
		/// GlobalMessageButton and Scroll both use 15.
		/// </summary>
		MENU_SWITCH = FlowSEList.UI_017,
		USER_MENU_READY = FlowSEList.UI_024
	}

	public enum eSE_List
	{
		BackButton = FlowSEList.UI_024,
		GlobalMessageButton = FlowSEList.UI_015
	}

	public static class FlowNumberSE
	{
		public const int Scroll = (int)FlowSEList.UI_015;
	}
}
