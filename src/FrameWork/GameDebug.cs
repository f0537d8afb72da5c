using UnityEngine;

namespace FrameWork
{
    public static class GameDebug
    {
        public static void Log(object message)
        {
            Debug.Log(message);
        }

        public static void LogError(object message)
        {
            Debug.LogError(message);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
            Debug.DrawLine(start, end, color);
        }
    }
}
