using UnityEngine;

public static class TimeUtility
{
    /// <summary>
    /// While paused, game time stands still.
    /// </summary>
    public static bool paused
    {
        get { return Time.timeScale == 0f; }
        set { Time.timeScale = value ? 0f : 1f; }
    }
}
