using System;
using System.Collections.Generic;

namespace ION.Share
{
    /*
     * @brief 라이센스 용도의 간단한 암호 데이터 클래스
     */
    public class CCryptoData
    {
        private string m_strLicense;

        /*
         * @brief 라이센스 코드
         */
        public string LicenseCode
        {
            set { m_strLicense = value; }
            get { return m_strLicense; }
        }
    }

    /*
	 * @brief 라이센스 코드 데이터 테이블 클래스
	 * 
	 * @details 라이센스 간단 암호에 대한 정보를 읽어들여 관리하는 테이블 클래스
	 * 
	 * @remarks 관리 데이터 : CCryptoData
	 */
    public class CCryptoDataTable : ITable
    {
        /// <summary>
        /// The key is ushort because both magic-index methods work with ushort values.
        /// </summary>
        private Dictionary<ushort, CCryptoData> m_mapData = new Dictionary<ushort,CCryptoData>();   /*간단 암호 데이터 정보를 보관하기 위한 해쉬 테이블*/
        private System.Random m_rRandom = new System.Random();                                      /*매직 인덱스용 난수 생성 클래스*/

        /*
		 * @brief 생성자
		 */
        public CCryptoDataTable()
        {
        }

        /*
		 * @brief 파일로부터 정보를 읽어들인다.
		 * 
		 * @return 파일 읽기 실패 시 false를 반환한다.
		 */ 
        public bool Load(string strFileName)
        {
            string strText = ION.Rule.CPathRule.ReadText(strFileName);
            ION.Engine.XMLParser rParser = new ION.Engine.XMLParser();

            ION.Rule.CDebugRule.Assert(rParser != null);

            ION.Engine.XMLNode rEntryNode = rParser.Parse(strText);
            ION.Engine.XMLNode rNode = null;

            foreach (ION.Engine.XMLNode rDataNode in (ION.Engine.XMLNodeList)rEntryNode["CRYPTO_DATA_TREE"] )
            {
                rNode = rDataNode as ION.Engine.XMLNode;
                ION.Rule.CDebugRule.Assert(rNode != null);

                foreach (ION.Engine.XMLNode rIndexNode in (ION.Engine.XMLNodeList)rNode["CRYPTO"] )
                {
                    rNode = rIndexNode as ION.Engine.XMLNode;
                    ION.Rule.CDebugRule.Assert(rNode != null);

                    // Convert.ToUInt16 throws on values above 65535 or below 0.
                    ushort idxMagic = Convert.ToUInt16(rNode["@INDEX"]);

                    CCryptoData rCryptoData = new CCryptoData();
                    ION.Rule.CDebugRule.Assert(rCryptoData != null);

                    // The code is stored as the raw string; a missing @CODE leaves it null.
                    rCryptoData.LicenseCode = rNode["@CODE"] as string;

                    // A repeated magic index fails the load.
                    if (m_mapData.ContainsKey(idxMagic) == true)
                        return ION.Rule.CDebugRule.ErrorReturn(false);

                    m_mapData.Add(idxMagic, rCryptoData);
                }
            }

            return true;
        }

        /*
		 * @brief 암호 데이터 테이블 정보를 xml 파일로 저장한다.
		 * 
		 * @return 파일 저장 실패 시 false를 반환한다.
		 */
        public bool Save(string strFileName)
        {
            // Saving is not implemented and always returns false.
            return ION.Rule.CDebugRule.ErrorReturn(strFileName, false);
        }

        /*
         * @brief XOR을 위한 매직 인덱스를 생성한다.
         */
        public bool GenerateMagicIndex(ref ushort rMagicIndex)
        {
            // Random.Next excludes its upper bound, so the index is drawn from 1 to 21.
            rMagicIndex = (ushort)m_rRandom.Next(1, 22);
            // The drawn index is written out even on failure; false means the table has no code
            // for it.
            if (m_mapData.ContainsKey(rMagicIndex) == false)
                return false;

            return true;
        }

        /*
         * @brief 매직 인덱스 해시 테이블을 탐색한다.
         */
        public bool LookupLicenseCode(ushort idxMagic, ref string rLicenseCode)
        {
            // Any input is folded into 1..21 before the lookup, for example 21 becomes 1 and 5
            // becomes 6. A raw index from GenerateMagicIndex therefore does not map back to the
            // same key.
            idxMagic = (ushort)((idxMagic % 21) + 1);
            // On a miss the ref argument keeps the caller's value.
            if (m_mapData.ContainsKey(idxMagic) == false)
                return false;

            CCryptoData rCryptoData = m_mapData[idxMagic];
            ION.Rule.CDebugRule.Assert(rCryptoData != null);

            rLicenseCode = rCryptoData.LicenseCode;

            return true;
        }
    }
}
