/*
 * Converts IDs between an integer form, whose value divided by 100000 gives a category code, and a
 * string form that starts with a category letter or, for stages, with digits. GetStringID
 * dispatches on that quotient and GetNumericID on the first character, each handing off to a
 * private per-category formatter or parser. Hero, monster, dice, item, orb, crop and stage IDs
 * round-trip. Gold and emerald strings collapse to a fixed number, and other, product and box
 * strings map back to 0.
 */
using System;
using UnityEngine;

public class IDConverter
{
    /// <summary>
    /// 將數字轉為字串ID (解析資料庫中數字ID時使用)
    /// </summary>
    public static string GetStringID(int _NumericID)
    {
        // Integer division picks the category, so 100111 gives 1 (hero) and 1102016 gives 11
        // (stage); codes with no case, such as 0 for values under 100000, fall to the empty-string
        // default.
        switch(_NumericID / 100000)
        {
            case  1:    //GetHeroStringID
                        return GetHeroStringID(_NumericID);

            case  2:    //GetMonsterStringID
			    	  	return GetMonsterStringID(_NumericID);          
            
            case  3:    //GetDiceStringID
                        return GetDiceStringID(_NumericID);
            	                        
            case  4:    //GetItemStringID
                        return GetItemStringID(_NumericID);

            case  5:    //GetOrbStringID
                        return GetOrbStringID(_NumericID);
            
            case  6:    //GetGoldStringID
                        return GetGoldStringID(_NumericID);

            case  7:    //GetEmeraldStringID
                        return GetEmeraldStringID(_NumericID);

            case  8:    //GetCropStringID
                        return GetCropStringID(_NumericID);

            case  11:    //GetStageStringID
                        return GetStageStringID(_NumericID);

            case 13: return GetOtherStringID(_NumericID);

            case 14: return GetProductStringID(_NumericID);

            case 16: return GetBoxStringID(_NumericID);
            default: return "";
        }
    }

    /// <summary>
    /// 將字串ID轉為數字 (儲存時使用，DropOffTime資料讀檔時使用)
    /// </summary>
    public static int GetNumericID(string _StringID)
    {
        // Null or empty input maps to 0, the same value returned for unknown prefixes and for 'P'
        // and 'T'.
        if (String.IsNullOrEmpty(_StringID))
            return 0;

        // Only the first character is inspected here; each parser then reads fixed offsets and
        // relies on int.Parse, which throws on non-digit text.
        switch (_StringID[0])
        {
            case 'H':   
                        return GetHeroNumericID(_StringID);
                        
            case 'M':   
                        return GetMonsterNumericID(_StringID);
            
            case 'D':   
                        return GetDiceNumericID(_StringID);

            case 'I':   
                        return GetItemNumericID(_StringID);

            case 'O':   
                        return GetOrbNumericID(_StringID);

            // Gold and emerald ignore everything after the letter, so "G00050" and "G00001" both
            // give 600000.
            case 'G':   
                        return 600000;

            case 'E':   
                        return 700000;

            case 'C':   
                        return GetCropNumericID(_StringID);

            case 'P':
                        return 0;

            case 'T':
                        return 0;

            case 'S':   
                        return GetStageNumericID(_StringID);

            // Stage strings begin with the two-digit main stage, so a leading '0' or '1' routes
            // main stages 00 to 19 to the stage parser.
            case '0':
                        return GetStageNumericID(_StringID);

            case '1':
                        return GetStageNumericID(_StringID);

            default: return 0;
        }
    }

    //==================================================================

    static private string GetOtherStringID(int _OtherNumricID)
    {
        // Subtracting 1300000 leaves the offset within category 13, padded to five digits: 1300005
        // becomes "X00005".
        string OtherStringID = "X" + (_OtherNumricID - 1300000).ToString("00000");
        return OtherStringID;
    }

    static private string GetProductStringID(int _ProductNumricID)
    {
        // Only the last three digits are kept: 1400123 becomes "Product123".
        string ProductStringID = "Product" + (_ProductNumricID % 1000).ToString("000");
        return ProductStringID;
    }

    static private string GetBoxStringID(int _BoxNumricID)
    {
        // Same three-digit scheme as products: 1600007 becomes "Box007".
        string ProductStringID = "Box" + (_BoxNumricID % 1000).ToString("000");
        return ProductStringID;
    }

    /// <summary>
    /// 將英雄的字串ID轉為數字ID
    /// </summary>
    static private int GetHeroNumericID(string _HeroStringID)
    {
        // Expects the layout written by GetHeroStringID. Index 2-4 hold the last three evolve
        // digits and 7-8 the level, so "H00011011" gives 100000 + 1*100 + 11 = 100111. The "10" at
        // index 5-6 is skipped.
        string EvolveString = _HeroStringID.Substring(2, 3);
        string LevelString = _HeroStringID.Substring(7, 2);
        int NumricID = 100000 + int.Parse(EvolveString) * 100 + int.Parse(LevelString);
        return NumricID;
    }

    /// <summary>
    /// 將英雄的數字ID轉為字串ID
    /// </summary>
    static private string GetHeroStringID(int _HeroNumricID)
    {
        //100000 + 1 * 100 + 11
        string HeroStringID = "H" + (_HeroNumricID / 100 - 1000).ToString("0000") + "10" + (_HeroNumricID % 100).ToString("00");
        // The result is nine characters: 'H', four evolve digits (value / 100 - 1000), a fixed
        // "10", and the two-digit level (value % 100).
        return HeroStringID;
    }

    /// <summary>
    /// 將怪物的字串ID轉為數字ID
    /// </summary>
    static private int GetMonsterNumericID(string _MonsterStringID)
    {
        string EvolveString = _MonsterStringID.Substring(1, 4);
        // The four digits at index 1-4 are the value divided by ten, and the digit at index 8 is
        // the units. So "M00121003" gives 200000 + 12*10 + 3 = 200123; characters 5-7 are not
        // read.
        int NumricID = 200000 + int.Parse(EvolveString) * 10 + int.Parse("0" + _MonsterStringID[8]);
        return NumricID;
    }

    /// <summary>
    /// 將怪物的數字ID轉為字串ID
    /// </summary>
	static private string GetMonsterStringID(int _MonsterNumericID)
    {
		//M0001 1 00 1
        string MonsterStringID = "M" + _MonsterNumericID.ToString().Substring(1, 4) + "1" + "00" + _MonsterNumericID.ToString()[5];
        // The digits come from the decimal text of the value, so 200123 yields "M" + "0012" +
        // "100" + "3"; the fixed "100" is what the parser skips.
        return MonsterStringID;
    }

    /// <summary>
    /// 將骰子的字串ID轉為數字ID
    /// </summary>
    static private int GetDiceNumericID(string _DiceStringID)
    {
        // Exactly five digits after 'D' are taken, so the string needs at least six characters;
        // "D00123" gives 300123.
        _DiceStringID = _DiceStringID.Substring(1, 5);
        int NumricID = 300000 + int.Parse(_DiceStringID);
        return NumricID;
    }

    /// <summary>
    /// 將骰子的數字ID轉為字串ID
    /// </summary>
    static private string GetDiceStringID(int _DiceNumericID)
    {
        // Dropping the leading category digit of the six-digit value leaves the five-digit suffix,
        // so 300123 becomes "D00123". The item, orb, crop, gold and emerald formatters work the
        // same way.
        string DiceStringID = "D" + _DiceNumericID.ToString().Substring(1);
        return DiceStringID;
    }

    /// <summary>
    /// 將道具的字串ID轉為數字ID
    /// </summary>
    static private int GetItemNumericID(string _ItemStringID)
    {
        if (String.IsNullOrEmpty(_ItemStringID))
            return 0;

        // Everything after 'I' is parsed, so "I00025" gives 400025 and GetItemStringID turns it
        // back into "I00025".
        _ItemStringID = _ItemStringID.Substring(1);
        int NumricID = 400000 + int.Parse(_ItemStringID);
        return NumricID;
    }

    /// <summary>
    /// 將道具的數字ID轉為字串ID
    /// </summary>
    static private string GetItemStringID(int _ItemNumericID)
    {
        if (_ItemNumericID == 0)
            return "";

        string ItemStringID = "I" + _ItemNumericID.ToString().Substring(1);
        return ItemStringID;
    }

    /// <summary>
    /// 將元素的字串ID轉為數字ID
    /// </summary>
    static private int GetOrbNumericID(string _OrbStringID)
    {
        _OrbStringID = _OrbStringID.Substring(1);
        int NumricID = 500000 + int.Parse(_OrbStringID);
        return NumricID;
    }

    /// <summary>
    /// 將元素的數字ID轉為字串ID
    /// </summary>
    static private string GetOrbStringID(int _OrbNumericID)
    {
        string OrbStringID = "O" + _OrbNumericID.ToString().Substring(1);
        return OrbStringID;
    }

    /// <summary>
    /// 將作物的字串ID轉為數字ID
    /// </summary>
    static private int GetCropNumericID(string _CropStringID)
    {
        _CropStringID = _CropStringID.Substring(1);
        int NumricID = 800000 + int.Parse(_CropStringID);
        return NumricID;
    }

    /// <summary>
    /// 將作物的數字ID轉為字串ID
    /// </summary>
    static private string GetCropStringID(int _CropNumericID)
    {
        string CropStringID = "C" + _CropNumericID.ToString().Substring(1);
        return CropStringID;
    }

    /// <summary>
    /// 將金幣的數字ID轉為字串ID
    /// </summary>
    static private string GetGoldStringID(int _GoldNumericID)
    {
        // The suffix is written here, but GetNumericID maps any 'G' string to 600000 without
        // reading it.
        string GoldStringID = "G" + _GoldNumericID.ToString().Substring(1);
        return GoldStringID;
    }

    /// <summary>
    /// 將翡翠的數字ID轉為字串ID
    /// </summary>
    static private string GetEmeraldStringID(int _EmeraldNumericID)
    {
        string EmeraldStringID = "E" + _EmeraldNumericID.ToString().Substring(1);
        return EmeraldStringID;
    }

    /// <summary>
    /// 將戰役的字串ID轉為數字ID
    /// </summary>
    static private int GetStageNumericID(string _StageStringID) //02161
    {
        // Only the first four characters are read. "0216" gives main 2 and sub 16, so 1100000 +
        // 2*1000 + 16 = 1102016; anything after index 3 is ignored.
        int mainStage = int.Parse(_StageStringID.Substring(0, 2));
        int subStage = int.Parse(_StageStringID.Substring(2, 2));
        int NumricID = 1100000 + mainStage * 1000 + subStage;
        return NumricID;
    }

    /// <summary>
    /// 將戰役的數字ID轉為字串ID
    /// </summary>
    static private string GetStageStringID(int _StageNumericID)
    {
        string StageStringID = _StageNumericID.ToString();
        // Index 2-3 of the seven-digit text hold the main stage and index 5-6 the last two
        // sub-stage digits, skipping index 4. So 1102016 gives "0216", which GetStageNumericID
        // turns back into 1102016.
        return StageStringID.Substring(2, 2) + StageStringID.Substring(5, 2);
    }
}
