/*
 * Keeps the game's 23 data tables as local files and as in-memory dictionaries. On Awake it first
 * copies each bundled text table from Resources into the persistent data folder, unless a file of
 * that name already exists, and then reads every local file back and parses it into a dictionary
 * of JSONObject rows keyed by the first column. Files are stored as UTF-8 Base64 text with the two
 * nibbles of each character swapped, and the same swap undoes it on reading. UpdateFile runs this
 * in reverse, so later launches load the changed data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

/// <summary>
/// Txt 转 Json.
/// </summary>
public class TxtToJsonObject : MonoBehaviour
{

    /// <summary>
    /// 读取的文件名字
    /// </summary>
    private string[] FileName = { "Weapon", "Scene1Monster", "Scene2Monster", "Accessory", "Achievement", "Bank", 
                                "Floor", "Gun", "Player", "PlayerGun", "PlayerSkill","PlayerSkin" ,"PlayerSpawnPosition",
                                "PlayerUpgrade","PlayerWeapon","PowerUp", "RecommCrystal","RecommGun","RecommWeapon",
                                "Skill","Tutorial","PlayerPowerup", "PlayerCrystal"};
    /// <summary>
    /// Column names from the first line of the table parsed most recently. ParseUserProperties
    /// overwrites it for each table, so after Awake it holds the header of PlayerCrystal, the last
    /// file read, and data fields are matched to it by position.
    /// </summary>
    public string[] rowList;

    /// <summary>
    /// 玩家水晶
    /// </summary>
    private Dictionary<string, JSONObject> playerCrystalDictionary = new Dictionary<string, JSONObject>();
    /// <summary>
    /// Each property like this returns the live dictionary that Awake fills and UpdateFile can
    /// write back, so callers edit table data in place. The setter body is empty, so assigning a
    /// new dictionary is silently ignored and the field keeps its instance.
    /// </summary>
    public Dictionary<string, JSONObject> PlayerCrystalDictionary
    {
        get { return playerCrystalDictionary; }
        set { }
    }
    /// <summary>
    /// 武器字典对象
    /// </summary>
    private Dictionary<string, JSONObject> weaponDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> WeaponDictionary
    {
        get { return weaponDictionary; }
        set { }
    }
    /// <summary>
    /// 水晶怪第一个场景怪物字典对象
    /// </summary>
    private Dictionary<string, JSONObject> scene1MonsterDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> Scene1MonsterDictionary
    {
        get { return scene1MonsterDictionary; }
        set { }
    }

    /// <summary>
    /// 水晶怪第二个场景怪物字典对象
    /// </summary>
    private Dictionary<string, JSONObject> scene2MonsterDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> Scene2MonsterDictionary
    {
        get { return scene2MonsterDictionary; }
        set { }
    }
    /// <summary>
    /// 装饰品字典对象
    /// </summary>
    private Dictionary<string, JSONObject> accessoryDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> AccessoryDictionary
    {
        get { return accessoryDictionary; }
        set { }
    }
    /// <summary>
    /// 成就字典对象
    /// </summary>
    private Dictionary<string, JSONObject> achievementDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> AchievementDictionary
    {
        get { return achievementDictionary; }
        set { }
    }
    /// <summary>
    /// 银行字典对象
    /// </summary>
    private Dictionary<string, JSONObject> bankDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> BankDictionary
    {
        get { return bankDictionary; }
        set { }
    }
    /// <summary>
    /// 地板对象
    /// </summary>
    private Dictionary<string, JSONObject> floorDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> FloorDictionary
    {
        get { return floorDictionary; }
        set { }
    }
    /// <summary>
    /// 枪械字典对象
    /// </summary>
    private Dictionary<string, JSONObject> gunDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> GunDictionary
    {
        get { return gunDictionary; }
        set { }
    }
    /// <summary>
    /// 玩家表
    /// </summary>
    private Dictionary<string, JSONObject> playerDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> PlayerDictionary
    {
        get { return playerDictionary; }
        set { }
    }
    /// <summary>
    /// 玩家坦克字典对象
    /// </summary>
    private Dictionary<string, JSONObject> playerGunDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> PlayerGunDictionary
    {
        get { return playerGunDictionary; }
        set { }
    }
    /// <summary>
    /// 玩家道具字典
    /// </summary>
    private Dictionary<string, JSONObject> playerPowerupDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> PlayerPowerupDictionary
    {
        get { return playerPowerupDictionary; }
        set { }
    }
    /// <summary>
    /// 玩家技能字典对象
    /// </summary>
    private Dictionary<string, JSONObject> playerSkillDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> PlayerSkillDictionary
    {
        get { return playerSkillDictionary; }
        set { }
    }
    /// <summary>
    /// 玩家皮肤字典对象
    /// </summary>
    private Dictionary<string, JSONObject> playerSkinDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> PlayerSkinDictionary
    {
        get { return playerSkinDictionary; }
        set { }
    }
    /// <summary>
    /// 玩家出生点位置字典对象
    /// </summary>
    private Dictionary<string, JSONObject> playerSpawnPositionDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> PlayerSpawnPositionDictionary
    {
        get { return playerSpawnPositionDictionary; }
        set { }
    }
    /// <summary>
    /// 玩家升级字典对象
    /// </summary>
    private Dictionary<string, JSONObject> playerUpgradeDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> PlayerUpgradeDictionary
    {
        get { return playerUpgradeDictionary; }
        set { }
    }
    /// <summary>
    /// 玩家武器字典对象
    /// </summary>
    private Dictionary<string, JSONObject> playerWeaponDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> PlayerWeaponDictionary
    {
        get { return playerWeaponDictionary; }
        set { }
    }
    /// <summary>
    /// 道具字典对象
    /// </summary>
    private Dictionary<string, JSONObject> powerUpDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> PowerUpDictionary
    {
        get { return powerUpDictionary; }
        set { }
    }
    /// <summary>
    /// 推荐水晶
    /// </summary>
    private Dictionary<string, JSONObject> recommCrystalDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> RecommCrystalDictionary
    {
        get { return recommCrystalDictionary; }
        set { }
    }
    /// <summary>
    /// 推荐坦克字典对象
    /// </summary>
    private Dictionary<string, JSONObject> recommGunDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> RecommGunDictionary
    {
        get { return recommGunDictionary; }
        set { }
    }
    /// <summary>
    /// 推荐武器字典对象
    /// </summary>
    private Dictionary<string, JSONObject> recommWeaponDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> RecommWeaponDictionary
    {
        get { return recommWeaponDictionary; }
        set { }
    }
    /// <summary>
    /// 技能字典对象
    /// </summary>
    private Dictionary<string, JSONObject> skillDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> SkillDictionary
    {
        get { return skillDictionary; }
        set { }
    }
    /// <summary>
    /// 教程字典对象
    /// </summary>
    private Dictionary<string, JSONObject> tutorialDictionary = new Dictionary<string, JSONObject>();
    public Dictionary<string, JSONObject> TutorialDictionary
    {
        get { return tutorialDictionary; }
        set { }
    }
    /// <summary>
    /// 所有表的字典
    /// </summary>
    public Dictionary<string, JSONObject>[] JsonDics = new Dictionary<string, JSONObject>[23];
    /// <summary>
    /// The bundled tables must be copied out before reading. On a first run ReadFliesToJsonData
    /// would otherwise open files that do not exist yet, and StreamReader throws.
    /// </summary>
    private void Awake()
    {
        CreateFilesFromTextAssetTxt();
        ReadFliesToJsonData();
    }
    private void ReadFliesToJsonData()
    {
        // The slot numbers follow FileName, not the order these lines are written in.
        // PlayerPowerup is FileName[21], so it goes in slot 21, while PlayerSkill is FileName[10].
        JsonDics[0] = weaponDictionary;
        JsonDics[1] = scene1MonsterDictionary;
        JsonDics[2] = scene2MonsterDictionary;
        JsonDics[3] = accessoryDictionary;
        JsonDics[4] = achievementDictionary;
        JsonDics[5] = bankDictionary;
        JsonDics[6] = floorDictionary;
        JsonDics[7] = gunDictionary;
        JsonDics[8] = playerDictionary;
        JsonDics[9] = playerGunDictionary;
        JsonDics[21] = playerPowerupDictionary;
        JsonDics[10] = playerSkillDictionary;
        JsonDics[11] = playerSkinDictionary;
        JsonDics[12] = playerSpawnPositionDictionary;
        JsonDics[13] = playerUpgradeDictionary;
        JsonDics[14] = playerWeaponDictionary;
        JsonDics[15] = powerUpDictionary;
        JsonDics[16] = recommCrystalDictionary;
        JsonDics[17] = recommGunDictionary;
        JsonDics[18] = recommWeaponDictionary;
        JsonDics[19] = skillDictionary;
        JsonDics[20] = tutorialDictionary;
        JsonDics[22] = playerCrystalDictionary;
        string path = Application.persistentDataPath;
        // Each file is read whole and parsed into JsonDics[i]. ParseUserProperties clears that
        // dictionary first, so its rows are replaced rather than appended.
        for (int i = 0; i < FileName.Length; i++)
        {
            string FilePath = path + "/" + FileName[i];
            string fileContent;//解析txt表的string
            StreamReader sr = new StreamReader(FilePath);
            fileContent = sr.ReadToEnd();
            ParseUserProperties(fileContent, JsonDics[i]);
            sr.Close();
        }
    }
    /// <summary>
    /// 更新文件。
    /// </summary>
    public void UpdateFile(string filename, Dictionary<string, JSONObject> dic)
    {
        // filename is the bare table name, the same as in FileName. It picks both the file to
        // overwrite and the header line in JSonDataToString. A name outside that switch gets no
        // header, so the next parse would take the first data row as the column names.
        string path = Application.persistentDataPath + "/" + filename;

        string json = JSonDataToString(dic, filename);
        // The encoding steps match what ParseUserProperties undoes in reverse: Base64 of the UTF-8
        // text, then the nibble swap.
        string base64 = StringToBase64String(json);
        //创建文件流
        StreamWriter writer = new StreamWriter(path);
        // StreamWriter(path) truncates any existing file and writes UTF-8, which StreamReader
        // reads by default. Swapped characters above 0x7F therefore survive the round trip.
        writer.Write(CodeString(base64));
        writer.Close();
    }
    /// <summary>
    /// 创建给定的表格到本地
    /// </summary>
    private void CreateFilesFromTextAssetTxt()
    {
        // The slot order here differs from FileName (PlayerPowerup is slot 10 here and 21 there).
        // This does not matter, because each file is written under its asset's own name, not by
        // index.
        TextAsset[] files = new TextAsset[23];
        // Resources.Load returns null if an asset is missing from Resources/TXTData, and
        // files[i].text in the loop below would then throw.
        TextAsset WeaponFile = (TextAsset)Resources.Load("TXTData/Weapon", typeof(TextAsset));
        files[0] = WeaponFile;
        
        TextAsset Scene1MonsterFile = (TextAsset)Resources.Load("TXTData/Scene1Monster", typeof(TextAsset));
        files[1] = Scene1MonsterFile;

        TextAsset Scene2MonsterFile = (TextAsset)Resources.Load("TXTData/Scene2Monster", typeof(TextAsset));
        files[2] = Scene2MonsterFile;
        
        TextAsset AccessoryFile = (TextAsset)Resources.Load("TXTData/Accessory", typeof(TextAsset));
        files[3] = AccessoryFile;
        
        TextAsset AchievementFile = (TextAsset)Resources.Load("TXTData/Achievement", typeof(TextAsset));
        files[4] = AchievementFile;
        
        TextAsset BankFile = (TextAsset)Resources.Load("TXTData/Bank", typeof(TextAsset));
        files[5] = BankFile;
        
        TextAsset FloorFile = (TextAsset)Resources.Load("TXTData/Floor", typeof(TextAsset));
        files[6] = FloorFile;
        
        TextAsset GunFile = (TextAsset)Resources.Load("TXTData/Gun", typeof(TextAsset));
        files[7] = GunFile;

        TextAsset PlayerFile = (TextAsset)Resources.Load("TXTData/Player", typeof(TextAsset));
        files[8] = PlayerFile;
        
        TextAsset PlayerGunFile = (TextAsset)Resources.Load("TXTData/PlayerGun", typeof(TextAsset));
        files[9] = PlayerGunFile;
        
        TextAsset PlayerPowerupFile = (TextAsset)Resources.Load("TXTData/PlayerPowerup", typeof(TextAsset));
        files[10] = PlayerPowerupFile;
        
        TextAsset PlayerSkillFile = (TextAsset)Resources.Load("TXTData/PlayerSkill", typeof(TextAsset));
        files[11] = PlayerSkillFile;
        
        TextAsset PlayerSkinFile = (TextAsset)Resources.Load("TXTData/PlayerSkin", typeof(TextAsset));
        files[12] = PlayerSkinFile;
        
        TextAsset PlayerSpawnPositionFile = (TextAsset)Resources.Load("TXTData/PlayerSpawnPosition", typeof(TextAsset));
        files[13] = PlayerSpawnPositionFile;
        
        TextAsset PlayerUpgradeFile = (TextAsset)Resources.Load("TXTData/PlayerUpgrade", typeof(TextAsset));
        files[14] = PlayerUpgradeFile;
        
        TextAsset PlayerWeaponFile = (TextAsset)Resources.Load("TXTData/PlayerWeapon", typeof(TextAsset));
        files[15] = PlayerWeaponFile;
        
        TextAsset PowerUpFile = (TextAsset)Resources.Load("TXTData/PowerUp", typeof(TextAsset));
        files[16] = PowerUpFile;
        
        TextAsset RecommCrystalFile = (TextAsset)Resources.Load("TXTData/RecommCrystal", typeof(TextAsset));
        files[17] = RecommCrystalFile;
        
        TextAsset RecommGunFile = (TextAsset)Resources.Load("TXTData/RecommGun", typeof(TextAsset));
        files[18] = RecommGunFile;
        
        TextAsset RecommWeaponFile = (TextAsset)Resources.Load("TXTData/RecommWeapon", typeof(TextAsset));
        files[19] = RecommWeaponFile;
        
        TextAsset SkillFile = (TextAsset)Resources.Load("TXTData/Skill", typeof(TextAsset));
        files[20] = SkillFile;

        TextAsset TutorialFile = (TextAsset)Resources.Load("TXTData/Tutorial", typeof(TextAsset));
        files[21] = TutorialFile;

        TextAsset PlayerCrystalFile = (TextAsset)Resources.Load("TXTData/PlayerCrystal", typeof(TextAsset));
        files[22] = PlayerCrystalFile;

        string path = Application.persistentDataPath;

        for (int i = 0; i < 23; i++)
        {
            // The asset text is encoded exactly as UpdateFile writes it: UTF-8 bytes to Base64,
            // then CodeString.
            string base64 = StringToBase64String(files[i].text);
            StreamWriter writer;
            // files[i].name is the asset name without extension. For example, TXTData/Gun becomes
            // persistentDataPath/Gun, the same path ReadFliesToJsonData builds from FileName.
            FileInfo u = new FileInfo(path + "/" + files[i].name);
            // A file that already exists is left untouched. Changes saved by UpdateFile therefore
            // persist across launches, but edits to a bundled table never reach a device that
            // already has its copy.
            if (!u.Exists)
            {
                writer = u.CreateText();
                writer.Write(CodeString(base64));
                writer.Close();
                writer.Dispose();
            }
            else
            {
                continue;
            }
        }
    }

    /// <summary>
    /// 解析文档中的内容并存入字典
    /// </summary>
    private void ParseUserProperties(string props, Dictionary<string, JSONObject> result)
    {
        // Clearing first means the table holds only the rows in this file.
        result.Clear();
        // Decoding runs in the reverse order of writing: swap the nibbles back, then turn the
        // Base64 into UTF-8 text. Content that is not valid Base64 after the swap makes
        // FromBase64String throw FormatException.
        string decoded = DecodeString(props);
        decoded = Base64StringToString(decoded);
        // Splitting on both CR and LF and dropping empty entries accepts \r\n, \n or \r line
        // endings and skips blank lines.
        string[] rowArray = decoded.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);//将表格以行分开
        for (int i = 0; i < rowArray.Length; i++)
        {
            JSONObject tempJosn = new JSONObject();
            string row = rowArray[i];
            string[] rowData = row.Split('*');//把一行以*分开
            // The first row must be the header. Every later row is read against it by column
            // position.
            if (i == 0)//第一行是参数
            {
                rowList = new string[rowData.Length];
                for (int j = 0; j < rowData.Length; j++)
                {
                    rowList[j] = rowData[j];
                }
            }
            else
            {
                // Field k is named by header column k. A row with more fields than the header
                // throws IndexOutOfRangeException, while a shorter row gives an object without the
                // trailing columns.
                for (int k = 0; k < rowData.Length; k++)
                {
                    string temp = rowList[k];
                    // Only the listed column names are stored as strings. Every other column goes
                    // through int.Parse, which throws FormatException on a blank, decimal or text
                    // value.
                    if (temp == "Name" ||
                        temp == "PositionX" ||
                        temp == "PositionY" ||
                        temp == "Code" ||
                        temp == "PositionZ" ||
                        temp == "MapPositionX" ||
                        temp == "MapPositionY" ||
                        temp == "MapPositionZ" ||
                        temp == "Map" ||
                        temp == "CoinDropPL" ||
                        temp == "DesRow1" ||
                        temp == "DesRow2" ||
                        temp == "NickName" ||
                        temp == "Description" ||
                        temp == "Target" ||
                        temp == "USD" 
                        )
                    {
                        tempJosn.AddField(rowList[k], rowData[k]);//这些属性是string类型  其他都是int类型
                    }
                    else
                    {
                        tempJosn.AddField(rowList[k], int.Parse(rowData[k]));
                    }
                }
                result.Add(rowData[0], tempJosn);
            }
        }
    }
    /// <summary>
    /// 将比特流转换成Base64流字符串
    /// </summary>
    private string StringToBase64String(string value)
    {
        // UTF-8 keeps any non-ASCII table text intact, and Base64 turns it into plain ASCII before
        // CodeString sees it.
        byte[] bts = System.Text.Encoding.UTF8.GetBytes(value);
        return Convert.ToBase64String(bts);
    }
    /// <summary>
    /// Base64流字符串转换成比特流
    /// </summary>
    private string Base64StringToString(string value)
    {
        // This is the inverse of StringToBase64String and is applied after the nibble swap has
        // been undone.
        byte[] bty = Convert.FromBase64String(value);
        return System.Text.Encoding.UTF8.GetString(bty);
    }

    /// <summary>
    /// 转码
    /// </summary>
    private string CodeString(string value)
    {
        // Swaps the high and low four bits of each character's low byte. For example, 'A' (0x41)
        // becomes 0x14 and 'z' (0x7A) becomes 0xA7. The higher byte is dropped, but every caller
        // passes Base64 text or its swapped form, both within 0x00 to 0xFF.
        byte code1 = 0xF0;//11110000
        byte code2 = 0x0F;//00001111
        char[] cs = value.ToCharArray();
        for (int i = 0; i < cs.Length; i++)
        {
            byte temp = (byte)(cs[i] & code1);
            byte temp2 = (byte)(cs[i] & code2);
            // Masking after each shift keeps exactly four bits from each half, so applying the
            // swap twice returns the original character.
            cs[i] = (char)((temp >> 4) & code2 | (temp2 << 4) & code1);
        }
        return new string(cs);
    }
    /// <summary>
    /// 解码
    /// </summary>
    private string DecodeString(string value)
    {
        // The nibble swap is its own inverse, so decoding is the same operation as encoding.
        return CodeString(value);
    }
    /// <summary>
    /// Rebuilds a table's text in the layout ParseUserProperties expects: a '*'-separated header
    /// line chosen by Name, then one line per row.
    /// </summary>
    private string JSonDataToString(Dictionary<string, JSONObject> dic, string Name)
    {
        string doc = null;
        // Values below are written by position with no names. Each header must therefore list the
        // columns in the same order the rows store them, which is the column order of the bundled
        // file.
        switch (Name)
        {
            case "Accessory":
                doc = "REALID*ID*Name*Description*Value1*Value2*Value3*UnlockLevel*CoinPrice*StonePrice*DesRow1*DesRow2*AccessoryType*Sort\r\n";
                break;
            case "Achievement":
                doc = "REALID*ID*Name*Target*Points*IsGotIt*NowCount*TargetCount*Reported\r\n";
                break;
            case "Bank":
                doc = "REALID*ID*Name*Price*Code*PriceType*Description*CNY*USD\r\n";
                break;
            case "Floor":
                doc = "REALID*ID*Unlock*GateID\r\n";
                break;
            case "Gun":
                doc = "REALID*ID*Name*GunType*Level*CoinPrice*StonePrice*BaseDamage*UnlockLevel*Sort*ShootSpeed\r\n";
                break;
            case "Player":
                doc = "REALID*ID*NickName*Exp*Level*Coin*Stone*EquippedWeapon*EquippedSkin*EquippedGun*HealthBarNum*EnergyBarNum*PowerBarNum*AddHealthValue*AddEnergyValue*AddPowerValue*Music*Sound*KillCount\r\n";
                break;
            case "PlayerCrystal":
                doc = "REALID*CrystalID*PlayerID*Equipped\r\n";
                break;
            case "PlayerGun":
                doc = "REALID*GunID*PlayerID*GunLevel\r\n";
                break;
            case "PlayerPowerup":
                doc = "REALID*PowerupID*PlayerID*Num*Count\r\n";
                break;
            case "PlayerSkill":
                doc = "REALID*SkillID*PlayerID*SkillLevel*SkillPartCount\r\n";
                break;
            case "PlayerSkin":
                doc = "REALID*SkinID*PlayerID\r\n";
                break;
            case "PlayerSpawnPosition":
                doc = "REALID*Scene*Gate*PositionX*PositionY*PositionZ*Map*MapPositionX*MapPositionY*MapPositionZ\r\n";
                break;
            case "PlayerUpgrade":
                doc = "REALID*ID*BloodValue*EnergyValue*PowerValue*MoveSpeed*UpgradeExp\r\n";
                break;
            case "PlayerWeapon":
                doc = "REALID*WeaponID*PlayerID*WeaponLevel\r\n";
                break;
            case "PowerUp":
                doc = "REALID*ID*Name*Value*BuyLimit*UnlockLevel*CoinPrice*StonePrice*DesRow1*DesRow2*PowerupType\r\n";
                break;
            case "RecommCrystal":
                doc = "REALID*Gate*CrystalID\r\n";
                break;
            case "RecommGun":
                doc = "REALID*Gate*GunID\r\n";
                break;
            case "RecommWeapon":
                doc = "REALID*Gate*WeaponID\r\n";
                break;
            case "Scene1Monster":
                doc = "REALID*PositionX*PositionY*PositionZ*Wave*Gate*Name*BloodValue*PowerValue*ExpValue*CoinDropPL*CoinDropNum1*CoinDropNum2*EnemyType*SkillType*AttackType*WeaponType*OthersID\r\n";
                break;
            case "Scene2Monster":
                doc = "REALID*PositionX*PositionY*PositionZ*Wave*Gate*Name*BloodValue*PowerValue*ExpValue*CoinDropPL*CoinDropNum1*CoinDropNum2*EnemyType*SkillType*AttackType*WeaponType*OthersID\r\n";
                break;
            case "Skill":
                doc = "REALID*ID*Name*Level*SkillCost*CD*SkillDamage*SkillDamageAdd*DuringTime*CoinPrice*StonePrice*WeaponType*PartID\r\n";
                break;
            case "Tutorial":
                doc = "REALID*Name*IsFirst\r\n";
                break;
            case "Weapon":
                doc = "REALID*ID*Name*Level*WeaponType*BaseDamage*CoinPrice*StonePrice*UnlockLevel*Sort\r\n";
                break;
            // An unknown Name leaves doc null. String concatenation treats null as empty, so the
            // result contains the rows only.
            default:
                break;
        }
        // Rows are looked up by keys "1" through dic.Count, so the keys must be consecutive
        // integers starting at 1. With keys 1, 2 and 4, Count is 3 and the lookup of "3" throws
        // KeyNotFoundException. Rows come out in key order, not insertion order.
        for (int i = 1; i <= dic.Count; i++)
        {
            JSONObject tempJson = dic[i.ToString()];
            // Each field is written by its position in the JSONObject's list, in the order
            // AddField added them. The last field ends the line with CRLF instead of '*'.
            for (int j = 0; j < tempJson.list.Count; j++)
            {
                if (j == tempJson.list.Count - 1)
                {
                    doc += tempJson[j].ToString() + "\r\n";
                }
                else
                {
                    doc += tempJson[j].ToString() + "*";
                }

            }
        }
        return doc;
    }
}
