/*
 * Turns parsed JsonDocument trees into flat value structs for unit and work operations, one struct
 * per message shape. Each constructor reads its fields by fixed key name. Numeric nodes become
 * uint, int or enum values, boolean nodes become bool, and nested objects such as Money, Xp, Ep,
 * Hp and Mp are copied into their matching sub-structs. Lists are read by sizing an array to the
 * node's list count and filling it element by element, and an element with no keys is taken as the
 * marker for an empty list. The structs share no state, and each is fully built by one constructor
 * call on its document.
 */
namespace ION.Rule
{
    using ION.Engine;

    public struct DTOC_UNIT_RECALL
    {
        /// <summary>
        /// Every value is looked up by its exact key string, so the document's keys must match
        /// these names character for character. Nested objects are reached by chaining GetField.
        /// Scalar reads take the node's numeric value n and cast it to the field's type.
        /// </summary>
        public DTOC_UNIT_RECALL(JsonDocument rDocument)
        {
            pkUnit = (uint)rDocument.GetField("pkUnit").n;
            pkItem = (uint)rDocument.GetField("pkItem").n;
            idxItem = (uint)rDocument.GetField("idxItem").n;
            // The number is first cut to an int and then reinterpreted as CAUSE_TYPE with no range
            // check. A number that matches no defined member still produces an enum value, so code
            // that switches on eCauseType needs a default branch.
            eCauseType = (CAUSE_TYPE)(int)rDocument.GetField("eCauseType").n;
            nLevel = (int)rDocument.GetField("nLevel").n;
            nNumber = (int)rDocument.GetField("nNumber").n;
        }

        public uint pkUnit;
        public uint pkItem;
        public uint idxItem;
        public CAUSE_TYPE eCauseType;
        public int nLevel;
        public int nNumber;
    }

    public struct DTOC_UNIT_CHARGE
    {
        /// <summary>
        /// The Money object is looked up once per coin field. nGem fills uGem and nGold fills
        /// uGold, so the JSON key and the struct field differ only in prefix; keep both in step
        /// when renaming either.
        /// </summary>
        public DTOC_UNIT_CHARGE(JsonDocument rDocument)
        {
            pkUnit = (uint)rDocument.GetField("pkUnit").n;
            // UNIT_STATE_TYPE is cast through int in the same unchecked way as CAUSE_TYPE, so any
            // integer in the document becomes a state value.
            eStateType = (UNIT_STATE_TYPE)(int)rDocument.GetField("eStateType").n;
            nCountdown = (int)rDocument.GetField("nCountdown").n;
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
        }

        public uint pkUnit;
        public UNIT_STATE_TYPE eStateType;
        public int nCountdown;
        public PRICE_MONEY sMoney;
    }

    public struct DTOC_UNIT_REWARD
    {
        /// <summary>
        /// Reads scalar keys, three nested objects and the aMission list, whose elements may each
        /// carry their own aGoal list. The mission and goal parsing here is repeated verbatim in
        /// DTOC_WORK_HARVEST and DTOC_WORK_WITHDRAW, so a change to the list rules belongs in all
        /// three.
        /// </summary>
        public DTOC_UNIT_REWARD(JsonDocument rDocument)
        {
            pkUnit = (uint)rDocument.GetField("pkUnit").n;
            eStateType = (UNIT_STATE_TYPE)(int)rDocument.GetField("eStateType").n;
            nLevel = (int)rDocument.GetField("nLevel").n;
            // Xp and Ep are objects holding nMaximum and nCurrent, and each pair lands in a
            // LIMIT_POINT. For example, an Xp object with nMaximum 100 and nCurrent 40 gives
            // sXp.uMaximum 100 and sXp.uCurrent 40.
            sXp.uMaximum = (int)rDocument.GetField("Xp").GetField("nMaximum").n;
            sXp.uCurrent = (int)rDocument.GetField("Xp").GetField("nCurrent").n;
            sEp.uMaximum = (int)rDocument.GetField("Ep").GetField("nMaximum").n;
            sEp.uCurrent = (int)rDocument.GetField("Ep").GetField("nCurrent").n;
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
            JsonDocument temp = rDocument.GetField("aMission");
            // The array length comes from the list node's count before any element is inspected,
            // so a list of three mission objects allocates three default-initialised slots.
            aMission = new LIST_MISSION_DATA[temp.list.Count];
            JsonDocument subdoc = null;
            for (int i = 0; i < aMission.Length; i++)
            {
                subdoc = temp[i];
                CDebugRule.Assert(subdoc != null);
                // An element with no keys is the placeholder for an empty list. The whole array is
                // swapped for a zero-length one, which also ends the loop because i is no longer
                // below Length. A list holding only one empty object therefore gives zero
                // missions. If the empty object follows real entries, those entries are discarded
                // with the old array.
                if (subdoc.keys.Count > 0)
                {
                    aMission[i].pkMission = (uint)subdoc.GetField("pkMission").n;
                    aMission[i].pkAvatar = (uint)subdoc.GetField("pkAvatar").n;
                    aMission[i].idxMission = (uint)subdoc.GetField("idxMission").n;
                    // aGoal is optional. When the key is absent, that mission's aGoal keeps its
                    // default value, a null array reference, so readers must check for null as
                    // well as for zero length.
                    if (subdoc.HasField("aGoal"))
                    {
                        JsonDocument subtemp = subdoc.GetField("aGoal");
                        aMission[i].aGoal = new LIST_GOAL_DATA[subtemp.list.Count];
                        JsonDocument subsubdoc = null;
                        for (int j = 0; j < aMission[i].aGoal.Length; j++)
                        {
                            subsubdoc = subtemp[j];
                            CDebugRule.Assert(subsubdoc != null);
                            // The same empty-marker rule applies one level down. An empty goal
                            // object replaces only this mission's aGoal with a zero-length array
                            // and stops the goal loop, while the outer mission loop carries on
                            // with the next mission.
                            if (subsubdoc.keys.Count > 0)
                            {
                                aMission[i].aGoal[j].idxGoal = (uint)subsubdoc.GetField("idxGoal").n;
                                aMission[i].aGoal[j].nStep = (int)subsubdoc.GetField("nStep").n;
                                aMission[i].aGoal[j].bComplete = subsubdoc.GetField("bComplete").b;
                            }
                            else//for init
                                aMission[i].aGoal = new LIST_GOAL_DATA[0];
                        }
                    }
                }
                else//for init
                    aMission = new LIST_MISSION_DATA[0];
            }
            // nXp is a separate top-level number, distinct from the Xp object read above. sXp
            // receives that object's maximum and current values, and nXp receives this plain
            // value.
            nXp = (int)rDocument.GetField("nXp").n;
            nCountdown = (int)rDocument.GetField("nCountdown").n;
            bResult = rDocument.GetField("bResult").b;
        }

        public uint pkUnit;
        public UNIT_STATE_TYPE eStateType;
        public int nLevel;
        public LIMIT_POINT sXp;
        public LIMIT_POINT sEp;
        public PRICE_MONEY sMoney;
        /// <summary>
        /// The constructor always assigns a non-null array here, zero-length at the least, but an
        /// individual mission's aGoal can still be null when its key was missing.
        /// </summary>
        public LIST_MISSION_DATA[] aMission;
        public int nXp;
        public int nCountdown;
        public bool bResult;
    }

    public struct DTOC_UNIT_ACCELERATE
    {
        /// <summary>
        /// Has the same shape as DTOC_UNIT_CHARGE without the state type: the unit key, a countdown
        /// and the Money pair read the same way.
        /// </summary>
        public DTOC_UNIT_ACCELERATE(JsonDocument rDocument)
        {
            pkUnit = (uint)rDocument.GetField("pkUnit").n;
            nCountdown = (int)rDocument.GetField("nCountdown").n;
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
        }

        public uint pkUnit;
        public int nCountdown;
        public PRICE_MONEY sMoney;
    }

    public struct DTOC_WORK_LOAD
    {
        /// <summary>
        /// Unlike every other constructor in this file, this one treats the document itself as the
        /// list. rDocument is indexed directly and sized by its own list count, so the root node
        /// must be an array of work objects rather than an object with named keys.
        /// </summary>
        public DTOC_WORK_LOAD(JsonDocument rDocument)
        {
            aWork = new LIST_WORK_DATA[rDocument.list.Count];
            JsonDocument subdoc = null;
            for (int i = 0; i < aWork.Length; i++)
            {
                subdoc = rDocument[i];
                CDebugRule.Assert(subdoc != null);
                // An empty object at any index resets aWork to zero length and ends the loop. A
                // root list holding just one empty object therefore loads no work entries.
                if (subdoc.keys.Count > 0)
                {
                    aWork[i].pkWork = (uint)subdoc.GetField("pkWork").n;
                    aWork[i].pkUnit = (uint)subdoc.GetField("pkUnit").n;
                    // pkAvatar is the only optional key in this struct. A missing pkAvatar leaves
                    // the entry with 0, while every other key is read without a presence check.
                    aWork[i].pkAvatar = subdoc.HasField("pkAvatar") ? (uint)subdoc.GetField("pkAvatar").n : 0;
                    aWork[i].idxWork = (uint)subdoc.GetField("idxWork").n;
                    aWork[i].nCountdown = (int)subdoc.GetField("nCountdown").n;
                }
                else//for init
                    aWork = new LIST_WORK_DATA[0];
            }
        }

        public LIST_WORK_DATA[] aWork;
    }

    public struct DTOC_WORK_COST
    {
        /// <summary>
        /// The aItem list here uses LIST_ITEM_FORM, which receives only pkItem and nNumber, unlike
        /// the fuller LIST_ITEM_DATA records read by the harvest struct.
        /// </summary>
        public DTOC_WORK_COST(JsonDocument rDocument)
        {
            pkUnit = (uint)rDocument.GetField("pkUnit").n;
            idxWork = (uint)rDocument.GetField("idxWork").n;
            nEp = (int)rDocument.GetField("nEp").n;
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
            JsonDocument temp = rDocument.GetField("aItem");
            aItem = new LIST_ITEM_FORM[temp.list.Count];
            JsonDocument subdoc = null;
            for (int i = 0; i < aItem.Length; i++)
            {
                subdoc = temp[i];
                CDebugRule.Assert(subdoc != null);
                // Same empty-marker rule as the mission lists: an element with no keys leaves
                // aItem zero-length and stops the loop.
                if (subdoc.keys.Count > 0)
                {
                    aItem[i].pkItem = (uint)subdoc.GetField("pkItem").n;
                    aItem[i].nNumber = (int)subdoc.GetField("nNumber").n;
                }
                else//for init
                    aItem = new LIST_ITEM_FORM[0];
            }
        }

        public uint pkUnit;
        public uint idxWork;
        public int nEp;
        public PRICE_MONEY sMoney;
        public LIST_ITEM_FORM[] aItem;
    }

    public struct DTOC_WORK_PRODUCE
    {
        public DTOC_WORK_PRODUCE(JsonDocument rDocument)
        {
            // Carries only three keys, the work, unit and index, with no nested objects or lists.
            pkWork = (uint)rDocument.GetField("pkWork").n;
            pkUnit = (uint)rDocument.GetField("pkUnit").n;
            idxWork = (uint)rDocument.GetField("idxWork").n;
        }

        public uint pkWork;
        public uint pkUnit;
        public uint idxWork;
    }

    public struct DTOC_WORK_HARVEST
    {
        /// <summary>
        /// Combines the reward-style level, Xp, Ep and Money reads with two lists. aItem holds full
        /// item records that each have a socket array, and aMission has optional goal lists parsed
        /// by the same rules as in DTOC_UNIT_REWARD.
        /// </summary>
        public DTOC_WORK_HARVEST(JsonDocument rDocument)
        {
            pkWork = (uint)rDocument.GetField("pkWork").n;
            nLevel = (int)rDocument.GetField("nLevel").n;
            sXp.uMaximum = (int)rDocument.GetField("Xp").GetField("nMaximum").n;
            sXp.uCurrent = (int)rDocument.GetField("Xp").GetField("nCurrent").n;
            sEp.uMaximum = (int)rDocument.GetField("Ep").GetField("nMaximum").n;
            sEp.uCurrent = (int)rDocument.GetField("Ep").GetField("nCurrent").n;
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
            JsonDocument temp = rDocument.GetField("aItem");
            aItem = new LIST_ITEM_DATA[temp.list.Count];
            JsonDocument subdoc = null;
            for (int i = 0; i < aItem.Length; i++)
            {
                subdoc = temp[i];
                CDebugRule.Assert(subdoc != null);
                if (subdoc.keys.Count > 0)
                {
                    aItem[i].pkItem = (uint)subdoc.GetField("pkItem").n;
                    aItem[i].idxItem = (uint)subdoc.GetField("idxItem").n;
                    aItem[i].eCauseType = (CAUSE_TYPE)(int)subdoc.GetField("eCauseType").n;
                    aItem[i].nLevel = (int)subdoc.GetField("nLevel").n;
                    aItem[i].nNumber = (int)subdoc.GetField("nNumber").n;
                    // aSocket is reached with the indexer rather than GetField. Its array is sized
                    // to 5 whatever the node's list count, so the loop below always reads indexes
                    // 0 to 4 and asserts that each one is non-null.
                    JsonDocument subtemp = subdoc["aSocket"];
                    aItem[i].aSocket = new uint[5];
                    JsonDocument subsubdoc = null;
                    for (int j = 0; j < aItem[i].aSocket.Length; j++)
                    {
                        subsubdoc = subtemp[j];
                        CDebugRule.Assert(subsubdoc != null);
                        // Socket entries are bare numbers, not objects, so each value is taken
                        // straight from the entry's n with no empty-object check.
                        aItem[i].aSocket[j] = (uint)subsubdoc.n;
                    }
                }
                else//for init
                    aItem = new LIST_ITEM_DATA[0];
            }
            // temp and subdoc are reused for the second list. Setting subdoc to null does not
            // affect the result, because every iteration assigns it before reading it.
            temp = rDocument.GetField("aMission");
            aMission = new LIST_MISSION_DATA[temp.list.Count];
            subdoc = null;
            for (int i = 0; i < aMission.Length; i++)
            {
                subdoc = temp[i];
                CDebugRule.Assert(subdoc != null);
                if (subdoc.keys.Count > 0)
                {
                    aMission[i].pkMission = (uint)subdoc.GetField("pkMission").n;
                    aMission[i].pkAvatar = (uint)subdoc.GetField("pkAvatar").n;
                    aMission[i].idxMission = (uint)subdoc.GetField("idxMission").n;
                    if (subdoc.HasField("aGoal"))
                    {
                        JsonDocument subtemp = subdoc.GetField("aGoal");
                        aMission[i].aGoal = new LIST_GOAL_DATA[subtemp.list.Count];
                        JsonDocument subsubdoc = null;
                        for (int j = 0; j < aMission[i].aGoal.Length; j++)
                        {
                            subsubdoc = subtemp[j];
                            CDebugRule.Assert(subsubdoc != null);
                            if (subsubdoc.keys.Count > 0)
                            {
                                aMission[i].aGoal[j].idxGoal = (uint)subsubdoc.GetField("idxGoal").n;
                                aMission[i].aGoal[j].nStep = (int)subsubdoc.GetField("nStep").n;
                                aMission[i].aGoal[j].bComplete = subsubdoc.GetField("bComplete").b;
                            }
                            else//for init
                                aMission[i].aGoal = new LIST_GOAL_DATA[0];
                        }
                    }
                }
                else//for init
                    aMission = new LIST_MISSION_DATA[0];
            }
            // nXp and bResult are read only after both lists have been parsed, and they come from
            // the root document, not from either list.
            nXp = (int)rDocument.GetField("nXp").n;
            bResult = rDocument.GetField("bResult").b;
        }

        public uint pkWork;
        public int nLevel;
        public LIMIT_POINT sXp;
        public LIMIT_POINT sEp;
        public PRICE_MONEY sMoney;
        public LIST_ITEM_DATA[] aItem;
        public LIST_MISSION_DATA[] aMission;
        public int nXp;
        public bool bResult;
    }

    public struct DTOC_WORK_JOIN
    {
        public DTOC_WORK_JOIN(JsonDocument rDocument)
        {
            // Each key is read straight from the root. The Money object is split into its two coin
            // fields as in the other cost-bearing structs.
            pkUnit = (uint)rDocument.GetField("pkUnit").n;
            pkAvatar = (uint)rDocument.GetField("pkAvatar").n;
            idxWork = (uint)rDocument.GetField("idxWork").n;
            nEp = (int)rDocument.GetField("nEp").n;
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
        }

        public uint pkUnit;
        public uint pkAvatar;
        public uint idxWork;
        public int nEp;
        public PRICE_MONEY sMoney;
    }

    public struct DTOC_WORK_TRAIN
    {
        public DTOC_WORK_TRAIN(JsonDocument rDocument)
        {
            // Like DTOC_WORK_PRODUCE, but it adds the avatar key.
            pkWork = (uint)rDocument.GetField("pkWork").n;
            pkUnit = (uint)rDocument.GetField("pkUnit").n;
            pkAvatar = (uint)rDocument.GetField("pkAvatar").n;
            idxWork = (uint)rDocument.GetField("idxWork").n;
        }

        public uint pkWork;
        public uint pkUnit;
        public uint pkAvatar;
        public uint idxWork;
    }

    public struct DTOC_WORK_WITHDRAW
    {
        public DTOC_WORK_WITHDRAW(JsonDocument rDocument)
        {
            // Reads four LIMIT_POINT objects in the key order Ep, Xp, Hp, Mp. This differs from
            // the field declaration order, which is harmless since each key maps to its own field
            // by name.
            pkWork = (uint)rDocument.GetField("pkWork").n;
            pkAvatar = (uint)rDocument.GetField("pkAvatar").n;
            nLevel = (int)rDocument.GetField("nLevel").n;
            sEp.uMaximum = (int)rDocument.GetField("Ep").GetField("nMaximum").n;
            sEp.uCurrent = (int)rDocument.GetField("Ep").GetField("nCurrent").n;
            sXp.uMaximum = (int)rDocument.GetField("Xp").GetField("nMaximum").n;
            sXp.uCurrent = (int)rDocument.GetField("Xp").GetField("nCurrent").n;
            sHp.uMaximum = (int)rDocument.GetField("Hp").GetField("nMaximum").n;
            sHp.uCurrent = (int)rDocument.GetField("Hp").GetField("nCurrent").n;
            sMp.uMaximum = (int)rDocument.GetField("Mp").GetField("nMaximum").n;
            sMp.uCurrent = (int)rDocument.GetField("Mp").GetField("nCurrent").n;
            JsonDocument temp = rDocument.GetField("aSkill");
            // aSkill follows the same empty-marker rule as the other lists, so a list holding only
            // one empty object gives zero skills.
            aSkill = new LIST_SKILL_DATA[temp.list.Count];
            JsonDocument subdoc = null;
            for (int i = 0; i < aSkill.Length; i++)
            {
                subdoc = temp[i];
                CDebugRule.Assert(subdoc != null);
                if (subdoc.keys.Count > 0)
                {
                    aSkill[i].pkSkill = (uint)subdoc.GetField("pkSkill").n;
                    aSkill[i].idxSkill = (uint)subdoc.GetField("idxSkill").n;
                    aSkill[i].nLevel = (int)subdoc.GetField("nLevel").n;
                }
                else//for init
                    aSkill = new LIST_SKILL_DATA[0];
            }
            // This mission list is parsed exactly as in DTOC_UNIT_REWARD, including a null aGoal
            // when a mission has no aGoal key.
            temp = rDocument.GetField("aMission");
            aMission = new LIST_MISSION_DATA[temp.list.Count];
            subdoc = null;
            for (int i = 0; i < aMission.Length; i++)
            {
                subdoc = temp[i];
                CDebugRule.Assert(subdoc != null);
                if (subdoc.keys.Count > 0)
                {
                    aMission[i].pkMission = (uint)subdoc.GetField("pkMission").n;
                    aMission[i].pkAvatar = (uint)subdoc.GetField("pkAvatar").n;
                    aMission[i].idxMission = (uint)subdoc.GetField("idxMission").n;
                    if (subdoc.HasField("aGoal"))
                    {
                        JsonDocument subtemp = subdoc.GetField("aGoal");
                        aMission[i].aGoal = new LIST_GOAL_DATA[subtemp.list.Count];
                        JsonDocument subsubdoc = null;
                        for (int j = 0; j < aMission[i].aGoal.Length; j++)
                        {
                            subsubdoc = subtemp[j];
                            CDebugRule.Assert(subsubdoc != null);
                            if (subsubdoc.keys.Count > 0)
                            {
                                aMission[i].aGoal[j].idxGoal = (uint)subsubdoc.GetField("idxGoal").n;
                                aMission[i].aGoal[j].nStep = (int)subsubdoc.GetField("nStep").n;
                                aMission[i].aGoal[j].bComplete = subsubdoc.GetField("bComplete").b;
                            }
                            else//for init
                                aMission[i].aGoal = new LIST_GOAL_DATA[0];
                        }
                    }
                }
                else//for init
                    aMission = new LIST_MISSION_DATA[0];
            }
            nXp = (int)rDocument.GetField("nXp").n;
            bResult = rDocument.GetField("bResult").b;
        }

        public uint pkWork;
        public uint pkAvatar;
        public int nLevel;
        public LIMIT_POINT sEp;
        public LIMIT_POINT sXp;
        public LIMIT_POINT sHp;
        public LIMIT_POINT sMp;
        public LIST_SKILL_DATA[] aSkill;
        public LIST_MISSION_DATA[] aMission;
        public int nXp;
        public bool bResult;
    }

    public struct DTOC_WORK_ENCHANT
    {
        /// <summary>
        /// The top-level aSocket here is sized from the node's own list count, unlike the fixed
        /// five-slot sockets inside item records. For example, a socket list of 3, 0, 7 gives a
        /// three-element array holding those values.
        /// </summary>
        public DTOC_WORK_ENCHANT(JsonDocument rDocument)
        {
            pkItem = (uint)rDocument.GetField("pkItem").n;
            nLevel = (int)rDocument.GetField("nLevel").n;
            JsonDocument temp = rDocument["aSocket"];
            aSocket = new uint[temp.list.Count];
            JsonDocument subdoc = null;
            for (int i = 0; i < aSocket.Length; i++)
            {
                subdoc = temp[i];
                CDebugRule.Assert(subdoc != null);
                // Socket entries carry no keys, so there is no empty-object marker. An empty
                // socket list simply gives a zero-length array.
                aSocket[i] = (uint)subdoc.n;
            }
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
            temp = rDocument.GetField("aItem");
            aItem = new LIST_ITEM_FORM[temp.list.Count];
            subdoc = null;
            for (int i = 0; i < aItem.Length; i++)
            {
                subdoc = temp[i];
                CDebugRule.Assert(subdoc != null);
                if (subdoc.keys.Count > 0)
                {
                    aItem[i].pkItem = (uint)subdoc.GetField("pkItem").n;
                    aItem[i].nNumber = (int)subdoc.GetField("nNumber").n;
                }
                else//for init
                    aItem = new LIST_ITEM_FORM[0];
            }
        }

        public uint pkItem;
        public int nLevel;
        public uint[] aSocket;
        public PRICE_MONEY sMoney;
        public LIST_ITEM_FORM[] aItem;
    }

    public struct DTOC_WORK_INTENSIFY
    {
        public DTOC_WORK_INTENSIFY(JsonDocument rDocument)
        {
            // Parsed the same way as DTOC_WORK_ENCHANT: an item key, a level, a count-sized socket
            // array, the Money pair and an aItem list of key and count pairs.
            pkItem = (uint)rDocument.GetField("pkItem").n;
            nLevel = (int)rDocument.GetField("nLevel").n;
            JsonDocument temp = rDocument["aSocket"];
            aSocket = new uint[temp.list.Count];
            JsonDocument subdoc = null;
            for (int i = 0; i < aSocket.Length; i++)
            {
                subdoc = temp[i];
                CDebugRule.Assert(subdoc != null);
                aSocket[i] = (uint)subdoc.n;
            }
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
            temp = rDocument.GetField("aItem");
            aItem = new LIST_ITEM_FORM[temp.list.Count];
            subdoc = null;
            for (int i = 0; i < aItem.Length; i++)
            {
                subdoc = temp[i];
                CDebugRule.Assert(subdoc != null);
                if (subdoc.keys.Count > 0)
                {
                    aItem[i].pkItem = (uint)subdoc.GetField("pkItem").n;
                    aItem[i].nNumber = (int)subdoc.GetField("nNumber").n;
                }
                else//for init
                    aItem = new LIST_ITEM_FORM[0];
            }
        }

        public uint pkItem;
        public int nLevel;
        public uint[] aSocket;
        public PRICE_MONEY sMoney;
        public LIST_ITEM_FORM[] aItem;
    }

    public struct DTOC_WORK_REINFORCE
    {
        public DTOC_WORK_REINFORCE(JsonDocument rDocument)
        {
            // Same layout as the intensify struct but without the aItem list, so no empty-marker
            // handling is needed beyond the sockets.
            pkItem = (uint)rDocument.GetField("pkItem").n;
            nLevel = (int)rDocument.GetField("nLevel").n;
            JsonDocument temp = rDocument["aSocket"];
            aSocket = new uint[temp.list.Count];
            JsonDocument subdoc = null;
            for (int i = 0; i < aSocket.Length; i++)
            {
                subdoc = temp[i];
                CDebugRule.Assert(subdoc != null);
                aSocket[i] = (uint)subdoc.n;
            }
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
        }

        public uint pkItem;
        public int nLevel;
        public uint[] aSocket;
        public PRICE_MONEY sMoney;
    }

    public struct DTOC_WORK_FORGE
    {
        public DTOC_WORK_FORGE(JsonDocument rDocument)
        {
            // Has no level key. Otherwise it reads the count-sized sockets, Money and aItem in the
            // same way as the enchant struct.
            pkItem = (uint)rDocument.GetField("pkItem").n;
            JsonDocument temp = rDocument["aSocket"];
            aSocket = new uint[temp.list.Count];
            JsonDocument subdoc = null;
            for (int i = 0; i < aSocket.Length; i++)
            {
                subdoc = temp[i];
                CDebugRule.Assert(subdoc != null);
                aSocket[i] = (uint)subdoc.n;
            }
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
            temp = rDocument.GetField("aItem");
            aItem = new LIST_ITEM_FORM[temp.list.Count];
            subdoc = null;
            for (int i = 0; i < aItem.Length; i++)
            {
                subdoc = temp[i];
                CDebugRule.Assert(subdoc != null);
                if (subdoc.keys.Count > 0)
                {
                    aItem[i].pkItem = (uint)subdoc.GetField("pkItem").n;
                    aItem[i].nNumber = (int)subdoc.GetField("nNumber").n;
                }
                else//for init
                    aItem = new LIST_ITEM_FORM[0];
            }
        }

        public uint pkItem;
        public uint[] aSocket;
        public PRICE_MONEY sMoney;
        public LIST_ITEM_FORM[] aItem;
    }

    public struct DTOC_WORK_GIFT
    {
        public DTOC_WORK_GIFT(JsonDocument rDocument)
        {
            // The gift is a nested Gift object holding a full LIST_ITEM_DATA record. Its sockets
            // use the fixed length of 5 like the item records in the harvest struct, so the loop
            // reads five entries whatever the node's count.
            JsonDocument temp = rDocument.GetField("Gift");
            sGift.pkItem = (uint)temp.GetField("pkItem").n;
            sGift.idxItem = (uint)temp.GetField("idxItem").n;
            sGift.eCauseType = (CAUSE_TYPE)(int)temp.GetField("eCauseType").n;
            sGift.nLevel = (int)temp.GetField("nLevel").n;
            sGift.nNumber = (int)temp.GetField("nNumber").n;
            JsonDocument temp1 = temp["aSocket"];
            sGift.aSocket = new uint[5];
            JsonDocument subdoc = null;
            for (int i = 0; i < sGift.aSocket.Length; i++)
            {
                subdoc = temp1[i];
                CDebugRule.Assert(subdoc != null);
                sGift.aSocket[i] = (uint)subdoc.n;
            }
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
            // temp is reassigned from the Gift object to the top-level aItem list. temp1 still
            // refers into Gift but is not read again.
            temp = rDocument.GetField("aItem");
            aItem = new LIST_ITEM_FORM[temp.list.Count];
            subdoc = null;
            for (int i = 0; i < aItem.Length; i++)
            {
                subdoc = temp[i];
                CDebugRule.Assert(subdoc != null);
                if (subdoc.keys.Count > 0)
                {
                    aItem[i].pkItem = (uint)subdoc.GetField("pkItem").n;
                    aItem[i].nNumber = (int)subdoc.GetField("nNumber").n;
                }
                else//for init
                    aItem = new LIST_ITEM_FORM[0];
            }
        }

        public LIST_ITEM_DATA sGift;
        public PRICE_MONEY sMoney;
        public LIST_ITEM_FORM[] aItem;
    }

    public struct DTOC_WORK_EXTRACT
    {
        public DTOC_WORK_EXTRACT(JsonDocument rDocument)
        {
            // Same layout as the gift struct, with the item record stored under the Extract key.
            JsonDocument temp = rDocument.GetField("Extract");
            sExtract.pkItem = (uint)temp.GetField("pkItem").n;
            sExtract.idxItem = (uint)temp.GetField("idxItem").n;
            sExtract.eCauseType = (CAUSE_TYPE)(int)temp.GetField("eCauseType").n;
            sExtract.nLevel = (int)temp.GetField("nLevel").n;
            sExtract.nNumber = (int)temp.GetField("nNumber").n;
            JsonDocument temp1 = temp["aSocket"];
            sExtract.aSocket = new uint[5];
            JsonDocument subdoc = null;
            for (int i = 0; i < sExtract.aSocket.Length; i++)
            {
                subdoc = temp1[i];
                CDebugRule.Assert(subdoc != null);
                sExtract.aSocket[i] = (uint)subdoc.n;
            }
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
            temp = rDocument.GetField("aItem");
            aItem = new LIST_ITEM_FORM[temp.list.Count];
            subdoc = null;
            for (int i = 0; i < aItem.Length; i++)
            {
                subdoc = temp[i];
                CDebugRule.Assert(subdoc != null);
                if (subdoc.keys.Count > 0)
                {
                    aItem[i].pkItem = (uint)subdoc.GetField("pkItem").n;
                    aItem[i].nNumber = (int)subdoc.GetField("nNumber").n;
                }
                else//for init
                    aItem = new LIST_ITEM_FORM[0];
            }
        }

        public LIST_ITEM_DATA sExtract;
        public PRICE_MONEY sMoney;
        public LIST_ITEM_FORM[] aItem;
    }

    public struct DTOC_WORK_UPGRADE
    {
        public DTOC_WORK_UPGRADE(JsonDocument rDocument)
        {
            // Same layout as gift and extract under the Upgrade key, except that Money is read
            // between the record's scalar fields and its sockets. temp still refers to the Upgrade
            // object at that point, which is what lets temp1 be taken from it afterwards.
            JsonDocument temp = rDocument.GetField("Upgrade");
            sUpgrade.pkItem = (uint)temp.GetField("pkItem").n;
            sUpgrade.idxItem = (uint)temp.GetField("idxItem").n;
            sUpgrade.eCauseType = (CAUSE_TYPE)(int)temp.GetField("eCauseType").n;
            sUpgrade.nLevel = (int)temp.GetField("nLevel").n;
            sUpgrade.nNumber = (int)temp.GetField("nNumber").n;
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
            JsonDocument temp1 = temp["aSocket"];
            sUpgrade.aSocket = new uint[5];
            JsonDocument subdoc = null;
            for (int i = 0; i < sUpgrade.aSocket.Length; i++)
            {
                subdoc = temp1[i];
                CDebugRule.Assert(subdoc != null);
                sUpgrade.aSocket[i] = (uint)subdoc.n;
            }
            // temp changes to the top-level aItem list only here, after temp1 has already been
            // taken from the Upgrade object; moving this line earlier would make the socket read
            // look inside the wrong node.
            temp = rDocument.GetField("aItem");
            aItem = new LIST_ITEM_FORM[temp.list.Count];
            subdoc = null;
            for (int i = 0; i < aItem.Length; i++)
            {
                subdoc = temp[i];
                CDebugRule.Assert(subdoc != null);
                if (subdoc.keys.Count > 0)
                {
                    aItem[i].pkItem = (uint)subdoc.GetField("pkItem").n;
                    aItem[i].nNumber = (int)subdoc.GetField("nNumber").n;
                }
                else//for init
                    aItem = new LIST_ITEM_FORM[0];
            }
        }

        public LIST_ITEM_DATA sUpgrade;
        public PRICE_MONEY sMoney;
        public LIST_ITEM_FORM[] aItem;
    }

    public struct DTOC_WORK_NAVIGATE
    {
        /// <summary>
        /// The only struct here that reads a string. Address.strHost is taken from the node's str
        /// value, nPort is cut to an int, and bSecret is read from a boolean node.
        /// </summary>
        public DTOC_WORK_NAVIGATE(JsonDocument rDocument)
        {
            pkAvatar = (uint)rDocument.GetField("pkAvatar").n;
            idxArea = (uint)rDocument.GetField("idxArea").n;
            bSecret = rDocument.GetField("bSecret").b;
            JsonDocument temp = rDocument.GetField("Address");
            sAddressData.strHost = temp.GetField("strHost").str;
            sAddressData.nPort = (int)temp.GetField("nPort").n;
        }

        public uint pkAvatar;
        public uint idxArea;
        public bool bSecret;
        public LIST_ADDRESS_DATA sAddressData;
    }

    public struct DTOC_WORK_REVIVAL
    {
        public DTOC_WORK_REVIVAL(JsonDocument rDocument)
        {
            // Pairs a countdown with an Ep amount and a Money cost, all keyed by one avatar.
            pkAvatar = (uint)rDocument.GetField("pkAvatar").n;
            nCountdown = (int)rDocument.GetField("nCountdown").n;
            nEp = (int)rDocument.GetField("nEp").n;
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
        }

        public uint pkAvatar;
        public int nCountdown;
        public int nEp;
        public PRICE_MONEY sMoney;
    }

    public struct DTOC_WORK_ERASE
    {
        public DTOC_WORK_ERASE(JsonDocument rDocument)
        {
            // Carries only the work key.
            pkWork = (uint)rDocument.GetField("pkWork").n;
        }

        public uint pkWork;
    }

    public struct DTOC_WORK_ACCELERATE
    {
        public DTOC_WORK_ACCELERATE(JsonDocument rDocument)
        {
            // The work-level counterpart of DTOC_UNIT_ACCELERATE, keyed by pkWork instead of
            // pkUnit and otherwise read the same way.
            pkWork = (uint)rDocument.GetField("pkWork").n;
            nCountdown = (int)rDocument.GetField("nCountdown").n;
            sMoney.uGem = (int)rDocument.GetField("Money").GetField("nGem").n;
            sMoney.uGold = (int)rDocument.GetField("Money").GetField("nGold").n;
        }

        public uint pkWork;
        public int nCountdown;
        public PRICE_MONEY sMoney;
    }
}
