// The Unity stand-in: UnityEngine.Touch, one finger on the screen (only those the host sends).
namespace UnityEngine
{
    public struct Touch
    {
        internal Vector2 m_Position;
        internal float m_DeltaTime;
        internal TouchPhase m_Phase;

        public Vector2 position { get { return m_Position; } set { m_Position = value; } }
        public float deltaTime { get { return m_DeltaTime; } set { m_DeltaTime = value; } }
        public TouchPhase phase { get { return m_Phase; } set { m_Phase = value; } }
    }
}
