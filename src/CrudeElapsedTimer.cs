/// <summary>
/// Counts how many whole intervals have passed since the last Reset.
/// </summary>
public class CrudeElapsedTimer
{
    float interval;
    float elapsed;

    public CrudeElapsedTimer(float interval)
    {
        this.interval = interval;
    }

    public void Advance(float deltaTime)
    {
        elapsed += deltaTime;
    }

    public int TimeOutCount
    {
        get { return (int)(elapsed / interval); }
    }

    public void Reset()
    {
        elapsed = 0;
    }
}
