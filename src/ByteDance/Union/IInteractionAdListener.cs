/*
 * Receives either a load error or the loaded interaction ad.
 */
namespace ByteDance.Union
{
    public interface IInteractionAdListener
    {
        void OnError(int code, string message);

        void OnInteractionAdLoad(InteractionAd ad);
    }
}
