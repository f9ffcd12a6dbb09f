/*
 * Holds a shape's radius, height, weapon range, scale and animation speed as plain floats behind
 * get/set properties that accept any value. Both parameterized constructors go through SetShape.
 * The three-argument form passes 1 for scale and animation speed, the same values the field
 * initializers give the parameterless constructor.
 */
namespace ION.Simulation
{
    using System.Diagnostics;

    /// <summary>
    /// CShapeProxy object that can be handled.
    /// </summary>
    public class CShapeProxy
    {
        #region Member variables
        /// <summary>
        /// Radius, height and weapon range start at 0 for the parameterless constructor. No setter
        /// checks its range, so negative or zero values are stored as given.
        /// </summary>
        private float m_fRadius = 0f;           // Radius
        private float m_fHeight = 0f;           // Height
        private float m_fWeaponRange = 0f;      // WeaponRange

        /// <summary>
        /// Scale and animation speed start at 1, which matches what the three-argument constructor
        /// passes to SetShape.
        /// </summary>
        private float m_fScale = 1f;            // Scale
        private float m_fAniSpeed = 1f;         // AniSpeed
        #endregion

        #region Constructor
        /// <summary>
        /// CShapeProxy object constructor.
        /// </summary>
        [DebuggerHidden]        
        public CShapeProxy()
        {
        }

        /// <summary>
        /// CShapeProxy object constructor.
        /// </summary>
        [DebuggerHidden]        
        public CShapeProxy(float fRadius, float fHeight, float fWeaponRange)
        {
            // For example, new CShapeProxy(2f, 3f, 5f) ends with Radius 2, Height 3, WeaponRange
            // 5, Scale 1 and AniSpeed 1.
            SetShape(fRadius, fHeight, fWeaponRange, 1f, 1f);
        }

        /// <summary>
        /// CShapeProxy object constructor.
        /// </summary>
        [DebuggerHidden]        
        public CShapeProxy(float fRadius, float fHeight, float fWeaponRange, float fScale, float fAniSpeed)
        {
            SetShape(fRadius, fHeight, fWeaponRange, fScale, fAniSpeed);
        }
        #endregion

        #region Property
        /// <summary>
        /// Radius
        /// </summary>
        public float Radius
        {
            [DebuggerHidden]            
            get { return m_fRadius; }

            [DebuggerHidden]            
            set { m_fRadius = value; }
        }

        /// <summary>
        /// Height
        /// </summary>
        public float Height
        {
            [DebuggerHidden]
            get { return m_fHeight; }

            [DebuggerHidden]
            set { m_fHeight = value; }
        }

        /// <summary>
        /// Scale
        /// </summary>
        public float Scale
        {
            [DebuggerHidden]            
            get { return m_fScale; }

            [DebuggerHidden]            
            set { m_fScale = value; }
        }

        /// <summary>
        /// AniSpeed
        /// </summary>
        public float AniSpeed
        {
            [DebuggerHidden]            
            get { return m_fAniSpeed; }

            [DebuggerHidden]            
            set { m_fAniSpeed = value; }
        }

        /// <summary>
        /// WeaponRange
        /// </summary>
        public float WeaponRange
        {
            [DebuggerHidden]            
            get { return m_fWeaponRange; }

            [DebuggerHidden]            
            set { m_fWeaponRange = value; }
        }
        #endregion

        #region Function Public
        /// <summary>
        /// Sets a shape in the CShapeProxy object.
        /// </summary>
        public void SetShape(float fRadius, float fHeight, float fWeaponRange, float fScale, float fAniSpeed)
        {
            #region Set
            // Every call overwrites all five values. To change one dimension without resetting the
            // others, use its property instead of SetShape.
            Radius = fRadius;
            Height = fHeight;
            WeaponRange = fWeaponRange;

            Scale = fScale;
            AniSpeed = fAniSpeed;
            #endregion
        }
        #endregion
    }
}
