/*
 * Each struct is one outgoing request body. The caller fills its fields, then Encode copies them
 * into a new JsonDocument under keys that match the field names and hands back the serialized text
 * through rOperand. Note, mission, shop and cheat requests all follow this one pattern. Every
 * Encode shown returns true, so the return value never signals a failure. Some Encode methods
 * rewrite a string field in place before adding it, so the struct holds the encoded form
 * afterwards. CTOD_CHEAT_SOCKET is the only request that nests a JSON array inside the object.
 */
using UnityEngine;

namespace ION.Rule
{
    /// <summary>
    /// Besides the account and land keys and the user name, it carries a writer, a message text, an
    /// item index, a money type and a count.
    /// </summary>
    internal struct CTOD_NOTE_POST
    {
        public uint pkLand;
        public uint pkAccount;
        public string strUser;
        public string strWriter;
        public string strMessage;
        public uint idxItem;
        public int eMoneyType;
        public int nNumber;

        /// <summary>
        /// The caller passes a string by ref and reads the JSON text from it afterwards; whatever
        /// the string held before is replaced.
        /// </summary>
        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkLand", pkLand);
            rDocument.AddField("pkAccount", pkAccount);
            rDocument.AddField("strUser", strUser);
            // The writer name and the message pass through CUtilityRule.EncodeString, while
            // strUser is added unchanged. The encoded value is stored back into the field, so
            // after Encode the struct holds the encoded text. Calling Encode again on the same
            // variable would pass that already encoded text through EncodeString a second time.
            strWriter = CUtilityRule.EncodeString(strWriter);
            rDocument.AddField("strWriter", strWriter);
            strMessage = CUtilityRule.EncodeString(strMessage);
            rDocument.AddField("strMessage", strMessage);
            rDocument.AddField("idxItem", idxItem);
            rDocument.AddField("eMoneyType", eMoneyType);
            rDocument.AddField("nNumber", nNumber);

            // The serialized document is the only output. The method ends with a constant true, so
            // callers cannot tell a failed encode from a good one by the return value.
            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// The request body is just the note's key under the name pkNote.
    /// </summary>
    internal struct CTOD_NOTE_TEAR
    {
        public uint pkNote;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkNote", pkNote);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// Names the note, the item and the land by their keys, in that order in the JSON.
    /// </summary>
    internal struct CTOD_NOTE_ITEM
    {
        public uint pkNote;
        public uint pkItem;
        public uint pkLand;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkNote", pkNote);
            rDocument.AddField("pkItem", pkItem);
            rDocument.AddField("pkLand", pkLand);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// The only input is the land key, sent as pkLand.
    /// </summary>
    internal struct CTOD_MISSION_LOAD
    {
        public uint pkLand;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkLand", pkLand);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// The other mission requests address an existing mission by pkMission. This one instead names
    /// a land, an avatar and the mission index idxMission.
    /// </summary>
    internal struct CTOD_MISSION_ACQUIRE
    {
        public uint pkLand;
        public uint pkAvatar;
        public uint idxMission;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkLand", pkLand);
            rDocument.AddField("pkAvatar", pkAvatar);
            rDocument.AddField("idxMission", idxMission);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    internal struct CTOD_MISSION_DISCARD
    {
        public uint pkMission;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkMission", pkMission);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// The two keys are unsigned and nStep is a signed int. Each value goes through the AddField
    /// overload that matches its declared type.
    /// </summary>
    internal struct CTOD_MISSION_GOAL
    {
        public uint pkMission;
        public uint idxGoal;
        public int nStep;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkMission", pkMission);
            rDocument.AddField("idxGoal", idxGoal);
            rDocument.AddField("nStep", nStep);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// CTOD_MISSION_DISCARD, CTOD_MISSION_ACCELERATE, CTOD_MISSION_RESULT and CTOD_MISSION_REWARD
    /// all produce the same single key, pkMission. Given the same key, the JSON text alone does not
    /// show which of these requests it is.
    /// </summary>
    internal struct CTOD_MISSION_ACCELERATE
    {
        public uint pkMission;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkMission", pkMission);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    internal struct CTOD_MISSION_RESULT
    {
        public uint pkMission;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkMission", pkMission);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    internal struct CTOD_MISSION_REWARD
    {
        public uint pkMission;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkMission", pkMission);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// The item is named by its index idxItem together with a money type and a count. The bDirect
    /// flag is added as a boolean value.
    /// </summary>
    internal struct CTOD_SHOP_BUY
    {
        public uint pkLand;
        public uint idxItem;
        public int eMoneyType;
        public int nNumber;
        public bool bDirect;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkLand", pkLand);
            rDocument.AddField("idxItem", idxItem);
            rDocument.AddField("eMoneyType", eMoneyType);
            rDocument.AddField("nNumber", nNumber);
            rDocument.AddField("bDirect", bDirect);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// Selling names the item by its key pkItem, along with its level and a count. Buying uses the
    /// index idxItem and a money type instead.
    /// </summary>
    internal struct CTOD_SHOP_SELL
    {
        public uint pkItem;
        public uint pkLand;
        public int nLevel;
        public int nNumber;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkItem", pkItem);
            rDocument.AddField("pkLand", pkLand);
            rDocument.AddField("nLevel", nLevel);
            rDocument.AddField("nNumber", nNumber);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// CTOD_SHOP_APPLE and the four store structs after it share these fields in this order. The
    /// only differences are an extra strSignature for Google and an extra strProduct for Lebi.
    /// </summary>
    internal struct CTOD_SHOP_APPLE
    {
        public uint pkLand;
        public char cPlatform;
        public string strOsVersion;
        public string strMacAddress;
        public string strLanguage;
        public string strReceipt;
        public bool bDirect;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkLand", pkLand);
            // The char is sent as a one-character string. DTOC_ACCOUNT_LOGIN reads a cPlatform key
            // back by taking the first character of its string.
            rDocument.AddField("cPlatform", cPlatform.ToString());
            rDocument.AddField("strOsVersion", strOsVersion);
            rDocument.AddField("strMacAddress", strMacAddress);
            rDocument.AddField("strLanguage", strLanguage);
            // The receipt is converted with CConvertRule.ToBase64String and written back to
            // strReceipt, so the field no longer holds the raw receipt after Encode. The OS
            // version, MAC address and language strings are sent unchanged.
            strReceipt = CConvertRule.ToBase64String(strReceipt);
            rDocument.AddField("strReceipt", strReceipt);
            rDocument.AddField("bDirect", bDirect);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    internal struct CTOD_SHOP_GOOGLE
    {
        public uint pkLand;
        public char cPlatform;
        public string strOsVersion;
        public string strMacAddress;
        public string strLanguage;
        public string strSignature;
        public string strReceipt;
        public bool bDirect;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkLand", pkLand);
            rDocument.AddField("cPlatform", cPlatform.ToString());
            rDocument.AddField("strOsVersion", strOsVersion);
            rDocument.AddField("strMacAddress", strMacAddress);
            rDocument.AddField("strLanguage", strLanguage);
            // strSignature is added as given, unlike strReceipt, which is Base64-converted on the
            // next line.
            rDocument.AddField("strSignature", strSignature);
            strReceipt = CConvertRule.ToBase64String(strReceipt);
            rDocument.AddField("strReceipt", strReceipt);
            rDocument.AddField("bDirect", bDirect);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    internal struct CTOD_SHOP_LEBI
    {
        public uint pkLand;
        public char cPlatform;
        public string strOsVersion;
        public string strMacAddress;
        public string strLanguage;
        public string strReceipt;
        public string strProduct;
        public bool bDirect;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkLand", pkLand);
            rDocument.AddField("cPlatform", cPlatform.ToString());
            rDocument.AddField("strOsVersion", strOsVersion);
            rDocument.AddField("strMacAddress", strMacAddress);
            rDocument.AddField("strLanguage", strLanguage);
            strReceipt = CConvertRule.ToBase64String(strReceipt);
            rDocument.AddField("strReceipt", strReceipt);
            // strProduct comes after the converted receipt and is added without any conversion.
            rDocument.AddField("strProduct", strProduct);
            rDocument.AddField("bDirect", bDirect);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// This struct matches CTOD_SHOP_APPLE field for field, and its Encode emits the same keys.
    /// Only the struct type differs.
    /// </summary>
    internal struct CTOD_SHOP_OLLEH
    {
        public uint pkLand;
        public char cPlatform;
        public string strOsVersion;
        public string strMacAddress;
        public string strLanguage;
        public string strReceipt;
        public bool bDirect;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkLand", pkLand);
            rDocument.AddField("cPlatform", cPlatform.ToString());
            rDocument.AddField("strOsVersion", strOsVersion);
            rDocument.AddField("strMacAddress", strMacAddress);
            rDocument.AddField("strLanguage", strLanguage);
            strReceipt = CConvertRule.ToBase64String(strReceipt);
            rDocument.AddField("strReceipt", strReceipt);
            rDocument.AddField("bDirect", bDirect);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// This struct matches CTOD_SHOP_APPLE and CTOD_SHOP_OLLEH field for field, including the
    /// Base64 rewrite of strReceipt.
    /// </summary>
    internal struct CTOD_SHOP_TSTORE
    {
        public uint pkLand;
        public char cPlatform;
        public string strOsVersion;
        public string strMacAddress;
        public string strLanguage;
        public string strReceipt;
        public bool bDirect;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkLand", pkLand);
            rDocument.AddField("cPlatform", cPlatform.ToString());
            rDocument.AddField("strOsVersion", strOsVersion);
            rDocument.AddField("strMacAddress", strMacAddress);
            rDocument.AddField("strLanguage", strLanguage);
            strReceipt = CConvertRule.ToBase64String(strReceipt);
            rDocument.AddField("strReceipt", strReceipt);
            rDocument.AddField("bDirect", bDirect);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// Each cheat request names the account explicitly with pkAccount, alongside the land, avatar
    /// or item it changes.
    /// </summary>
    internal struct CTOD_CHEAT_LAND
    {
        public uint pkAccount;
        public uint pkLand;
        public int nLevel;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkAccount", pkAccount);
            rDocument.AddField("pkLand", pkLand);
            rDocument.AddField("nLevel", nLevel);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// nEp is a signed int, so the request can carry any int amount, including zero or a negative
    /// one.
    /// </summary>
    internal struct CTOD_CHEAT_ENERGY
    {
        public uint pkAccount;
        public uint pkLand;
        public int nEp;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkAccount", pkAccount);
            rDocument.AddField("pkLand", pkLand);
            rDocument.AddField("nEp", nEp);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// Both currencies are always added, even when one of them is zero.
    /// </summary>
    internal struct CTOD_CHEAT_MONEY
    {
        public uint pkAccount;
        public uint pkLand;
        public int nGem;
        public int nGold;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkAccount", pkAccount);
            rDocument.AddField("pkLand", pkLand);
            rDocument.AddField("nGem", nGem);
            rDocument.AddField("nGold", nGold);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// The avatar is addressed by pkAvatar rather than by land, together with the target level.
    /// </summary>
    internal struct CTOD_CHEAT_AVATAR
    {
        public uint pkAccount;
        public uint pkAvatar;
        public int nLevel;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkAccount", pkAccount);
            rDocument.AddField("pkAvatar", pkAvatar);
            rDocument.AddField("nLevel", nLevel);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// idxKind uses the same key name that DTOC_LAND_ENTER reads back from the server.
    /// </summary>
    internal struct CTOD_CHEAT_CLASS
    {
        public uint pkAccount;
        public uint pkAvatar;
        public uint idxKind;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkAccount", pkAccount);
            rDocument.AddField("pkAvatar", pkAvatar);
            rDocument.AddField("idxKind", idxKind);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// The item is named by its index idxItem, not by an item key.
    /// </summary>
    internal struct CTOD_CHEAT_ITEM
    {
        public uint pkAccount;
        public uint pkLand;
        public uint idxItem;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkAccount", pkAccount);
            rDocument.AddField("pkLand", pkLand);
            rDocument.AddField("idxItem", idxItem);

            rOperand = rDocument.ToString();
            return true;
        }
    }

    /// <summary>
    /// aSocket must not be null, because Encode reads its Length; a null array throws
    /// NullReferenceException before any text is produced.
    /// </summary>
    internal struct CTOD_CHEAT_SOCKET
    {
        public uint pkAccount;
        public uint pkItem;
        public uint[] aSocket;

        public bool Encode(ref string rOperand)
        {
            ION.Engine.JsonDocument rDocument = new ION.Engine.JsonDocument();
            CDebugRule.Assert(rDocument != null);

            rDocument.AddField("pkAccount", pkAccount);
            rDocument.AddField("pkItem", pkItem);

            // The sockets go into a separate document created with the ARRAY type. That document
            // is then attached under the aSocket key, nesting a JSON array inside the outer
            // object.
            ION.Engine.JsonDocument rSocketJsonDoc = new ION.Engine.JsonDocument(ION.Engine.JsonDocument.Type.ARRAY);

            CDebugRule.Assert(rSocketJsonDoc != null);

            // Values are appended in index order, so slot i of aSocket becomes element i of the
            // JSON array. An empty aSocket produces an empty JSON array. On the receive side,
            // DTOC_LAND_REWARD reads exactly five socket entries per item.
            for (int i = 0; i < aSocket.Length; i++)
            {
                rSocketJsonDoc.AddField(aSocket[i]);
            }

            rDocument.AddField("aSocket", rSocketJsonDoc);

            rOperand = rDocument.ToString();
            return true;
        }
    }
}
