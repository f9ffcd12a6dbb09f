// The Unity stand-in: UnityEngine.Touch, one finger on the screen (only those the host sends).
namespace UnityEngine
{
    public struct Touch
    {
        internal int m_FingerId;
        internal Vector2 m_Position;
        internal Vector2 m_DeltaPosition;
        internal float m_DeltaTime;
        internal int m_TapCount;
        internal TouchPhase m_Phase;

        public int fingerId { get { return m_FingerId; } set { m_FingerId = value; } }
        public Vector2 position { get { return m_Position; } set { m_Position = value; } }
        public Vector2 deltaPosition { get { return m_DeltaPosition; } set { m_DeltaPosition = value; } }
        public float deltaTime { get { return m_DeltaTime; } set { m_DeltaTime = value; } }
        public int tapCount { get { return m_TapCount; } set { m_TapCount = value; } }
        public TouchPhase phase { get { return m_Phase; } set { m_Phase = value; } }
    }
}
