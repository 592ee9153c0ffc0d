// Stand-in for the UniRate rating-prompt plugin (global namespace): logs what it is asked.
public class UniRate
{
    public delegate void OnUserAttemptToRateDelegate();
    public event OnUserAttemptToRateDelegate OnUserAttemptToRate;

    public static UniRate Instance { get; } = new UniRate();

    internal void Reset() => OnUserAttemptToRate = null;
    public void RateIfNetworkAvailable() => UnityEngine.Debug.Log("UniRate: rate the game");
    public void PromptIfNetworkAvailable() => UnityEngine.Debug.Log("UniRate: prompt to rate the game");
}
