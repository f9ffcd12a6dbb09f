/*
 * Looks up a radius for a USE_TYPE value in a four-entry table that the static constructor fills
 * once, before the first Radius call.
 */
namespace ION.Rule
{
    public class WeponTypeRadius
    {
        public WeponTypeRadius()
        {
        }
        
        //무기종류별 덩치 반경 
        private static float USE_EMPTY_HAND_RADIUS; 
        private static float USE_ONE_HAND_RADIUS; 
        private static float USE_TWO_HAND_RADIUS; 
        private static float USE_BOTH_HAND_RADIUS; 

        private static float[] m_Radius = new float[ 4 ]; 
       
        static WeponTypeRadius()
        {
            USE_EMPTY_HAND_RADIUS	= 0; 
            USE_ONE_HAND_RADIUS		= 0.3f; 
            USE_TWO_HAND_RADIUS		= 0.2f; 
            USE_BOTH_HAND_RADIUS	= 0.5f; 
            
            m_Radius[ 0 ] = USE_EMPTY_HAND_RADIUS;
            m_Radius[ 1 ] = USE_ONE_HAND_RADIUS;
            m_Radius[ 2 ] = USE_TWO_HAND_RADIUS;
            m_Radius[ 3 ] = USE_BOTH_HAND_RADIUS; 
        }
		
        public static float Radius( USE_TYPE eType )
        { 
            // Enum values 1 to 4 map to indexes 0 to 3, so value 2 returns m_Radius[1] = 0.3f.
            // Values of 0 or less, and values above 4, return 0.
            if ( (int)eType > 0 && (int)eType <= m_Radius.Length ) 
                return m_Radius[ (int)eType-1 ]; 
            
            return 0;
        }
    }
}
