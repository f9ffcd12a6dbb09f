using ION.Rule;

namespace ION.Share
{
    /// <summary>
    /// Models of one unit figure that changes with its direction (roads): m_DirectionData holds a
    /// model path per UNIT_ROTATE_TYPE value, indexed by that value, empty where the table names
    /// none; m_DefaultData is the model for URT_ALL and the fallback.
    /// </summary>
    public class CDirectionFigures
    {
        public string m_DefaultData = string.Empty;
        public string[] m_DirectionData = new string[(int)UNIT_ROTATE_TYPE.URT_ALL];

        public CDirectionFigures()
        {
            for (int i = 0; i < m_DirectionData.Length; ++i)
            {
                m_DirectionData[i] = string.Empty;
            }
        }
    }
}
