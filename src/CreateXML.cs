/*
 * Loads localized word lists and game data tables from XML text assets under Resources and stores
 * them in the shared Singleton<GlobalData> and Singleton<DataManager> objects, spreading the work
 * over several frames. Start launches the LoadXMLDatas coroutine, which first reads one word file
 * per GlobalData.WORDNAME value and then walks the serialized XMLData array in order. For each
 * table it loads a "<name>DB" file, calls SetNewData to allocate or reset the destination
 * container, and passes each record node to the matching Get...Data parser with the record's
 * zero-based position. A DataManager.loadCheck flag per table is set once that table finishes, and
 * later passes consult it to skip the table, except where a case ignores the flag. After the last
 * table it tells the IntroManager to continue and sets xmlLoad.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MonoBehaviour that drives the whole startup load; it keeps no parsed data itself and writes
/// everything into the singletons.
/// </summary>
public class CreateXML : MonoBehaviour
{
    /// <summary>
    /// Tables to load and the order to load them in, set in the inspector; each value's enum name
    /// builds both the file name ("&lt;name&gt;DB") and the XPath that selects its records, so the
    /// asset and its elements must use exactly that spelling.
    /// </summary>
    [SerializeField]
    XMLDATANUMBER[] XMLData;

    int[] dataCount;


    /// <summary>
    /// File-name prefix from GlobalData.GetLanguegeFile, applied only to the EventData table so
    /// that event text comes from a per-language file.
    /// </summary>
    string currentLanguege;

    /// <summary>
    /// Set to true only at the very end of LoadXMLDatas, after IntroManager.StartNext has been
    /// called.
    /// </summary>
    private bool xmlLoad = false;

    /// <summary>
    /// Serialized so it shows in the inspector; LoadXMLDatas adds Time.deltaTime to it once for
    /// every record it parses.
    /// </summary>
    [SerializeField]
    float delay = 0f;

    /// <summary>
    /// Awake runs before Start, so the culture is switched before the coroutine parses anything.
    /// </summary>
    private void Awake()
    {
        // Sets the current thread's culture to invariant, so that number parsing and formatting
        // that does not pass an explicit culture still treats '.' as the decimal separator,
        // whatever the device locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }
    // Use this for initialization
    void Start()
    {
        // StartCoroutine runs LoadXMLDatas synchronously up to its first yield, so the first word
        // file is already read when this returns; everything after that continues on later frames.
        StartCoroutine(LoadXMLDatas());
        // Called before the data tables, including the Sound table, have been parsed, because the
        // coroutine has only reached its first yield at this point.
        SingletonObj<SoundSystem>.instence.CopySound();
    }


    /// <summary>
    /// Coroutine that does the whole load in two phases, localized word lists first and then the
    /// XMLData tables, yielding regularly so the game keeps rendering. Any missing asset, element
    /// or malformed value throws and ends the coroutine, so IntroManager.StartNext is then never
    /// reached.
    /// </summary>
    IEnumerator LoadXMLDatas()
    {
        // Walks the WORDNAME enum from 0 up to, but not including, END; this relies on the values
        // in that range being contiguous.
        int wordNum = 0;

        while (wordNum < (int)GlobalData.WORDNAME.END)
        {
            GlobalData.WORDNAME wordName = (GlobalData.WORDNAME)wordNum;
            // Clears the target list first so that a second pass does not append a duplicate copy
            // of every word.
            Singleton<GlobalData>.instence.GetWords(wordNum).Clear();

            // Path is "Data/XML/" plus the enum member's name; if no TextAsset exists there, the
            // 'as' cast gives null and reading .text throws.
            StringReader sr = new StringReader((Resources.Load("Data/XML/" + wordName.ToString(), typeof(TextAsset)) as TextAsset).text);

            XmlNodeList nodeList = null;

            XmlDocument xmlDoc = new XmlDocument();

            xmlDoc.LoadXml(sr.ReadToEnd());
            // Collects every element named "entry" anywhere in the document, in document order,
            // and that order becomes the index order in the word list.
            nodeList = xmlDoc.GetElementsByTagName("entry");

            // Defaults to the "en" column, so a language type that the switch below does not list
            // falls back to English text.
            string wordLanguage = "en";

            // Maps the current language setting to the child element name that holds each entry's
            // text in that language.
            switch (Singleton<GlobalData>.instence.ltype)
            {
                case GlobalData.LANGUAGETYPE.lng_en:

                    wordLanguage = "en";

                    break;

                case GlobalData.LANGUAGETYPE.lng_kr:

                    wordLanguage = "ko";

                    break;

                case GlobalData.LANGUAGETYPE.lng_jp:

                    wordLanguage = "jp";

                    break;

                case GlobalData.LANGUAGETYPE.lng_cn:

                    wordLanguage = "cn";

                    break;

                case GlobalData.LANGUAGETYPE.lng_tc:

                    wordLanguage = "tc";

                    break;

                default:

                    break;
            }

            // Appends one string per entry; an entry with no child for the chosen language makes
            // SelectSingleNode return null and the InnerText access throws.
            foreach (XmlNode node in nodeList)
            {

                // Turns the two-character sequence backslash-n stored in the XML into a real line
                // break, so "A\nB" written literally in the file becomes two lines.
                Singleton<GlobalData>.instence.GetWords(wordNum).Add(node.SelectSingleNode(wordLanguage).InnerText.Replace("\\n", "\n"));
            }







            wordNum++;

            // Yields once per word file, so the word lists take one frame each.
            yield return null;
        }


        dataCount = new int[XMLData.Length];

        // Read once before the table loop, so a language change during loading does not affect the
        // EventData file already chosen.
        currentLanguege = Singleton<GlobalData>.instence.GetLanguegeFile();



        for (int i = 0; i < XMLData.Length; i++)
        {
            // For example Enemy becomes "EnemyDB"; EventData additionally gets the language prefix
            // in front, giving "<prefix>EventDataDB".
            string fileName = XMLData[i].ToString() + "DB";

            if(XMLData[i] == XMLDATANUMBER.EventData)
            {
                fileName = currentLanguege + fileName;
            }

            // Game tables live one folder deeper, under "Data/XML/GameData/"; a missing asset
            // throws here just as with the word files.
            StringReader sr = new StringReader((Resources.Load("Data/XML/GameData/" + fileName, typeof(TextAsset)) as TextAsset).text);

            XmlNodeList nodeList = null;

            XmlDocument xmlDoc = new XmlDocument();

            xmlDoc.LoadXml(sr.ReadToEnd());
            // Selects only the record elements directly under the root, e.g. "EnemyDB/Enemy" for
            // the Enemy table; elements with other names or at other depths are ignored.
            nodeList = xmlDoc.SelectNodes(XMLData[i].ToString() + "DB/" + XMLData[i].ToString());

            // Must run before any record is parsed, because the array-backed tables are sized here
            // from the record count and the parsers write into those slots by position.
            SetNewData(nodeList.Count, i);

            // Zero-based position of the current record among the selected nodes, passed to every
            // parser as its index argument.
            int nodeNum = 0;


            foreach (XmlNode node in nodeList)
            {
                delay += Time.deltaTime;

                // Every case except EventData and ETC parses only while the table's loadCheck flag
                // is still false; the break inside the else branch simply leaves the case without
                // parsing.
                switch (XMLData[i])
                {
                    case XMLDATANUMBER.Player:

                        if (!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.Player])
                        {
                            GetPlayerData(node, nodeNum);
                        }
                        else
                        {
                            break;
                        }

                        break;

                    case XMLDATANUMBER.Skille:

                        if (!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.Skille])
                        {
                            GetSkilleData(node, nodeNum);
                        }
                        else
                        {
                            break;
                        }

                        break;

                    case XMLDATANUMBER.Enemy:

                        if (!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.Enemy])
                        {
                            GetEnemyData(node, nodeNum);
                        }
                        else
                        {
                            break;
                        }

                        break;

                    case XMLDATANUMBER.World:

                        if (!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.World])
                        {
                            GetWorldData(node, nodeNum);
                        }
                        else
                        {
                            break;
                        }

                        break;

                    case XMLDATANUMBER.ComposeItem:

                        if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.ComposeItem])
                        {
                            GetComposeItemData(node, nodeNum);
                        }
                        else
                        {
                            break;
                        }

                        break;

                    case XMLDATANUMBER.Item:

                        if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.Item])
                        {
                            GetItemData(node, nodeNum);
                        }
                        else
                        {
                            break;
                        }

                        break;

                    case XMLDATANUMBER.ItemPrice:

                        if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.ItemPrice])
                        {
                            GetItemPriceData(node, nodeNum);
                        }
                        else
                        {
                            break;
                        }

                        break;

                    case XMLDATANUMBER.QuestData:

                        if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.QuestData])
                        {
                            GetQuestData(node, nodeNum);
                        }
                        else
                        {
                            break;
                        }
                        break;

                    case XMLDATANUMBER.QuestWarData:

                        if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.QuestWarData])
                        {
                            GetQuestWarData(node, nodeNum);
                        }
                        else
                        {
                            break;
                        }
            
                        break;

                    // EventData records are parsed even when loadCheck is already set, and they
                    // write into the eventInfos array that SetNewData only reallocates while the
                    // flag is clear.
                    case XMLDATANUMBER.EventData:

                    
                        GetEventData(node, nodeNum);
                        

                        break;

                    case XMLDATANUMBER.Training:

                        if (!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.Training])
                        {
                            GetTrainingData(node, nodeNum);
                        }
                        else
                        {
                            break;
                        }

                        break;

                    case XMLDATANUMBER.Rescue:

                        if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.Rescue])
                        {
                            GetRescueTierData(node, nodeNum);
                        }
                        else
                        {
                            break;
                        }
                        break;

                    case XMLDATANUMBER.PlayerSound:

                        if (!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.PlayerSound])
                        {
                            GetPlayerSoundData(node, nodeNum);
                        }
                        else
                        {
                            break;
                        }

                        break;

                    case XMLDATANUMBER.EnemySound:

                        if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.EnemySound])
                        {
                            GetEnemySoundData(node, nodeNum);
                        }
                        else
                        {
                            break;
                        }

                        break;

                    case XMLDATANUMBER.Sound:

                        if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.Sound])
                        {
                            GetSoundData(node, nodeNum);
                        }
                        else
                        {
                            break;
                        }

                        break;

                    // ETC records are always parsed, matching SetNewData, which always reallocates
                    // the ETC containers.
                    case XMLDATANUMBER.ETC:


                        GetETCData(node, nodeNum);
                        
                        break;


                    default:

                        break;
                }

                // Counted for every record, including those skipped because their table was
                // already loaded.
                nodeNum++;

                // Yields after every tenth record, so a 25-record table pauses after records 10
                // and 20, then once more after the table below.
                if (nodeNum % 10 == 0)
                {
                    yield return null;
                }

            }

            // Marks the table as loaded on the shared DataManager, so a later pass with the same
            // DataManager skips both allocation and parsing for it, except for the EventData and
            // ETC parsing noted above.
            Singleton<DataManager>.instence.loadCheck[(int)XMLData[i]] = true;


            // One extra frame between tables, so each new file load starts on a fresh frame.
            yield return null;
        }

        // Runs only after every table has been processed, handing control to the IntroManager
        // found under that name.
        Singleton<GlobalData>.instence.FindObjectScript<IntroManager>("IntroManager").StartNext();
        xmlLoad = true;
    }

    void Process(string name, int num)
    {
        TextAsset textFile = Resources.Load("Data/XML/GameData/" + name, typeof(TextAsset)) as TextAsset;

        Interpret(textFile.text, num);
    }
    void Interpret(string _strSource, int num)
    {
    }

    /// <summary>
    /// Prepares the destination container for the table at position num in XMLData before its
    /// records are parsed; size is the record count. Most cases do nothing once the table's
    /// loadCheck flag is set, so existing data is kept rather than wiped.
    /// </summary>
    void SetNewData(int size, int num)
    {
        switch (XMLData[num])
        {
            case XMLDATANUMBER.Player:

                // The friendlyStat array length is fixed elsewhere and size is not used here;
                // every slot gets a fresh PlayerInfos with an empty list, which GetPlayerData then
                // appends to.
                if (!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.Player])
                {
                    for (int i = 0; i < Singleton<DataManager>.instence.unitData.friendlyStat.Length; i++)
                    {
                        Singleton<DataManager>.instence.unitData.friendlyStat[i] = new PlayerInfos();
                        Singleton<DataManager>.instence.unitData.friendlyStat[i].playerStats = new List<PlayerStat>();
                    }                    
                }
                break;

            case XMLDATANUMBER.Skille:

                if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.Skille])
                {
                    // Skill stats go into a list in file order, so no size is needed.
                    Singleton<DataManager>.instence.unitData.skilleStats = new List<SkilleStat>();
                }
                break;


            case XMLDATANUMBER.Enemy:

                if (!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.Enemy])
                {
                    // Slots start out null; GetEnemyData creates the EnemyStat object for each
                    // slot itself.
                    Singleton<DataManager>.instence.unitData.enemyStat = new EnemyStat[size];
                }
                break;

            case XMLDATANUMBER.World:

                if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.World])
                {
                    // Unlike Enemy, each slot is filled with an empty object here, because
                    // GetWorldData writes fields directly into worldInfo[i].
                    Singleton<DataManager>.instence.worldData.worldInfo = new WorldInfo[size];

                    for(int i=0;i<size;i++)
                    {
                        Singleton<DataManager>.instence.worldData.worldInfo[i] = new WorldInfo();
                    }
                }
                break;

            case XMLDATANUMBER.ComposeItem:

                if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.ComposeItem])
                {
                    // Keyed by ComposeItemIndex; a duplicate index in the file makes
                    // Dictionary.Add throw while parsing.
                    Singleton<DataManager>.instence.itemData.composeItem = new Dictionary<int, ComposeItem>();
                }
                break;

            case XMLDATANUMBER.Item:

                if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.Item])
                {
                    Singleton<DataManager>.instence.itemData.itemInfo = new List<ItemInfo>();
                }
                break;

            case XMLDATANUMBER.ItemPrice:

                if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.ItemPrice])
                {
                    // Prefilled so that GetItemPriceData can assign fields straight into
                    // itemPrice[i].
                    Singleton<DataManager>.instence.itemData.itemPrice = new ItemPrice[size];

                    for(int i=0;i<size;i++)
                    {
                        Singleton<DataManager>.instence.itemData.itemPrice[i] = new ItemPrice();
                    }
                }
                break;

            case XMLDATANUMBER.QuestData:

                if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.QuestData])
                {
                    // Prefilled for the same reason: GetQuestData writes fields into
                    // questinfos[i].
                    Singleton<DataManager>.instence.questData.questinfos = new Questinfos[size];

                    for(int i=0;i<size;i++)
                    {
                        Singleton<DataManager>.instence.questData.questinfos[i] = new Questinfos();
                    }
                }
                break;

            case XMLDATANUMBER.QuestWarData:

                if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.QuestWarData])
                {
                    // Prefilled because GetQuestWarData writes into questWarInfos[i], including
                    // its enterMonsterNumber slots.
                    Singleton<DataManager>.instence.questData.questWarInfos = new QuestWarInfo[size];

                    for(int i=0;i<size;i++)
                    {
                        Singleton<DataManager>.instence.questData.questWarInfos[i] = new QuestWarInfo();
                    }
                }
                break;

            case XMLDATANUMBER.EventData:

                if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.EventData])
                {
                    // Prefilled so GetEventData can assign into eventInfos[i]; it builds the inner
                    // unit and content arrays itself.
                    Singleton<DataManager>.instence.eventData.eventInfos = new EventInfo[size];

                    for(int i=0;i<size;i++)
                    {
                        Singleton<DataManager>.instence.eventData.eventInfos[i] = new EventInfo();
                    }
                }
                break;

            case XMLDATANUMBER.Training:

                if (!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.Training])
                {
                    // Prefilled so GetTrainingData can assign fields into trainingInfos[i].
                    Singleton<DataManager>.instence.trainingData.trainingInfos = new TrainingInfo[size];

                    for (int i = 0; i < size; i++)
                    {
                        Singleton<DataManager>.instence.trainingData.trainingInfos[i] = new TrainingInfo();
                    }
                }
                break;

            case XMLDATANUMBER.Rescue:

                if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.Rescue])
                {
                    // One row per record and five columns, matching the RescueTier_1 to
                    // RescueTier_5 elements that GetRescueTierData reads.
                    Singleton<DataManager>.instence.eTCData.rescueTierGraph = new float[size, 5];
                }
                break;

            case XMLDATANUMBER.PlayerSound:

                if (!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.PlayerSound])
                {
                    // Player and enemy sound name records are appended to separate lists, so only
                    // their order in the file determines their list position.
                    Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos = new List<SoundNameInfo>();
                }

                break;

            case XMLDATANUMBER.EnemySound:

                if(!Singleton<DataManager>.instence.loadCheck[(int)XMLDATANUMBER.EnemySound])
                {
                    Singleton<DataManager>.instence.enemySoundInfo.soundNameInfos = new List<SoundNameInfo>();
                }

                break;

            case XMLDATANUMBER.Sound:

            // Nothing is allocated for Sound; GetSoundData adds into efcSound and bgmSound, which
            // therefore must already exist on the DataManager.
            break;

            case XMLDATANUMBER.ETC:
            {
                // Not gated by loadCheck, so the ETC values are rebuilt on every pass. GetETCData
                // uses the record position as the row, so with two rows the ETC file can hold at
                // most two records before the index goes out of range.
                Singleton<DataManager>.instence.eTCData.endlessRescueRateValue = new int[2,5];

                // A standalone WorldInfo for the shared spawn-rate values that GetETCData fills
                // in.
                Singleton<DataManager>.instence.eTCData.worldInfo = new WorldInfo();
            }
                break;

            default:

                break;
        }
    }


    /// <summary>
    /// Parses one Player record into a new PlayerStat and files it under friendlyStat slot 0 or 1
    /// by its PlayerIndex. A missing child element makes SelectSingleNode return null and the
    /// InnerText access throws; non-numeric text makes Parse throw FormatException.
    /// </summary>
    void GetPlayerData(XmlNode node, int i)
    {
        PlayerStat newPlayer = new PlayerStat();

        newPlayer.playerIndex = int.Parse(node.SelectSingleNode("PlayerIndex").InnerText, CultureInfo.InvariantCulture);
        newPlayer.attackDelay = float.Parse(node.SelectSingleNode("AttackDelay").InnerText, CultureInfo.InvariantCulture);
        // Enum values are cast straight from the stored integer, so a number outside the enum's
        // defined values is still accepted as is.
        newPlayer.attackKind = (AttackKind)int.Parse(node.SelectSingleNode("AttackKind").InnerText, CultureInfo.InvariantCulture);
        newPlayer.bulletImageType = int.Parse(node.SelectSingleNode("BulletImageType").InnerText, CultureInfo.InvariantCulture);
        newPlayer.bulletSpeed = float.Parse(node.SelectSingleNode("BulletSpeed").InnerText, CultureInfo.InvariantCulture);
        newPlayer.bulletLength = float.Parse(node.SelectSingleNode("BulletLength").InnerText, CultureInfo.InvariantCulture);
        newPlayer.bulletEffectImageDestroy = int.Parse(node.SelectSingleNode("BulletEffectImageDestroy").InnerText, CultureInfo.InvariantCulture);
        newPlayer.bulletEffectImageDamage = int.Parse(node.SelectSingleNode("BulletEffectImageDamage").InnerText, CultureInfo.InvariantCulture);
        newPlayer.attackDamage = float.Parse(node.SelectSingleNode("AttackDamage").InnerText, CultureInfo.InvariantCulture);
        newPlayer.knockBack = float.Parse(node.SelectSingleNode("KnockBack").InnerText, CultureInfo.InvariantCulture);
        newPlayer.attackType = int.Parse(node.SelectSingleNode("Attack1").InnerText, CultureInfo.InvariantCulture);
        // Writes into slots 0 to 2 of skilles, so the PlayerStat must already have that array with
        // room for three entries.
        newPlayer.skilles[0] = int.Parse(node.SelectSingleNode("Skille1").InnerText, CultureInfo.InvariantCulture);
        newPlayer.skilles[1] = int.Parse(node.SelectSingleNode("Skille2").InnerText, CultureInfo.InvariantCulture);
        newPlayer.skilles[2] = int.Parse(node.SelectSingleNode("Skille3").InnerText, CultureInfo.InvariantCulture);
        newPlayer.useAbleAttItemIndex = int.Parse(node.SelectSingleNode("AttItemIndex").InnerText, CultureInfo.InvariantCulture);
        newPlayer.useAbleDefItemIndex = int.Parse(node.SelectSingleNode("DefItemIndex").InnerText, CultureInfo.InvariantCulture);
        // Boolean.Parse accepts "True" or "False" in any letter case, with surrounding whitespace,
        // while "1" or "0" throw FormatException.
        newPlayer.metallurgy = Boolean.Parse(node.SelectSingleNode("Metallurgy").InnerText);
        // Picked by record position, not by PlayerIndex, so the third Player record gets
        // attackPoints[2] and attackPoints needs at least as many entries as there are Player
        // records.
        newPlayer.attackPosition = Singleton<DataManager>.instence.unitData.attackPoints[i];
        newPlayer.shieldType = (ShieldType)int.Parse(node.SelectSingleNode("ShieldType").InnerText, CultureInfo.InvariantCulture);
        
        // Splits at 1000: PlayerIndex 999 goes to friendlyStat[0], 1000 and above to
        // friendlyStat[1]; the second test is just the complement of the first.
        if(newPlayer.playerIndex < 1000)
        {
            Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats.Add(newPlayer);
        }
        else if(newPlayer.playerIndex >= 1000)
        {
            Singleton<DataManager>.instence.unitData.friendlyStat[1].playerStats.Add(newPlayer);
        }
    }


    /// <summary>
    /// Parses one Enemy record into a new EnemyStat stored at slot i of the array that SetNewData
    /// sized to the record count.
    /// </summary>
    void GetEnemyData(XmlNode node, int i)
    {
        Singleton<DataManager>.instence.unitData.enemyStat[i] = new EnemyStat();

        Singleton<DataManager>.instence.unitData.enemyStat[i].enemyIndex = Int32.Parse(node.SelectSingleNode("EnemyIndex").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].enemyType = (EnemyType)Int32.Parse(node.SelectSingleNode("EnemyType").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].bossCheck = Boolean.Parse(node.SelectSingleNode("BossCheck").InnerText);
        Singleton<DataManager>.instence.unitData.enemyStat[i].hp = float.Parse(node.SelectSingleNode("Hp").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].ratio = Int32.Parse(node.SelectSingleNode("Ratio").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].flyUse = Boolean.Parse(node.SelectSingleNode("Flyuse").InnerText);
        Singleton<DataManager>.instence.unitData.enemyStat[i].moveType = (MoveType)Int32.Parse(node.SelectSingleNode("MoveType").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].sideSpeed = float.Parse(node.SelectSingleNode("SideSpeed").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].sideRange = Int32.Parse(node.SelectSingleNode("SideRange").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].forwardSpeed = float.Parse(node.SelectSingleNode("ForwardSpeed").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].attackDelay = float.Parse(node.SelectSingleNode("AttackDelay").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].attackKind = (AttackKind)Int32.Parse(node.SelectSingleNode("AttackKind").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].bulletImageType = Int32.Parse(node.SelectSingleNode("BulletImageType").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].bulletLength = float.Parse(node.SelectSingleNode("BulletLength").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].bulletSpeed = float.Parse(node.SelectSingleNode("BulletSpeed").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].bulletEffectImageDestroy = Int32.Parse(node.SelectSingleNode("BulletEffectImageDestroy").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].bulletEffectImageDamage = Int32.Parse(node.SelectSingleNode("BulletEffectImageDamage").InnerText, CultureInfo.InvariantCulture);

        // Three attack types from Attack1 to Attack3 go into slots 0 to 2, so attackType must hold
        // at least three entries.
        Singleton<DataManager>.instence.unitData.enemyStat[i].attackType[0] = Int32.Parse(node.SelectSingleNode("Attack1").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].attackType[1] = Int32.Parse(node.SelectSingleNode("Attack2").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].attackType[2] = Int32.Parse(node.SelectSingleNode("Attack3").InnerText, CultureInfo.InvariantCulture);

        // The matching options Attack1Op to Attack3Op go into the same three slots of attackOp.
        Singleton<DataManager>.instence.unitData.enemyStat[i].attackOp[0] = Int32.Parse(node.SelectSingleNode("Attack1Op").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].attackOp[1] = Int32.Parse(node.SelectSingleNode("Attack2Op").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].attackOp[2] = Int32.Parse(node.SelectSingleNode("Attack3Op").InnerText, CultureInfo.InvariantCulture);

        Singleton<DataManager>.instence.unitData.enemyStat[i].shieldType = (ShieldType)Int32.Parse(node.SelectSingleNode("ShieldType").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].reward = Int32.Parse(node.SelectSingleNode("Reward").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].item = Int32.Parse(node.SelectSingleNode("Item").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.unitData.enemyStat[i].colSize = Int32.Parse(node.SelectSingleNode("ColSize").InnerText, CultureInfo.InvariantCulture);

        // Boss enemies have their EnemyIndex appended to bossIndexs; that list is not created or
        // cleared here or in SetNewData.
        if (Singleton<DataManager>.instence.unitData.enemyStat[i].bossCheck)
        {
            Singleton<DataManager>.instence.unitData.bossIndexs.Add(Singleton<DataManager>.instence.unitData.enemyStat[i].enemyIndex);
        }
    }

    /// <summary>
    /// Parses one Skille record into a new SkilleStat and appends it in file order; the position
    /// argument is not used, so the list index follows record order, while the SkilleIndex value is
    /// stored separately.
    /// </summary>
    void GetSkilleData(XmlNode node, int i)
    {
        SkilleStat skille = new SkilleStat();

        skille.skilleIndex = Int32.Parse(node.SelectSingleNode("SkilleIndex").InnerText, CultureInfo.InvariantCulture);
        skille.attackDelay = float.Parse(node.SelectSingleNode("AttackDelay").InnerText, CultureInfo.InvariantCulture);
        skille.attackKind = (AttackKind)Int32.Parse(node.SelectSingleNode("AttackKind").InnerText, CultureInfo.InvariantCulture);
        skille.bulletImageType = Int32.Parse(node.SelectSingleNode("BulletImageType").InnerText, CultureInfo.InvariantCulture);
        skille.bulletSpeed = float.Parse(node.SelectSingleNode("BulletSpeed").InnerText, CultureInfo.InvariantCulture);
        skille.bulletLength = float.Parse(node.SelectSingleNode("BulletLength").InnerText, CultureInfo.InvariantCulture);
        skille.bulletCount = Int32.Parse(node.SelectSingleNode("BulletCount").InnerText, CultureInfo.InvariantCulture);
        skille.bulletEffectImageDestroy = Int32.Parse(node.SelectSingleNode("BulletEffectImageDestroy").InnerText, CultureInfo.InvariantCulture);
        skille.bulletEffectImageDamage = Int32.Parse(node.SelectSingleNode("BulletEffectImageDamage").InnerText, CultureInfo.InvariantCulture);


        skille.attackDamage = float.Parse(node.SelectSingleNode("AttackDamage").InnerText, CultureInfo.InvariantCulture);
        skille.knockBack = float.Parse(node.SelectSingleNode("KnockBack").InnerText, CultureInfo.InvariantCulture);
        skille.attackType = Int32.Parse(node.SelectSingleNode("Attack1").InnerText, CultureInfo.InvariantCulture);

        Singleton<DataManager>.instence.unitData.skilleStats.Add(skille);
    }

    /// <summary>
    /// Fills the prebuilt worldInfo[i] from one World record. Element names must match the file
    /// exactly as written, including "FiledIndex", "StartRaito" and "AddRaito".
    /// </summary>
    void GetWorldData(XmlNode node, int i)
    {
        Singleton<DataManager>.instence.worldData.worldInfo[i].worldIndex = Int32.Parse(node.SelectSingleNode("WorldIndex").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.worldData.worldInfo[i].filedIndex = Int32.Parse(node.SelectSingleNode("FiledIndex").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.worldData.worldInfo[i].startRatio = float.Parse(node.SelectSingleNode("StartRaito").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.worldData.worldInfo[i].addRatio = float.Parse(node.SelectSingleNode("AddRaito").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.worldData.worldInfo[i].startCreateMonsterTime = float.Parse(node.SelectSingleNode("StartCreateMonsterTime").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.worldData.worldInfo[i].createMonsterAddTime = float.Parse(node.SelectSingleNode("CreateMonsterAddTime").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.worldData.worldInfo[i].addRatioTimeValue = float.Parse(node.SelectSingleNode("AddRatioTimeValue").InnerText, CultureInfo.InvariantCulture);



        // Reads as many MonsterN elements as enterMonsterNumber already holds, numbering from 1: a
        // length of 3 reads Monster1, Monster2 and Monster3 into slots 0 to 2.
        for (int j = 0; j < Singleton<DataManager>.instence.worldData.worldInfo[i].enterMonsterNumber.Length; j++)
        {
            Singleton<DataManager>.instence.worldData.worldInfo[i].enterMonsterNumber[j] = Int32.Parse(node.SelectSingleNode("Monster" + (j + 1).ToString()).InnerText, CultureInfo.InvariantCulture);

        }

        Singleton<DataManager>.instence.worldData.worldInfo[i].useBar = Boolean.Parse(node.SelectSingleNode("UseBar").InnerText);
        Singleton<DataManager>.instence.worldData.worldInfo[i].useInn = Boolean.Parse(node.SelectSingleNode("UseInn").InnerText);
        Singleton<DataManager>.instence.worldData.worldInfo[i].useDunGeon = Boolean.Parse(node.SelectSingleNode("UseDunGeon").InnerText);
        Singleton<DataManager>.instence.worldData.worldInfo[i].blackSmithLevel = Int32.Parse(node.SelectSingleNode("BlackSmithLevel").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.worldData.worldInfo[i].worldDir = Int32.Parse(node.SelectSingleNode("WorldDir").InnerText, CultureInfo.InvariantCulture);
    }


    /// <summary>
    /// Parses one ComposeItem record and stores it in the dictionary under its ComposeItemIndex, so
    /// lookups go by that index rather than by file position.
    /// </summary>
    void GetComposeItemData(XmlNode node, int i)
    {
        ComposeItem newComposeItem = new ComposeItem();
        newComposeItem.index = Int32.Parse(node.SelectSingleNode("ComposeItemIndex").InnerText, CultureInfo.InvariantCulture);
        newComposeItem.itemType = (ItemType)Int32.Parse(node.SelectSingleNode("ItemType").InnerText, CultureInfo.InvariantCulture);
        newComposeItem.rewardItemIndex = Int32.Parse(node.SelectSingleNode("ItemIndex").InnerText, CultureInfo.InvariantCulture);
        // Material counts use a fixed order: slot 0 IronCount, 1 LeatherCount, 2 ClothCount, 3
        // WoodCount, 4 JewelCount; matarialCount must hold at least five entries.
        newComposeItem.matarialCount[0] = Int32.Parse(node.SelectSingleNode("IronCount").InnerText, CultureInfo.InvariantCulture);
        newComposeItem.matarialCount[1] = Int32.Parse(node.SelectSingleNode("LeatherCount").InnerText, CultureInfo.InvariantCulture);
        newComposeItem.matarialCount[2] = Int32.Parse(node.SelectSingleNode("ClothCount").InnerText, CultureInfo.InvariantCulture);
        newComposeItem.matarialCount[3] = Int32.Parse(node.SelectSingleNode("WoodCount").InnerText, CultureInfo.InvariantCulture);
        newComposeItem.matarialCount[4] = Int32.Parse(node.SelectSingleNode("JewelCount").InnerText, CultureInfo.InvariantCulture);

        Singleton<DataManager>.instence.itemData.composeItem.Add(newComposeItem.index, newComposeItem);
    }


    /// <summary>
    /// Parses one Item record and appends it to itemInfo in file order; the position argument is
    /// not used.
    /// </summary>
    void GetItemData(XmlNode node, int i)
    {
        ItemInfo item = new ItemInfo(null);

        item.itemIndex = Int32.Parse(node.SelectSingleNode("ItemIndex").InnerText, CultureInfo.InvariantCulture);
        item.value = Int32.Parse(node.SelectSingleNode("ItemValue").InnerText, CultureInfo.InvariantCulture);
        item.itemType = (ItemType)Int32.Parse(node.SelectSingleNode("ItemType").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.itemData.itemInfo.Add(item);
    }

    /// <summary>
    /// Fills the prebuilt itemPrice[i] with the tier index, price type, price and sell value from
    /// one record.
    /// </summary>
    void GetItemPriceData(XmlNode node, int i)
    {
        Singleton<DataManager>.instence.itemData.itemPrice[i].index = Int32.Parse(node.SelectSingleNode("ItemPriceTierIndex").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.itemData.itemPrice[i].priceType = (PriceType)Int32.Parse(node.SelectSingleNode("PriceType").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.itemData.itemPrice[i].pricevalue = Int32.Parse(node.SelectSingleNode("PriceValue").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.itemData.itemPrice[i].sellValue = Int32.Parse(node.SelectSingleNode("SellValue").InnerText, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Fills the prebuilt questinfos[i]; element names are case-sensitive in XPath, so the mixed
    /// casing of names such as "acceptEventNumber" and "FailEventNumber" must match the file
    /// exactly.
    /// </summary>
    void GetQuestData(XmlNode node, int i)
    {
        Singleton<DataManager>.instence.questData.questinfos[i].questNumber = Int32.Parse(node.SelectSingleNode("QuestDataNumber").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questinfos[i].questType = Int32.Parse(node.SelectSingleNode("QuestType").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questinfos[i].warNumber = Int32.Parse(node.SelectSingleNode("WarNumber").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questinfos[i].acceptEvent = Int32.Parse(node.SelectSingleNode("acceptEventNumber").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questinfos[i].onGoingEvent = Int32.Parse(node.SelectSingleNode("onGoingEventNumber").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questinfos[i].clearEvent = Int32.Parse(node.SelectSingleNode("clearEventNumber").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questinfos[i].failEvent = Int32.Parse(node.SelectSingleNode("FailEventNumber").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questinfos[i].questLifeTime = Int32.Parse(node.SelectSingleNode("QuestLifeTime").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questinfos[i].rewardType = Int32.Parse(node.SelectSingleNode("rewardType").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questinfos[i].rewardValue = Int32.Parse(node.SelectSingleNode("rewardValue").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questinfos[i].exp = Int32.Parse(node.SelectSingleNode("exp").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questinfos[i].groundType = Int32.Parse(node.SelectSingleNode("groundType").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questinfos[i].moveQuestDis = Int32.Parse(node.SelectSingleNode("moveQuestDis").InnerText, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Fills the prebuilt questWarInfos[i]; unlike GetWorldData it always reads exactly fourteen
    /// monsters, Monster1 to Monster14 into slots 0 to 13, so enterMonsterNumber needs at least
    /// fourteen entries.
    /// </summary>
    void GetQuestWarData(XmlNode node, int i)
    {
        Singleton<DataManager>.instence.questData.questWarInfos[i].warNumber = Int32.Parse(node.SelectSingleNode("WarNumber").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questWarInfos[i].enterMonsterNumber[0] = Int32.Parse(node.SelectSingleNode("Monster1").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questWarInfos[i].enterMonsterNumber[1] = Int32.Parse(node.SelectSingleNode("Monster2").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questWarInfos[i].enterMonsterNumber[2] = Int32.Parse(node.SelectSingleNode("Monster3").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questWarInfos[i].enterMonsterNumber[3] = Int32.Parse(node.SelectSingleNode("Monster4").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questWarInfos[i].enterMonsterNumber[4] = Int32.Parse(node.SelectSingleNode("Monster5").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questWarInfos[i].enterMonsterNumber[5] = Int32.Parse(node.SelectSingleNode("Monster6").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questWarInfos[i].enterMonsterNumber[6] = Int32.Parse(node.SelectSingleNode("Monster7").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questWarInfos[i].enterMonsterNumber[7] = Int32.Parse(node.SelectSingleNode("Monster8").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questWarInfos[i].enterMonsterNumber[8] = Int32.Parse(node.SelectSingleNode("Monster9").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questWarInfos[i].enterMonsterNumber[9] = Int32.Parse(node.SelectSingleNode("Monster10").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questWarInfos[i].enterMonsterNumber[10] = Int32.Parse(node.SelectSingleNode("Monster11").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questWarInfos[i].enterMonsterNumber[11] = Int32.Parse(node.SelectSingleNode("Monster12").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questWarInfos[i].enterMonsterNumber[12] = Int32.Parse(node.SelectSingleNode("Monster13").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questWarInfos[i].enterMonsterNumber[13] = Int32.Parse(node.SelectSingleNode("Monster14").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questWarInfos[i].clearCondition = Int32.Parse(node.SelectSingleNode("ClearConditionNumber").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.questData.questWarInfos[i].clearNumber = Int32.Parse(node.SelectSingleNode("ClearNumber").InnerText, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Fills eventInfos[i] from one event record, sizing its unit and page arrays from counts
    /// stored in the same record.
    /// </summary>
    void GetEventData(XmlNode node, int i)
    {
        Singleton<DataManager>.instence.eventData.eventInfos[i].eventNum = Int32.Parse(node.SelectSingleNode("EventNum").InnerText, CultureInfo.InvariantCulture);

        int unitNum = Int32.Parse(node.SelectSingleNode("UnitNum").InnerText, CultureInfo.InvariantCulture);

        Singleton<DataManager>.instence.eventData.eventInfos[i].unitNum = unitNum;

        // UnitNum sizes the array: 2 reads Unit1Number and Unit2Number, 0 gives an empty array
        // with no lookups, and a negative count makes the array creation throw.
        Singleton<DataManager>.instence.eventData.eventInfos[i].unitNumbers = new int[unitNum];

        for(int c=0;c<unitNum;c++)
        {
            Singleton<DataManager>.instence.eventData.eventInfos[i].unitNumbers[c] = Int32.Parse(node.SelectSingleNode("Unit" + (c + 1).ToString() + "Number").InnerText, CultureInfo.InvariantCulture);
        }

        Singleton<DataManager>.instence.eventData.eventInfos[i].pageCount = Int32.Parse(node.SelectSingleNode("PageCount").InnerText, CultureInfo.InvariantCulture);

        // PageCount likewise sizes contents, read from Content_1 up to Content_N.
        int count = Singleton<DataManager>.instence.eventData.eventInfos[i].pageCount;

        Singleton<DataManager>.instence.eventData.eventInfos[i].contents = new string[count];

        for (int j = 0; j < count; j++)
        {            
            // Page text gets the same literal backslash-n to line-break conversion as the word
            // lists.
            Singleton<DataManager>.instence.eventData.eventInfos[i].contents[j] = node.SelectSingleNode("Content_" + (j + 1).ToString()).InnerText.Replace("\\n", "\n");
        }
    }

    /// <summary>
    /// Fills the prebuilt trainingInfos[i]; TrainingName and TrainingAni are stored as raw text
    /// without the backslash-n conversion.
    /// </summary>
    void GetTrainingData(XmlNode node, int i)
    {
        Singleton<DataManager>.instence.trainingData.trainingInfos[i].TrainingIndex = Int32.Parse(node.SelectSingleNode("TrainingIndex").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.trainingData.trainingInfos[i].TrainingName = node.SelectSingleNode("TrainingName").InnerText;
        Singleton<DataManager>.instence.trainingData.trainingInfos[i].TrainingType = Int32.Parse(node.SelectSingleNode("TrainingType").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.trainingData.trainingInfos[i].TrainingInitValue = Int32.Parse(node.SelectSingleNode("TrainingInitValue").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.trainingData.trainingInfos[i].TrainingAddValue = Int32.Parse(node.SelectSingleNode("TrainingAddValue").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.trainingData.trainingInfos[i].TrainingInitPrice = Int32.Parse(node.SelectSingleNode("TrainingInitPrice").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.trainingData.trainingInfos[i].TrainingAddMulti = float.Parse(node.SelectSingleNode("TrainingAddMulti").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.trainingData.trainingInfos[i].TrainingMaxLevel = Int32.Parse(node.SelectSingleNode("TrainingMaxLevel").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.trainingData.trainingInfos[i].GetTrainingUserLevel = Int32.Parse(node.SelectSingleNode("GetTrainingUserLevel").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.trainingData.trainingInfos[i].trainingAni = node.SelectSingleNode("TrainingAni").InnerText;
    }

    /// <summary>
    /// Parses one ETC record. NextDistance, EnemyViewAngle and the worldInfo values are single
    /// fields, so with two records the second overwrites them, while the rescue rates go into row
    /// i.
    /// </summary>
    void GetETCData(XmlNode node, int i)
    {
        Singleton<DataManager>.instence.eTCData.nextDistance = Int32.Parse(node.SelectSingleNode("NextDistance").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.eTCData.enemyViewAngle = float.Parse(node.SelectSingleNode("EnemyViewAngle").InnerText, CultureInfo.InvariantCulture);

        for (int j = 0; j < 5; j++)
        {
            // RescueTier_1 to RescueTier_5 go into columns 0 to 4 of row i as integers.
            Singleton<DataManager>.instence.eTCData.endlessRescueRateValue[i, j] = Int32.Parse(node.SelectSingleNode("RescueTier_" + (j + 1).ToString()).InnerText, CultureInfo.InvariantCulture);
        }

        // Fills only the spawn-rate and timing fields of the shared worldInfo; its other fields
        // keep whatever the WorldInfo constructor gave them.
        Singleton<DataManager>.instence.eTCData.worldInfo.startRatio = float.Parse(node.SelectSingleNode("StartRaito").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.eTCData.worldInfo.addRatio = float.Parse(node.SelectSingleNode("AddRaito").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.eTCData.worldInfo.startCreateMonsterTime = float.Parse(node.SelectSingleNode("StartCreateMonsterTime").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.eTCData.worldInfo.createMonsterAddTime = float.Parse(node.SelectSingleNode("CreateMonsterAddTime").InnerText, CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.eTCData.worldInfo.addRatioTimeValue = float.Parse(node.SelectSingleNode("AddRatioTimeValue").InnerText, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Stores one Rescue record as row i of rescueTierGraph, five float columns from RescueTier_1
    /// to RescueTier_5; SetNewData sized the rows to the record count.
    /// </summary>
    void GetRescueTierData(XmlNode node, int i)
    {
        for(int j=0;j<5;j++)
        {
            Singleton<DataManager>.instence.eTCData.rescueTierGraph[i, j] = float.Parse(node.SelectSingleNode("RescueTier_" + (j + 1).ToString()).InnerText, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Reads twelve sound names numbered from zero, SoundName_0 to SoundName_11, into slots 0 to
    /// 11, so soundName must hold twelve entries.
    /// </summary>
    void GetPlayerSoundData(XmlNode node, int i)
    {
        SoundNameInfo soundNameInfo = new SoundNameInfo();

        soundNameInfo.indexer = Int32.Parse(node.SelectSingleNode("PlayerIndex").InnerText, CultureInfo.InvariantCulture);

        for(int j=0;j<12;j++)
        {
            soundNameInfo.soundName[j] = node.SelectSingleNode("SoundName_" + j.ToString()).InnerText;                        
        }

        Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos.Add(soundNameInfo);
    }

    /// <summary>
    /// Enemy sound names are numbered from one, SoundName_1 to SoundName_4, and stored in slots 0
    /// to 3.
    /// </summary>
    void GetEnemySoundData(XmlNode node, int i)
    {
        SoundNameInfo soundNameInfo = new SoundNameInfo();

        soundNameInfo.indexer = Int32.Parse(node.SelectSingleNode("EnemyIndex").InnerText, CultureInfo.InvariantCulture);

        for (int j = 0; j < 4; j++)
        {
            soundNameInfo.soundName[j] = node.SelectSingleNode("SoundName_" + (j+1).ToString()).InnerText;
        }

        Singleton<DataManager>.instence.enemySoundInfo.soundNameInfos.Add(soundNameInfo);
    }

    /// <summary>
    /// Loads the AudioClip named by the record from "sound/&lt;name&gt;" and registers it under
    /// that name: type 0 in efcSound, type 1 in bgmSound, and any other type is ignored.
    /// </summary>
    void GetSoundData(XmlNode node, int i)
    {
        int soundType = Int32.Parse(node.SelectSingleNode("SoundType").InnerText, CultureInfo.InvariantCulture);
        string soundName = node.SelectSingleNode("SoundName").InnerText;

        if(soundType == 0)
        {
            // If no clip exists at that path the 'as' cast stores null under the name; a name
            // already present makes Dictionary.Add throw.
            Singleton<DataManager>.instence.efcSound.Add(soundName, Resources.Load(string.Format("sound/{0}", soundName), typeof(AudioClip)) as AudioClip);
        }
        else if(soundType == 1)
        {
            Singleton<DataManager>.instence.bgmSound.Add(soundName, Resources.Load(string.Format("sound/{0}", soundName), typeof(AudioClip)) as AudioClip);
        }
    }

    void GetCollectionData(XmlNode node, int i)
    {
        

    }

    
}
