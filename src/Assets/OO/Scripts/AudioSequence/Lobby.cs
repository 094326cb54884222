/*
 * Lobby sound cues as FlowSEList indices. BLASE04 and BLASE16 both use UI_045, so changing one
 * constant leaves the other unchanged.
 */
namespace Assets.OO.Scripts.AudioSequence
{
    /// <summary>
    /// 大廳教學與換頁的音效 (FlowSEList 索引).
    /// </summary>
    public static class Lobby
    {
        public const int BLASE04 = (int)FlowSEList.UI_045;
        public const int BLASE16 = (int)FlowSEList.UI_045;
        public const int BLASE18 = (int)FlowSEList.UI_043;
        public const int MAINPAGE_Automatic_Motion__page_end_one_piece = (int)FlowSEList.UI_017;
    }
}
