/*
 * Each struct decodes one server response. Its constructor takes a parsed JsonDocument and copies
 * named fields into typed members: numbers become uint, int, ushort, float or an enum, and strings
 * and booleans are taken as they are. Nested objects such as Money are read through chained
 * GetField calls, and most lists are read by indexing up to list.Count. In every list of objects,
 * an element with no keys leaves that list empty and drops the entries already read. Some
 * responses use sz-prefixed keys such as szUser where others use str-prefixed ones, so each key
 * has to match the server's spelling exactly.
 */
using UnityEngine;

namespace ION.Rule
{
    /// <summary>
    /// Both codes arrive as numbers and go through int before the enum cast, so the numeric values
    /// sent must match the enum declarations.
    /// </summary>
    public struct DTOC_ACCOUNT_MESSAGE
    {
        public SYSTEM_MESSAGE_TYPE eMessageType;
        public SYSTEM_PROCESS_TYPE eProcessType;

        public DTOC_ACCOUNT_MESSAGE(ION.Engine.JsonDocument rDocument)
        {
            eMessageType = (SYSTEM_MESSAGE_TYPE)(int)rDocument.GetField("eMessageType").n;
            eProcessType = (SYSTEM_PROCESS_TYPE)(int)rDocument.GetField("eProcessType").n;
        }
    }

    /// <summary>
    /// The response body is itself a JSON array of account objects, so the array length comes from
    /// rDocument.list.Count rather than from a named field.
    /// </summary>
    public struct DTOC_ACCOUNT_LOAD
    {
        public LIST_ACCOUNT_DATA[] aAccount;

        public DTOC_ACCOUNT_LOAD(ION.Engine.JsonDocument rDocument)
        {
            aAccount = new LIST_ACCOUNT_DATA[rDocument.list.Count];

            ION.Engine.JsonDocument rAccountDoc = null;

            for (int i = 0; i < aAccount.Length; i++)
            {
                rAccountDoc = rDocument[i];
                
                CDebugRule.Assert( rAccountDoc != null );

                // An element with no keys is treated as an empty result: the whole array is
                // replaced by a zero-length one and decoding stops, dropping any entries already
                // filled. For example, with two elements where the second is empty, aAccount ends
                // with length 0, not 1. Because aAccount is assigned before the loop, the early
                // return still leaves every field set, as a struct constructor requires.
                if (rAccountDoc.keys.Count <= 0)
                {
                    aAccount = new LIST_ACCOUNT_DATA[0];
                    return;
                }

                // pkShard is narrowed to ushort, and the user name comes from the key szUser, not
                // strUser.
                aAccount[i].pkShard = (ushort)rAccountDoc.GetField("pkShard").n;
                aAccount[i].pkAccount = (uint)rAccountDoc.GetField("pkAccount").n;
                aAccount[i].strUser = rAccountDoc.GetField("szUser").str;
            }
        }
    }

    /// <summary>
    /// Most keys here use the sz prefix. cPlatform, cGender and bGuest are the exceptions that keep
    /// their member names.
    /// </summary>
    public struct DTOC_ACCOUNT_LOGIN
    {
        public ushort pkShard;
        public uint pkAccount;
        public uint idxDaily;
        public MARKET_TYPE eMarketType;
        public string strUser;
        public string strNickname;
        public string strCountry;
        public string strImageLink;
        public string strMacAddress;
        public char cPlatform;
        public char cGender;
        public bool bGuest;

        public DTOC_ACCOUNT_LOGIN(ION.Engine.JsonDocument rDocument)
        {
            pkShard = (ushort)rDocument.GetField("pkShard").n;
            pkAccount = (uint)rDocument.GetField("pkAccount").n;
            idxDaily = (uint)rDocument.GetField("idxDaily").n;
            eMarketType = (MARKET_TYPE)(int)rDocument.GetField("eMarketType").n;
            strUser = rDocument.GetField("szUser").str;
            strNickname = rDocument.GetField("szNickname").str;
            // The nickname is read raw and then passed through CConvertRule.ToUnicode.
            // DTOC_LAND_ENTER does the same with its szNickname.
            strNickname = CConvertRule.ToUnicode(strNickname);
            strCountry = rDocument.GetField("szCountry").str;
            strImageLink = rDocument.GetField("szImageLink").str;
            // The first literal is a backslash followed by a slash, so any JSON-escaped slashes
            // left in the text become plain ones; for example a\/b becomes a/b.
            strImageLink = strImageLink.Replace("\\/", "/");
            strMacAddress = rDocument.GetField("szMacAddress").str;
            // Each char is the first character of its string, mirroring the one-character
            // cPlatform string the store requests send. An empty string here throws
            // IndexOutOfRangeException.
            cPlatform = rDocument.GetField("cPlatform").str[0];
            cGender = rDocument.GetField("cGender").str[0];
            bGuest = rDocument.GetField("bGuest").b;
        }
    }

    /// <summary>
    /// Unlike DTOC_ACCOUNT_LOGIN, this response uses the keys strUser and strNickname, and the
    /// nickname is not passed through ToUnicode.
    /// </summary>
    public struct DTOC_ACCOUNT_CHANGE
    {
        public string strUser;
        public string strNickname;
        public BIND_RESULT_TYPE eResultType;

        public DTOC_ACCOUNT_CHANGE(ION.Engine.JsonDocument rDocument)
        {
            strUser = rDocument.GetField("strUser").str;
            strNickname = rDocument.GetField("strNickname").str;
            eResultType = (BIND_RESULT_TYPE)(int)rDocument.GetField("eResultType").n;
        }
    }

    /// <summary>
    /// This response uses the same strUser and strNickname keys as DTOC_ACCOUNT_CHANGE, but carries
    /// no result code.
    /// </summary>
    public struct DTOC_ACCOUNT_BIND
    {
        public string strUser;
        public string strNickname;

        public DTOC_ACCOUNT_BIND(ION.Engine.JsonDocument rDocument)
        {
            strUser = rDocument.GetField("strUser").str;
            strNickname = rDocument.GetField("strNickname").str;
        }
    }

    /// <summary>
    /// This struct has the same single bResult field as DTOC_ACCOUNT_EXTENSION, so only the struct
    /// type tells the two apart.
    /// </summary>
    public struct DTOC_ACCOUNT_DELETE
    {
        public bool bResult;

        public DTOC_ACCOUNT_DELETE(ION.Engine.JsonDocument rDocument)
        {
            bResult = rDocument.GetField("bResult").b;
        }
    }

    public struct DTOC_ACCOUNT_EXTENSION
    {
        public bool bResult;

        public DTOC_ACCOUNT_EXTENSION(ION.Engine.JsonDocument rDocument)
        {
            bResult = rDocument.GetField("bResult").b;
        }
    }

    /// <summary>
    /// The key pkAccount comes back together with a bReturn flag read as a boolean.
    /// </summary>
    public struct DTOC_ACCOUNT_RENEWAL
    {
        public uint pkAccount;
        public bool bReturn;

        public DTOC_ACCOUNT_RENEWAL(ION.Engine.JsonDocument rDocument)
        {
            pkAccount = (uint)rDocument.GetField("pkAccount").n;
            bReturn = rDocument.GetField("bReturn").b;
        }
    }

    /// <summary>
    /// Holds the full land state on entry. The header fields are flat keys, while Xp, Ep, Cp and
    /// Money are nested objects, each read with a second GetField.
    /// </summary>
    public struct DTOC_LAND_ENTER
    {
        public uint pkLand;
        public uint pkAccount;
        public string strUser;
        public string strNickname;
        public uint idxKind;
        public uint idxExploration;
        public int nLevel;
        public LIMIT_POINT sXp;
        public LIMIT_POINT sEp;
        public LIMIT_POINT sCp;
        public PRICE_MONEY sMoney;
        public int nSlot;
        public int nBlock;
        public int nCountdown;
        public uint[] aBlock;

        public DTOC_LAND_ENTER(ION.Engine.JsonDocument rDocument)
        {
            pkLand = (uint)rDocument.GetField("pkLand").n;
            pkAccount = (uint)rDocument.GetField("pkAccount").n;
            strUser = rDocument.GetField("szUser").str;
            strNickname = rDocument.GetField("szNickname").str;
            strNickname = CConvertRule.ToUnicode(strNickname);
            idxKind = (uint)rDocument.GetField("idxKind").n;
            idxExploration = (uint)rDocument.GetField("idxExploration").n;
            nLevel = (int)rDocument.GetField("nLevel").n;
            // Each LIMIT_POINT takes its maximum and current values from the nMaximum and nCurrent
            // keys of its own nested object. For example, an Xp object with nMaximum 100 and
            // nCurrent 40 sets sXp.uMaximum to 100 and sXp.uCurrent to 40.
            sXp.uMaximum = (int)rDocument.GetField("Xp").GetField("nMaximum").n;
            sXp.uCurrent = (int)rDocument.GetField("Xp").GetField("nCurrent").n;
            sEp.uMaximum = (int)rDocument.GetField("Ep").GetField("nMaximum").n;
            sEp.uCurrent = (int)rDocument.GetField("Ep").GetField("nCurrent").n;
            sCp.uMaximum = (int)rDocument.GetField("Cp").GetField("nMaximum").n;
            sCp.uCurrent = (int)rDocument.GetField("Cp").GetField("nCurrent").n;
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
            nSlot = (int)rDocument.GetField("nSlot").n;
            nBlock = (int)rDocument.GetField("nBlock").n;
            nCountdown = (int)rDocument.GetField("nCountdown").n;

            // aBlock is a plain array of numbers, reached through the string indexer rather than
            // GetField. Its elements are not objects, so there is no empty-object check, and every
            // entry becomes one uint in the same order.
            ION.Engine.JsonDocument rBlockDoc = rDocument["aBlock"];
            aBlock = new uint[rBlockDoc.list.Count];

            ION.Engine.JsonDocument rIndexDoc = null;

            for (int i = 0; i < aBlock.Length; i++)
            {
                rIndexDoc = rBlockDoc[i];
                CDebugRule.Assert(rIndexDoc != null);
                aBlock[i] = (uint)rIndexDoc.n;
            }
        }
    }

    /// <summary>
    /// nEp and nCountdown arrive together with the land key as flat ints.
    /// </summary>
    public struct DTOC_LAND_CHARGE
    {
        public uint pkLand;
        public int nEp;
        public int nCountdown;

        public DTOC_LAND_CHARGE(ION.Engine.JsonDocument rDocument)
        {
            pkLand = (uint)rDocument.GetField("pkLand").n;
            nEp = (int)rDocument.GetField("nEp").n;
            nCountdown = (int)rDocument.GetField("nCountdown").n;
        }
    }

    /// <summary>
    /// The response carries the land key, a block index and the Money object, read with the same
    /// nGem and nGold keys as the other Money readers.
    /// </summary>
    public struct DTOC_LAND_EXTEND
    {
        public uint pkLand;
        public uint idxBlock;
        public PRICE_MONEY sMoney;

        public DTOC_LAND_EXTEND(ION.Engine.JsonDocument rDocument)
        {
            pkLand = (uint)rDocument.GetField("pkLand").n;
            idxBlock = (uint)rDocument.GetField("idxBlock").n;
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
        }
    }

    /// <summary>
    /// idxDaily matches the key that DTOC_ACCOUNT_LOGIN also reads.
    /// </summary>
    public struct DTOC_LAND_REWARD
    {
        public uint idxDaily;
        public PRICE_MONEY sMoney;
        public LIST_ITEM_DATA[] aItem;

        public DTOC_LAND_REWARD(ION.Engine.JsonDocument rDocument)
        {
            idxDaily = (uint)rDocument.GetField("idxDaily").n;
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;

            ION.Engine.JsonDocument rItemDoc = rDocument.GetField("aItem");
            aItem = new LIST_ITEM_DATA[rItemDoc.list.Count];

            ION.Engine.JsonDocument rI = null;

            for (int i = 0; i < aItem.Length; i++)
            {
                rI = rItemDoc[i];

                CDebugRule.Assert( rI != null );

                // An empty item object clears aItem and returns. idxDaily and sMoney are already
                // set by then, so the rest of the response is kept.
                if (rI.keys.Count <= 0)
                {
                    aItem = new LIST_ITEM_DATA[0];
                    return;
                }

                aItem[i].pkItem = (uint)rI.GetField("pkItem").n;
                aItem[i].idxItem = (uint)rI.GetField("idxItem").n;
                aItem[i].eCauseType = (CAUSE_TYPE)(int)rI.GetField("eCauseType").n;
                aItem[i].nLevel = (int)rI.GetField("nLevel").n;
                aItem[i].nNumber = (int)rI.GetField("nNumber").n;

                ION.Engine.JsonDocument rSocketDoc = rI["aSocket"];
                // aSocket always gets five slots, filled from the first five entries of the item's
                // aSocket array whatever length the server sends. Its count does not come from
                // list.Count, as the outer lists' counts do.
                aItem[i].aSocket = new uint[5];

                ION.Engine.JsonDocument rIndexDoc = null;

                for (int j = 0; j < aItem[i].aSocket.Length; j++)
                {
                    rIndexDoc = rSocketDoc[j];
                    CDebugRule.Assert(rIndexDoc != null);
                    aItem[i].aSocket[j] = (uint)rIndexDoc.n;
                }
            }
        }
    }

    /// <summary>
    /// The land key arrives together with an Address object, whose strHost and nPort fill
    /// sAddressData.
    /// </summary>
    public struct DTOC_LAND_READY
    {
        public uint pkLand;
        public LIST_ADDRESS_DATA sAddressData;

        public DTOC_LAND_READY(ION.Engine.JsonDocument rDocument)
        {
            pkLand = (uint)rDocument.GetField("pkLand").n;

            ION.Engine.JsonDocument rAddressMap = rDocument.GetField("Address");
            sAddressData.strHost = rAddressMap.GetField("strHost").str;
            sAddressData.nPort = (int)rAddressMap.GetField("nPort").n;
        }
    }

    public struct DTOC_LAND_RETURN
    {
        public uint pkAccount;

        public DTOC_LAND_RETURN(ION.Engine.JsonDocument rDocument)
        {
            pkAccount = (uint)rDocument.GetField("pkAccount").n;
        }
    }

    /// <summary>
    /// Decodes a mission list, each mission with an optional goal list nested inside it.
    /// </summary>
    public struct DTOC_LAND_GROW
    {
        public uint pkLand;
        public LIST_MISSION_DATA[] aMission;

        public DTOC_LAND_GROW(ION.Engine.JsonDocument rDocument)
        {
            pkLand = (uint)rDocument.GetField("pkLand").n;

            ION.Engine.JsonDocument rMissionDoc = rDocument.GetField("aMission");
            aMission = new LIST_MISSION_DATA[rMissionDoc.list.Count];

            ION.Engine.JsonDocument rM = null;

            for (int i = 0; i < aMission.Length; i++)
            {
                rM = rMissionDoc[i];

                CDebugRule.Assert( rM != null );

                if (rM.keys.Count <= 0)
                {
                    aMission = new LIST_MISSION_DATA[0];
                    return;
                }

                aMission[i].pkMission = (uint)rM.GetField("pkMission").n;
                aMission[i].pkAvatar = (uint)rM.GetField("pkAvatar").n;
                aMission[i].idxMission = (uint)rM.GetField("idxMission").n;

                // A mission without an aGoal key keeps its three keys and leaves aGoal null, the
                // default for an array field in a new array element. Depending on the response,
                // aGoal here can therefore be null as well as empty.
                if (rM.HasField("aGoal") == false)
                    continue;

                ION.Engine.JsonDocument rGoalDoc = rM.GetField("aGoal");
                aMission[i].aGoal = new LIST_GOAL_DATA[rGoalDoc.list.Count];

                ION.Engine.JsonDocument rG = null;

                for (int j = 0; j < aMission[i].aGoal.Length; j++)
                {
                    rG = rGoalDoc[j];

                    CDebugRule.Assert( rG != null );

                    // An empty goal object replaces this mission's goal array with a zero-length
                    // one. The continue then tests j against the new length 0, so the inner loop
                    // ends. This does not return, so the remaining missions are still decoded. For
                    // example, goals that are full, empty, then full leave aGoal empty.
                    if (rG.keys.Count <= 0)
                    {
                        aMission[i].aGoal = new LIST_GOAL_DATA[0];
                        continue;
                    }

                    aMission[i].aGoal[j].idxGoal = (uint)rG.GetField("idxGoal").n;
                    aMission[i].aGoal[j].nStep = (int)rG.GetField("nStep").n;
                    aMission[i].aGoal[j].bComplete = rG.GetField("bComplete").b;
                }
            }
        }
    }

    /// <summary>
    /// As in DTOC_ACCOUNT_LOAD, the body is a bare array of unit objects, and an empty object
    /// anywhere leaves aUnit empty.
    /// </summary>
    public struct DTOC_UNIT_LOAD
    {
        public LIST_UNIT_DATA[] aUnit;

        public DTOC_UNIT_LOAD(ION.Engine.JsonDocument rDocument)
        {
            aUnit = new LIST_UNIT_DATA[rDocument.list.Count];

            ION.Engine.JsonDocument rUnitDoc = null;

            for (int i = 0; i < aUnit.Length; i++)
            {
                rUnitDoc = rDocument[i];
                
                CDebugRule.Assert( rUnitDoc != null );

                if (rUnitDoc.keys.Count <= 0)
                {
                    aUnit = new LIST_UNIT_DATA[0];
                    return;
                }

                aUnit[i].pkUnit = (uint)rUnitDoc.GetField("pkUnit").n;
                aUnit[i].idxItem = (uint)rUnitDoc.GetField("idxItem").n;
                aUnit[i].eStateType = (UNIT_STATE_TYPE)(int)rUnitDoc.GetField("eStateType").n;
                aUnit[i].nLevel = (int)rUnitDoc.GetField("nLevel").n;
                // The location comes from three separate keys, fX, fY and fZ, each cast to float.
                // The build, relocate and rebuild responses read the same three keys.
                aUnit[i].pt3dLocation.x = (float)rUnitDoc.GetField("fX").n;
                aUnit[i].pt3dLocation.y = (float)rUnitDoc.GetField("fY").n;
                aUnit[i].pt3dLocation.z = (float)rUnitDoc.GetField("fZ").n;
                aUnit[i].eRotateType = (UNIT_ROTATE_TYPE)(int)rUnitDoc.GetField("eRotateType").n;
                aUnit[i].nCountdown = (int)rUnitDoc.GetField("nCountdown").n;
            }
        }
    }

    /// <summary>
    /// This response carries the unit's index, level, placement and rotation, plus an int nKey and
    /// the Money object.
    /// </summary>
    public struct DTOC_UNIT_BUILD
    {
        public uint pkUnit;
        public uint idxItem;
        public int nLevel;
        public POINT_3D<float> pt3dLocation;
        public UNIT_ROTATE_TYPE eRotateType;
        public int nKey;
        public PRICE_MONEY sMoney;

        public DTOC_UNIT_BUILD(ION.Engine.JsonDocument rDocument)
        {
            pkUnit = (uint)rDocument.GetField("pkUnit").n;
            idxItem = (uint)rDocument.GetField("idxItem").n;
            nLevel = (int)rDocument.GetField("nLevel").n;
            pt3dLocation.x = (float)rDocument.GetField("fX").n;
            pt3dLocation.y = (float)rDocument.GetField("fY").n;
            pt3dLocation.z = (float)rDocument.GetField("fZ").n;
            eRotateType = (UNIT_ROTATE_TYPE)(int)rDocument.GetField("eRotateType").n;
            nKey = (int)rDocument.GetField("nKey").n;
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
        }
    }

    /// <summary>
    /// The unit key arrives together with the Money object, with no item or position.
    /// </summary>
    public struct DTOC_UNIT_DEMOLISH
    {
        public uint pkUnit;
        public PRICE_MONEY sMoney;

        public DTOC_UNIT_DEMOLISH(ION.Engine.JsonDocument rDocument)
        {
            pkUnit = (uint)rDocument.GetField("pkUnit").n;
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
        }
    }

    /// <summary>
    /// Reads the unit key, its item index and the Money object.
    /// </summary>
    public struct DTOC_UNIT_REPAIR
    {
        public uint pkUnit;
        public uint idxItem;
        public PRICE_MONEY sMoney;

        public DTOC_UNIT_REPAIR(ION.Engine.JsonDocument rDocument)
        {
            pkUnit = (uint)rDocument.GetField("pkUnit").n;
            idxItem = (uint)rDocument.GetField("idxItem").n;
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
        }
    }

    /// <summary>
    /// This response has no Money object, only the unit key, item index and new level.
    /// </summary>
    public struct DTOC_UNIT_UPGRADE
    {
        public uint pkUnit;
        public uint idxItem;
        public int nLevel;

        public DTOC_UNIT_UPGRADE(ION.Engine.JsonDocument rDocument)
        {
            pkUnit = (uint)rDocument.GetField("pkUnit").n;
            idxItem = (uint)rDocument.GetField("idxItem").n;
            nLevel = (int)rDocument.GetField("nLevel").n;
        }
    }

    /// <summary>
    /// Only the position and rotation are read, with no item, level or money.
    /// </summary>
    public struct DTOC_UNIT_RELOCATE
    {
        public uint pkUnit;
        public POINT_3D<float> pt3dLocation;
        public UNIT_ROTATE_TYPE eRotateType;

        public DTOC_UNIT_RELOCATE(ION.Engine.JsonDocument rDocument)
        {
            pkUnit = (uint)rDocument.GetField("pkUnit").n;
            pt3dLocation.x = (float)rDocument.GetField("fX").n;
            pt3dLocation.y = (float)rDocument.GetField("fY").n;
            pt3dLocation.z = (float)rDocument.GetField("fZ").n;
            eRotateType = (UNIT_ROTATE_TYPE)(int)rDocument.GetField("eRotateType").n;
        }
    }

    /// <summary>
    /// This is the fullest unit state among these responses. It adds pkItem and nKey to the fields
    /// DTOC_UNIT_LOAD reads for each unit.
    /// </summary>
    public struct DTOC_UNIT_REBUILD
    {
        public uint pkUnit;
        public uint idxItem;
        public UNIT_STATE_TYPE eStateType;
        public int nLevel;
        public int nCountdown;
        public POINT_3D<float> pt3dLocation;
        public UNIT_ROTATE_TYPE eRotateType;
        public uint pkItem;
        public int nKey;

        public DTOC_UNIT_REBUILD(ION.Engine.JsonDocument rDocument)
        {
            pkUnit = (uint)rDocument.GetField("pkUnit").n;
            idxItem = (uint)rDocument.GetField("idxItem").n;
            eStateType = (UNIT_STATE_TYPE)(int)rDocument.GetField("eStateType").n;
            nLevel = (int)rDocument.GetField("nLevel").n;
            nCountdown = (int)rDocument.GetField("nCountdown").n;
            pt3dLocation.x = (float)rDocument.GetField("fX").n;
            pt3dLocation.y = (float)rDocument.GetField("fY").n;
            pt3dLocation.z = (float)rDocument.GetField("fZ").n;
            eRotateType = (UNIT_ROTATE_TYPE)(int)rDocument.GetField("eRotateType").n;
            pkItem = (uint)rDocument.GetField("pkItem").n;
            nKey = (int)rDocument.GetField("nKey").n;
        }
    }
}
