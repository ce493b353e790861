/// <summary>
/// Derives from MonoSingleton&lt;ServiceBase&gt;; its four virtual hooks do nothing unless a
/// subclass overrides them.
/// </summary>
public class ServiceBase : MonoSingleton<ServiceBase>
{
    public virtual void Init()
    {

    }

    public virtual void Deinit()
    {

    }

    public virtual void ReInit()
    {

    }

    public virtual void ReDeinit()
    {

    }
}
